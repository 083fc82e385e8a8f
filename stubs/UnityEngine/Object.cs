// Part of the stand-in for the Unity engine: the base of every engine object, with creation, cloning and destruction.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		internal bool mDestroyed;
		internal int mId = ++World.sNextId;
		string mName = "";

		public virtual string name { get { return mName; } set { mName = value ?? ""; } }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }
		public override bool Equals(object o) { Object x = o as Object; return ((object)x != null || o == null) && this == x; }
		public override int GetHashCode() { return mId; }

		// A destroyed object compares equal to null, as in Unity; it still equals itself (so lists can remove it).
		public static bool operator ==(Object a, Object b)
		{
			if ((object)a == null) return (object)b == null || b.mDestroyed;
			if ((object)b == null) return a.mDestroyed;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return o != null; }

		public static Object Instantiate(Object original) { return World.Instantiate(original, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return World.Instantiate(original, position, rotation); }
		public static void Destroy(Object obj) { World.Destroy(obj); }
		public static void DestroyImmediate(Object obj) { World.DestroyNow(obj); }
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) { World.DestroyNow(obj); }
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target is Component ? ((Component)target).gameObject : null);
			if (go != null) go.transform.root.gameObject.mKeep = true;
		}
		public static Object FindObjectOfType(Type type)
		{
			Object[] all = FindObjectsOfType(type);
			return all.Length > 0 ? all[0] : null;
		}
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> res = new List<Object>();
			foreach (GameObject go in World.W.Objects.ToArray())
			{
				if (go.mDestroyed || !go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) res.Add(go);
				foreach (Component c in go.mComponents)
					if (type.IsInstanceOfType(c)) res.Add(c);
			}
			return res.ToArray();
		}

		// Clones an asset (texture, material, clip...); GameObjects are cloned by World.Instantiate.
		internal virtual Object CloneAsset()
		{
			Object o = (Object)MemberwiseClone();
			o.mId = ++World.sNextId;
			return o;
		}
	}

	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }
}
