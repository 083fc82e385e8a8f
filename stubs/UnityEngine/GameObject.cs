// Part of the stand-in for the Unity engine: GameObject, the holder of components.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal List<Component> mComponents = new List<Component>();
		internal bool mActiveSelf = true;
		internal bool mInScene;     // false for prefab assets, which get no messages
		internal bool mKeep;        // DontDestroyOnLoad
		Transform mTransform;

		public GameObject(string name)
		{
			this.name = name;
			mTransform = new Transform();
			mTransform.mGameObject = this;
			mComponents.Add(mTransform);
			World.Register(this);
		}

		public Transform transform { get { return mTransform; } }
		public bool activeInHierarchy
		{
			get { return mActiveSelf && (mTransform.mParent == null || mTransform.mParent.gameObject.activeInHierarchy); }
		}
		public void SetActive(bool value)
		{
			if (mActiveSelf == value) return;
			mActiveSelf = value;
			World.SyncTree(this);
		}

		public T AddComponent<T>() where T : Component { return (T)World.AddComponent(this, typeof(T)); }
		public Component AddComponent(string className)
		{
			Type t = World.FindType(className);
			if (t == null)
			{
				Debug.LogError("AddComponent: no component class named '" + className + "'");
				return null;
			}
			return World.AddComponent(this, t);
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in mComponents)
				if (type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public Component GetComponent(string type)
		{
			foreach (Component c in mComponents)
				for (Type t = c.GetType(); t != null; t = t.BaseType)
					if (t.Name == type) return c;
			return null;
		}
		public Component[] GetComponents(Type type) { return mComponents.FindAll(c => type.IsInstanceOfType(c)).ToArray(); }
		public T[] GetComponents<T>() where T : Component { return Array.ConvertAll(GetComponents(typeof(T)), c => (T)c); }
		public Component GetComponentInChildren(Type type)
		{
			Component[] all = GetComponentsInChildren(type, false);
			return all.Length > 0 ? all[0] : null;
		}
		public T GetComponentInChildren<T>() where T : Component { return (T)GetComponentInChildren(typeof(T)); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
		{
			List<Component> res = new List<Component>();
			Collect(this, type, includeInactive, res);
			return res.ToArray();
		}
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : Component
		{
			return Array.ConvertAll(GetComponentsInChildren(typeof(T), includeInactive), c => (T)c);
		}
		static void Collect(GameObject go, Type type, bool includeInactive, List<Component> res)
		{
			if (!includeInactive && !go.activeInHierarchy) return;
			foreach (Component c in go.mComponents)
				if (type.IsInstanceOfType(c)) res.Add(c);
			foreach (Transform ch in go.transform.mChildren)
				Collect(ch.gameObject, type, includeInactive, res);
		}

		public void SendMessage(string methodName) { World.SendMessage(this, methodName, null, false, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { World.SendMessage(this, methodName, value, true, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { World.SendMessage(this, methodName, null, false, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { World.SendMessage(this, methodName, value, true, options); }

		// Old shortcuts of Unity 4.
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }

		// An active scene object by name, or by a path "Parent/Child".
		public static GameObject Find(string name)
		{
			foreach (GameObject go in World.W.Objects)
			{
				if (go.mDestroyed || !go.activeInHierarchy) continue;
				string path = name.TrimStart('/');
				if (name.IndexOf('/') < 0 ? go.name == name : World.PathOf(go.transform) == path || !name.StartsWith("/") && World.PathOf(go.transform).EndsWith("/" + path))
					return go;
			}
			return null;
		}
	}
}
