// Part of the stand-in for the Unity engine: the one place that holds the world's state, and the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	internal sealed class World
	{
		internal static World W = new World();
		internal static int sNextId;
		internal const float FrameTime = 1f / 60f;

		// Objects and their lifetime
		internal List<GameObject> Objects = new List<GameObject>();
		internal List<Coroutine> Coroutines = new List<Coroutine>();
		internal List<Object> ToDestroy = new List<Object>();
		internal List<Component> Pending = new List<Component>();   // added while a builder runs
		internal HashSet<(Collider, Collider)> Touching = new HashSet<(Collider, Collider)>();
		internal int BuildDepth, PrefabDepth;
		internal bool InFrame;
		// Levels, prefabs and resources
		internal List<string> LevelNames = new List<string>();
		internal Dictionary<string, Action> Levels = new Dictionary<string, Action>();
		internal Dictionary<string, Func<GameObject>> PrefabBuilders = new Dictionary<string, Func<GameObject>>();
		internal Dictionary<string, Object> Loaded = new Dictionary<string, Object>();
		internal string PendingLevel;
		internal int LoadedLevel = -1;
		internal bool LoadingLevel, InLoad;
		// Time, device, settings
		internal int Frame;
		internal float Time, DeltaTime;
		internal System.Random Rng = new System.Random(1234);
		internal string PersistentDataPath = Path.Combine(Path.GetTempPath(), "engine-data");
		internal bool InternetOn = true, QuitRequested;
		internal int TargetFrameRate = -1, SleepTimeout = -2;
		internal ScreenOrientation Orientation = ScreenOrientation.LandscapeLeft;
		internal Dictionary<string, object> Prefs = new Dictionary<string, object>();
		// Input
		internal Vector3 MousePos;
		internal bool[] Buttons = new bool[3], ButtonsLast = new bool[3], ButtonsDown = new bool[3], ButtonsUp = new bool[3];
		internal HashSet<KeyCode> Keys = new HashSet<KeyCode>(), KeysLast = new HashSet<KeyCode>(), KeysUp = new HashSet<KeyCode>();
		// GUI
		internal List<GUI.Record> GuiFrame = new List<GUI.Record>(), GuiLast = new List<GUI.Record>();
		internal string NextControlName;
		internal Dictionary<string, string> TypedText = new Dictionary<string, string>();
		internal bool GuiEnabled = true;
		internal Color GuiColor = Color.white;
		internal GUISkin GuiSkin, DefaultSkin = new GUISkin { name = "Default" };
		internal bool QuitSent;

		// ---- objects and components ----

		internal static void Register(GameObject go)
		{
			go.mInScene = W.PrefabDepth == 0;
			if (go.mInScene) W.Objects.Add(go);
		}

		internal static void Attach(GameObject go, Component c)
		{
			c.mGameObject = go;
			go.mComponents.Add(c);
			if (go.mInScene && W.BuildDepth > 0) W.Pending.Add(c);
		}

		internal static Component AddComponent(GameObject go, Type type)
		{
			if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type == typeof(Transform))
			{
				Debug.LogError("AddComponent: cannot add " + type);
				return null;
			}
			Component c = (Component)Activator.CreateInstance(type, true);
			Attach(go, c);
			if (go.mInScene && W.BuildDepth == 0) Sync(new List<Component> { c });
			return c;
		}

		static Dictionary<string, Type> sTypes = new Dictionary<string, Type>();
		internal static Type FindType(string name)
		{
			Type found;
			if (sTypes.TryGetValue(name, out found)) return found;
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] types;
				try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
				foreach (Type t in types)
					if ((t.Name == name || t.FullName == name) && typeof(Component).IsAssignableFrom(t) && (found == null || t.Namespace == null)) found = t;
			}
			if (found != null) sTypes[name] = found;
			return found;
		}

		internal static string PathOf(Transform t) { return t.mParent == null ? t.name : PathOf(t.mParent) + "/" + t.name; }

		// Brings the Awake/OnEnable/OnDisable state of components in line with their object's activity.
		internal static void SyncTree(GameObject go, Component only = null)
		{
			if (!go.mInScene || W.BuildDepth > 0 || go.mDestroyed) return;
			Sync(only != null ? new List<Component> { only } : go.transform.Tree().SelectMany(t => t.gameObject.mComponents).ToList());
		}

		internal static void Sync(List<Component> comps)
		{
			foreach (Component c in comps)
			{
				if (c.mDestroyed || c.mAwoken || !c.gameObject.mInScene || !c.gameObject.activeInHierarchy) continue;
				c.mAwoken = true;
				if (c is MonoBehaviour) CallMessage((MonoBehaviour)c, "Awake");
				else c.EngineAwake();
			}
			// OnEnable is sent only after every component in the list has had Awake, whereas Unity
			// calls each script's OnEnable right after that script's own Awake.
			foreach (Component c in comps)
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b == null) continue;
				bool active = !b.mDestroyed && b.gameObject.activeInHierarchy;
				bool on = active && b.mAwoken && b.mEnabled && b.gameObject.mInScene;
				if (on && !b.mOnEnabled)
				{
					b.mOnEnabled = true;
					CallMessage(b, "OnEnable");
				}
				else if (!on && b.mOnEnabled)
				{
					b.mOnEnabled = false;
					CallMessage(b, "OnDisable");
				}
				if (!active)
					foreach (Coroutine co in W.Coroutines)
						if (co.Owner == b) co.Done = true;
			}
		}

		// ---- messages ----

		static Dictionary<(Type, string, bool), MethodInfo> sMethods = new Dictionary<(Type, string, bool), MethodInfo>();
		// The most-derived method of that name (public or private) declared by the game's classes.
		internal static MethodInfo FindMethod(Type type, string name, bool withArg = false)
		{
			var key = (type, name, withArg);
			MethodInfo found;
			if (sMethods.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && t.Assembly != typeof(World).Assembly; t = t.BaseType)
			{
				MethodInfo[] ms = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(m => m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition).ToArray();
				if (ms.Length == 0) continue;
				found = ms.FirstOrDefault(m => m.GetParameters().Length == (withArg ? 1 : 0)) ?? ms[0];
				break;
			}
			sMethods[key] = found;
			return found;
		}

		internal static object Call(object target, MethodInfo m, object arg, bool hasArg)
		{
			ParameterInfo[] ps = m.GetParameters();
			object[] args = null;
			if (ps.Length == 1)
			{
				Type pt = ps[0].ParameterType;
				object a = hasArg ? arg : null;
				if (a != null && !pt.IsInstanceOfType(a) && a is IConvertible && typeof(IConvertible).IsAssignableFrom(pt) && !pt.IsEnum) a = Convert.ChangeType(a, pt);
				if (a == null && pt.IsValueType) a = Activator.CreateInstance(pt);
				args = new object[] { a };
			}
			try
			{
				return m.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				LogException(e.InnerException ?? e);
			}
			catch (ArgumentException e)
			{
				LogException(e);
			}
			return null;
		}

		internal static void LogException(Exception e) { Console.Out.WriteLine("Exception: " + e); }

		// Calls a message on a behaviour; a message that returns IEnumerator runs as a coroutine.
		internal static bool CallMessage(MonoBehaviour b, string name, object arg = null, bool hasArg = false)
		{
			MethodInfo m = FindMethod(b.GetType(), name, hasArg);
			if (m == null) return false;
			object r = Call(b, m, arg, hasArg);
			if (r is IEnumerator && !b.mDestroyed) b.StartCoroutine((IEnumerator)r);
			return true;
		}

		internal static void SendMessage(GameObject go, string name, object value, bool hasArg, SendMessageOptions options)
		{
			bool found = false;
			if (!go.mDestroyed && go.activeInHierarchy)
				foreach (Component c in go.mComponents.ToArray())
					if (c is MonoBehaviour && !c.mDestroyed && CallMessage((MonoBehaviour)c, name, value, hasArg)) found = true;
			if (!found && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + name + " has no receiver!");
		}

		// ---- cloning ----

		internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
			if (src == null)
			{
				Object copy = original.CloneAsset();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			List<Component> comps = new List<Component>();
			GameObject clone = CloneTree(src, map, null, comps);
			clone.name = src.name + "(Clone)";
			foreach (Component c in comps)
			{
				Component from = c.mSource;
				c.mSource = null;
				if (c is Behaviour) ((Behaviour)c).mEnabled = ((Behaviour)from).mEnabled;
				CopyFields(from, c, map);
				c.AfterClone();
			}
			if (position.HasValue) clone.transform.position = position.Value;
			if (rotation.HasValue) clone.transform.rotation = rotation.Value;
			if (clone.mInScene && W.BuildDepth == 0) Sync(clone.transform.Tree().SelectMany(t => t.gameObject.mComponents).ToList());
			return original is Component ? map[original] : clone;
		}

		static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map, Transform parent, List<Component> comps)
		{
			GameObject go = new GameObject(src.name);
			go.mActiveSelf = src.mActiveSelf;
			map[src] = go;
			map[src.transform] = go.transform;
			Transform st = src.transform, t = go.transform;
			t.mLocalPosition = st.mLocalPosition;
			t.mLocalRotation = st.mLocalRotation;
			t.mLocalScale = st.mLocalScale;
			if (parent != null)
			{
				t.mParent = parent;
				parent.mChildren.Add(t);
			}
			foreach (Component c in src.mComponents)
			{
				if (c is Transform) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.mSource = c;
				Attach(go, n);
				map[c] = n;
				comps.Add(n);
			}
			foreach (Transform ch in st.mChildren) CloneTree(ch.gameObject, map, t, comps);
			return go;
		}

		static readonly object Skip = new object();

		// Copies what Unity would serialize: public fields (not [NonSerialized]);
		// references into the cloned hierarchy point at the clones. Engine components copy all their fields.
		static void CopyFields(object from, object to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
			{
				bool engine = t.Assembly == typeof(World).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					// For game classes only public fields without [NonSerialized] are copied,
					// whereas Unity also copies private fields marked [SerializeField]. Here those
					// fields keep the values the clone's constructor set.
					if (!engine && (f.IsInitOnly || !Serialized(f))) continue;
					object v = f.GetValue(from);
					object c = engine ? (v is Object && map.ContainsKey((Object)v) ? map[(Object)v] : v) : CopyValue(v, map, 0);
					if (c != Skip) f.SetValue(to, c);
				}
			}
		}

		static bool Serialized(FieldInfo f)
		{
			return f.IsPublic && (f.Attributes & FieldAttributes.NotSerialized) == 0;
		}

		static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
		{
			if (v == null) return null;
			Object o = v as Object;
			if (o != null || v is Object) return (object)o != null && map.ContainsKey(o) ? map[o] : v;
			Type t = v.GetType();
			if (t.IsValueType || v is string || depth > 8) return v;
			if (v is Array)
			{
				Array a = (Array)v, n = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++)
				{
					object e = CopyValue(a.GetValue(i), map, depth + 1);
					n.SetValue(e == Skip ? a.GetValue(i) : e, i);
				}
				return n;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList a = (IList)v, n = (IList)Activator.CreateInstance(t);
				foreach (object x in a)
				{
					object e = CopyValue(x, map, depth + 1);
					n.Add(e == Skip ? x : e);
				}
				return n;
			}
			if (t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly && !(t.Namespace ?? "").StartsWith("System"))
			{
				object n = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
					? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
				for (Type bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
					foreach (FieldInfo f in bt.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (f.IsInitOnly || !Serialized(f)) continue;
						object c = CopyValue(f.GetValue(v), map, depth + 1);
						if (c != Skip) f.SetValue(n, c);
					}
				return n;
			}
			return Skip;
		}

		// ---- destruction ----

		internal static void Destroy(Object obj)
		{
			if (obj != null) W.ToDestroy.Add(obj);
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj == null) return;
			GameObject go = obj as GameObject;
			Component comp = obj as Component;
			if (comp is Transform)
			{
				Debug.LogError("Destroying the transform component is not permitted.");
				return;
			}
			List<Component> comps = go != null ? go.transform.Tree().SelectMany(t => t.gameObject.mComponents).ToList() : new List<Component>();
			if (comp != null) comps.Add(comp);
			foreach (Component c in comps)
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b != null && b.mOnEnabled)
				{
					b.mOnEnabled = false;
					CallMessage(b, "OnDisable");
				}
			}
			foreach (Component c in comps)
				if (c is MonoBehaviour && c.mAwoken && !c.mDestroyed) CallMessage((MonoBehaviour)c, "OnDestroy");
			foreach (Component c in comps) c.mDestroyed = true;
			if ((object)comp != null) comp.gameObject.mComponents.Remove(comp);
			if (go != null)
			{
				foreach (Transform t in go.transform.Tree())
				{
					t.gameObject.mDestroyed = true;
					W.Objects.Remove(t.gameObject);
				}
				if (go.transform.mParent != null) go.transform.mParent.mChildren.Remove(go.transform);
			}
			obj.mDestroyed = true;
		}

		// ---- levels and prefabs ----

		internal static void RunBuilder(Action build)
		{
			W.BuildDepth++;
			try
			{
				build();
			}
			catch (Exception e)
			{
				LogException(e);
			}
			finally
			{
				W.BuildDepth--;
			}
			if (W.BuildDepth > 0) return;
			List<Component> p = W.Pending;
			W.Pending = new List<Component>();
			Sync(p);
		}

		internal static void LoadLevel(string name)
		{
			if (name == null || !W.Levels.ContainsKey(name))
			{
				Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			W.LoadingLevel = true;
			if (W.InFrame || W.InLoad) W.PendingLevel = name;
			else DoLoadLevel(name);
		}

		static void DoLoadLevel(string name)
		{
			W.PendingLevel = null;
			W.InLoad = true;
			foreach (GameObject go in W.Objects.ToArray())
				if (!go.mDestroyed && go.transform.mParent == null && !go.mKeep) DestroyNow(go);
			W.LoadedLevel = W.LevelNames.IndexOf(name);
			RunBuilder(W.Levels[name]);
			W.LoadingLevel = false;
			Console.Out.WriteLine("Level loaded: " + name);
			SendToAll("OnLevelWasLoaded", W.LoadedLevel, true);
			W.InLoad = false;
		}

		internal static void SendToAll(string message, object arg = null, bool hasArg = false)
		{
			foreach (MonoBehaviour b in Live())
				if (!b.mDestroyed) CallMessage(b, message, arg, hasArg);
		}

		internal static GameObject LoadPrefab(string name)
		{
			Func<GameObject> build;
			if (!W.PrefabBuilders.TryGetValue(name, out build)) return null;
			W.PrefabDepth++;
			GameObject go = null;
			try
			{
				go = build();
			}
			catch (Exception e)
			{
				LogException(e);
			}
			finally
			{
				W.PrefabDepth--;
			}
			return go;
		}

		// ---- the frame ----

		// Behaviours of active scene objects that have been woken, in creation order.
		static List<MonoBehaviour> Live()
		{
			List<MonoBehaviour> res = new List<MonoBehaviour>();
			foreach (GameObject go in W.Objects.ToArray())
				if (!go.mDestroyed && go.activeInHierarchy)
					foreach (Component c in go.mComponents)
						if (c is MonoBehaviour && c.mAwoken && !c.mDestroyed) res.Add((MonoBehaviour)c);
			return res;
		}

		static bool Runs(MonoBehaviour b) { return !b.mDestroyed && b.mEnabled && b.mAwoken && b.gameObject.activeInHierarchy; }

		internal static void Step()
		{
			W.InFrame = true;
			W.Frame++;
			// Each frame adds exactly 1/60 s to time and deltaTime, whatever the real time taken,
			// whereas Unity measures deltaTime from the real frame.
			W.DeltaTime = FrameTime;
			W.Time += FrameTime;
			Input.BeginFrame();
			W.GuiFrame = new List<GUI.Record>();
			foreach (MonoBehaviour b in Live())
				if (!b.mStarted && Runs(b))
				{
					b.mStarted = true;
					CallMessage(b, "Start");
				}
			foreach (MonoBehaviour b in Live())
				if (b.mStarted && Runs(b)) CallMessage(b, "Update");
			// Triggers are checked once per frame, after Update, whereas Unity sends trigger
			// messages from its fixed physics step, before Update.
			Triggers();
			RunCoroutines(false);
			foreach (GameObject go in W.Objects.ToArray())
				if (!go.mDestroyed && go.activeInHierarchy)
					foreach (Component c in go.mComponents.ToArray())
						if (c is Animation && ((Animation)c).enabled) ((Animation)c).Tick(FrameTime);
			foreach (MonoBehaviour b in Live())
				if (b.mStarted && Runs(b)) CallMessage(b, "LateUpdate");
			W.GuiEnabled = true;
			W.GuiColor = Color.white;
			foreach (MonoBehaviour b in Live())
				if (b.mStarted && Runs(b))
				{
					W.NextControlName = null;
					// OnGUI is called once per behaviour per frame, whereas Unity calls it several
					// times a frame, once for each GUI event such as layout, repaint and input.
					CallMessage(b, "OnGUI");
				}
			W.GuiLast = W.GuiFrame;
			RunCoroutines(true);
			for (int round = 0; round < 10 && W.ToDestroy.Count > 0; round++)
			{
				List<Object> due = W.ToDestroy;
				W.ToDestroy = new List<Object>();
				foreach (Object o in due) DestroyNow(o);
			}
			W.Coroutines.RemoveAll(c => c.Done);
			W.InFrame = false;
			if (W.PendingLevel != null) DoLoadLevel(W.PendingLevel);
		}

		// OnTriggerEnter to both objects when two colliders of different roots, one a trigger, start to overlap.
		static void Triggers()
		{
			List<Collider> all = new List<Collider>();
			foreach (GameObject go in W.Objects)
				if (!go.mDestroyed && go.activeInHierarchy)
					foreach (Component c in go.mComponents)
						if (c is Collider) all.Add((Collider)c);
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			List<(Collider, Collider)> entered = new List<(Collider, Collider)>();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
				{
					Collider a = all[i], b = all[j];
					// Overlapping bounds and one trigger are enough here, whereas Unity also needs
					// a Rigidbody on one of the two colliders. Unity also sends OnTriggerStay and
					// OnTriggerExit, which are never sent here.
					if (!a.isTrigger && !b.isTrigger || a.transform.root == b.transform.root || !a.bounds.Intersects(b.bounds)) continue;
					now.Add((a, b));
					if (!W.Touching.Contains((a, b))) entered.Add((a, b));
				}
			W.Touching = now;
			foreach ((Collider a, Collider b) in entered)
			{
				if (!a.mDestroyed && !b.mDestroyed) SendMessage(a.gameObject, "OnTriggerEnter", b, true, SendMessageOptions.DontRequireReceiver);
				if (!a.mDestroyed && !b.mDestroyed) SendMessage(b.gameObject, "OnTriggerEnter", a, true, SendMessageOptions.DontRequireReceiver);
			}
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine c in W.Coroutines.ToArray())
			{
				if (c.Owner.mDestroyed) c.Done = true;
				if (c.Ready(endOfFrame)) c.Advance();
			}
		}
	}

	// The stand-in's own API for the host and the tests (not Unity's).
	public static class EngineHost
	{
		// A fresh world; every object of the old one is marked destroyed, so that it compares equal to null.
		public static void Reset(string persistentDataPath)
		{
			foreach (GameObject go in World.W.Objects.Concat(World.W.Loaded.Values.OfType<GameObject>()).ToArray())
				foreach (Transform t in go.transform.Tree())
				{
					t.gameObject.mDestroyed = true;
					foreach (Component c in t.gameObject.mComponents) c.mDestroyed = true;
				}
			World.W = new World { PersistentDataPath = persistentDataPath };
			Directory.CreateDirectory(persistentDataPath);
			PlayerPrefs.LoadFile();
		}
		public static void RegisterLevel(string name, Action build)
		{
			if (!World.W.LevelNames.Contains(name)) World.W.LevelNames.Add(name);
			World.W.Levels[name] = build;
		}
		// (Re)registers a prefab; any load of it already made is dropped.
		public static void RegisterPrefab(string name, Func<GameObject> build)
		{
			World.W.PrefabBuilders[name] = build;
			foreach (string key in World.W.Loaded.Keys.Where(k => k == name || k.StartsWith(name + "|")).ToList()) World.W.Loaded.Remove(key);
		}
		public static void Step() { World.Step(); }
		public static void Run(float seconds)
		{
			int frames = Math.Max(1, (int)Math.Round(seconds / World.FrameTime));
			for (int i = 0; i < frames; i++) World.Step();
		}
		// The end of the game: every live behaviour gets OnApplicationQuit (once).
		public static void Quit()
		{
			if (World.W.QuitSent) return;
			World.W.QuitSent = true;
			World.SendToAll("OnApplicationQuit");
		}
		public static bool pInternetOn { get { return World.W.InternetOn; } set { World.W.InternetOn = value; } }
		public static bool pQuitRequested { get { return World.W.QuitRequested; } set { World.W.QuitRequested = value; } }
	}
}
