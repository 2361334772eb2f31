// Stand-in for the Unity engine (UnityEngine): the player loop that the host drives. It keeps the
// scene's objects, calls the scripts' messages (Awake, OnEnable, Start, FixedUpdate, Update,
// LateUpdate, OnDisable, OnDestroy, OnApplicationPause) by name as Unity does, runs Invoke and
// coroutines, destroys at the end of the frame, and builds the scenes and prefabs a host registers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>Length of one frame in seconds (unscaled).</summary>
		public static float frameTime = 0.02f;
		/// <summary>Exceptions thrown by scripts, logged and swallowed as Unity does; tests read them.</summary>
		public static readonly List<Exception> exceptions = new List<Exception>();

		internal static readonly List<GameObject> sceneObjects = new List<GameObject>();
		internal static bool buildingAsset;
		private static int deferDepth;
		private static readonly List<Component> pendingAwake = new List<Component>();
		private static readonly List<KeyValuePair<Object, float>> pendingDestroy = new List<KeyValuePair<Object, float>>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		private static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
		internal static readonly List<string> sceneOrder = new List<string>();
		private static readonly Dictionary<string, Func<GameObject>> prefabBuilders = new Dictionary<string, Func<GameObject>>();
		internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
		internal static int activeScene = -1;
		internal static int pendingScene = -1;
		internal static AsyncOperation pendingOperation;
		private static float fixedAccumulator;

		// ---- what a host does --------------------------------------------------------------

		/// <summary>Registers a scene in the build order; build creates its objects as its scene file would.</summary>
		public static void AddScene(string name, Action build)
		{
			if (!sceneOrder.Contains(name)) sceneOrder.Add(name);
			sceneBuilders[name] = build;
		}

		/// <summary>Registers a prefab under its Resources path; build creates it once, when first loaded.</summary>
		public static void AddPrefab(string path, Func<GameObject> build) { prefabBuilders[path] = build; }

		/// <summary>Registers an asset that the scripts load by path without naming its type.</summary>
		public static void AddAsset(string path, Object asset) { assets[path] = asset; }

		internal static GameObject LoadPrefab(string path)
		{
			GameObject go;
			if (prefabs.TryGetValue(path, out go)) return go;
			Func<GameObject> build;
			if (!prefabBuilders.TryGetValue(path, out build)) return null;
			bool was = buildingAsset;
			buildingAsset = true;
			try { go = build(); }
			finally { buildingAsset = was; }
			prefabs[path] = go;
			return go;
		}

		/// <summary>Clears every scene object, registration and timer: a new run of the player.</summary>
		public static void Reset()
		{
			foreach (GameObject go in sceneObjects.ToArray()) if (go.transform.parent == null) DestroyNow(go);
			sceneObjects.Clear(); pendingAwake.Clear(); pendingDestroy.Clear(); invokes.Clear(); coroutines.Clear();
			sceneBuilders.Clear(); sceneOrder.Clear(); prefabBuilders.Clear(); prefabs.Clear(); assets.Clear(); exceptions.Clear();
			activeScene = pendingScene = -1; pendingOperation = null; fixedAccumulator = 0f; deferDepth = 0;
			Time.Reset();
			Input.Reset();
		}

		/// <summary>The root objects of the loaded scenes, in creation order.</summary>
		public static GameObject[] roots { get { return sceneObjects.Where(go => !go.destroyed && go.transform.parent == null).ToArray(); } }

		public static string activeSceneName { get { return activeScene >= 0 ? sceneOrder[activeScene] : null; } }

		public static void LoadScene(string name) { LoadScene(sceneOrder.IndexOf(name)); }

		/// <summary>The player quits: every object is disabled and destroyed, as Unity does on quitting.</summary>
		public static void Quit()
		{
			// Quit disables and destroys every root but sends no OnApplicationQuit message, which
			// Unity sends to all scripts before it tears the scene down on quitting.
			foreach (GameObject go in roots) DestroyNow(go);
		}

		/// <summary>Loads a scene at once (the player's first scene).</summary>
		public static void LoadScene(int index)
		{
			foreach (GameObject go in sceneObjects.ToArray())
				if (!go.destroyed && go.transform.parent == null && !go.dontDestroy) DestroyNow(go);
			activeScene = index;
			Time.timeSinceLevelLoad = 0f;
			Defer(sceneBuilders[sceneOrder[index]]);
		}

		/// <summary>Runs one frame of the player loop.</summary>
		public static void Frame()
		{
			Time.BeginFrame(frameTime);
			Input.BeginFrame();
			foreach (Component c in LiveComponents())
				if (c.awoken && !c.started && Enabled(c)) { c.started = true; object r = Call(c, "Start"); if (r is IEnumerator e) StartCoroutine((MonoBehaviour)c, e); }
			fixedAccumulator += Time.deltaTime;
			// This loop runs as many fixed steps as the accumulated time allows. Unity also caps
			// the time one frame may add through Time.maximumDeltaTime, so a long frame runs fewer
			// catch-up steps there.
			while (fixedAccumulator >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0f)
			{
				fixedAccumulator -= Time.fixedDeltaTime;
				foreach (Component c in LiveComponents()) if (c.started && Enabled(c)) Call(c, "FixedUpdate");
				try { Physics.Simulate(Time.fixedDeltaTime); } catch (Exception e) { Log(e); }
			}
			foreach (Component c in LiveComponents()) if (c.started && Enabled(c)) Call(c, "Update");
			RunInvokes();
			RunCoroutines();
			foreach (Component c in LiveComponents()) if (c.started && Enabled(c)) Call(c, "LateUpdate");
			EndFrame();
		}

		public static void Frames(int n) { for (int i = 0; i < n; i++) Frame(); }

		/// <summary>Sends OnApplicationPause(paused) to every script, as the player does when the app goes to the background.</summary>
		public static void Pause(bool paused)
		{
			foreach (Component c in LiveComponents()) if (c is MonoBehaviour) CallMessage(c, "OnApplicationPause", paused);
		}

		// ---- lifecycle ------------------------------------------------------------------------

		private static bool Enabled(Component c) { return !(c is Behaviour b) || b.enabled; }

		private static List<Component> LiveComponents()
		{
			var list = new List<Component>();
			foreach (GameObject go in sceneObjects.ToArray())
				if (!go.destroyed && go.activeInHierarchy)
					foreach (Component c in go.components.ToArray()) if (!c.destroyed) list.Add(c);
			return list;
		}

		internal static void Defer(Action build)
		{
			deferDepth++;
			try { build(); }
			finally { deferDepth--; }
			if (deferDepth == 0) FlushAwake();
		}

		private static void FlushAwake()
		{
			while (pendingAwake.Count > 0)
			{
				Component[] batch = pendingAwake.ToArray();
				pendingAwake.Clear();
				foreach (Component c in batch) if (!c.destroyed && c.gameObject.activeInHierarchy) Wake(c);
			}
		}

		internal static void ComponentAdded(Component c)
		{
			if (c.gameObject.isAsset) return;
			if (deferDepth > 0) pendingAwake.Add(c);
			else if (c.gameObject.activeInHierarchy) Wake(c);
		}

		private static void Wake(Component c)
		{
			if (!c.awoken) { c.awoken = true; Call(c, "Awake"); }
			if (!c.destroyed && !c.enableCalled && Enabled(c) && c.gameObject.activeInHierarchy) { c.enableCalled = true; Call(c, "OnEnable"); }
		}

		private static void Sleep(Component c)
		{
			if (c.enableCalled) { c.enableCalled = false; Call(c, "OnDisable"); }
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (b.gameObject.isAsset || deferDepth > 0 || !b.awoken) return;
			if (b.enabled) Wake(b); else Sleep(b);
		}

		internal static List<KeyValuePair<GameObject, bool>> ActiveStates(GameObject root)
		{
			var list = new List<KeyValuePair<GameObject, bool>>();
			foreach (Transform t in root.GetComponentsInChildren<Transform>(true)) list.Add(new KeyValuePair<GameObject, bool>(t.gameObject, t.gameObject.activeInHierarchy));
			return list;
		}

		internal static void ApplyActiveChanges(List<KeyValuePair<GameObject, bool>> before)
		{
			foreach (var pair in before)
			{
				GameObject go = pair.Key;
				if (go.isAsset || go.destroyed || go.activeInHierarchy == pair.Value) continue;
				foreach (Component c in go.components.ToArray())
				{
					if (c.destroyed) continue;
					if (go.activeInHierarchy)
					{
						if (deferDepth > 0) { if (!pendingAwake.Contains(c)) pendingAwake.Add(c); }
						else Wake(c);
					}
					else
					{
						Sleep(c);
						foreach (Coroutine co in coroutines) if (co.owner == c) co.stopped = true;
					}
				}
			}
		}

		// ---- messages by name -----------------------------------------------------------------

		private static readonly Dictionary<string, MethodInfo> methodCache = new Dictionary<string, MethodInfo>();

		internal static MethodInfo FindMethod(Type type, string name, int argCount)
		{
			string key = type.FullName + ":" + name + ":" + argCount;
			MethodInfo found;
			if (methodCache.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == name && m.GetParameters().Length == argCount && !m.IsGenericMethodDefinition);
			methodCache[key] = found;
			return found;
		}

		private static object Call(Component c, string name)
		{
			MethodInfo m = FindMethod(c.GetType(), name, 0);
			if (m == null) return null;
			try { return m.Invoke(c, null); }
			catch (TargetInvocationException e) { Log(e.InnerException); return null; }
		}

		internal static bool CallMessage(Component c, string name, object arg)
		{
			MethodInfo m = arg == null ? FindMethod(c.GetType(), name, 0) : null;
			object[] args = null;
			if (m == null) { m = FindMethod(c.GetType(), name, 1); args = new[] { arg }; }
			if (m == null) return false;
			try
			{
				object r = m.Invoke(c, args);
				if (r is IEnumerator e && c is MonoBehaviour mb) StartCoroutine(mb, e);
			}
			catch (TargetInvocationException e) { Log(e.InnerException); }
			return true;
		}

		public static void Log(Exception e)
		{
			exceptions.Add(e);
			System.Console.WriteLine("Exception: " + e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
		}

		// ---- Invoke ----------------------------------------------------------------------------

		internal class Invocation
		{
			public MonoBehaviour owner;
			public string method;
			public float time;
			public float repeat;
		}

		internal static void AddInvoke(MonoBehaviour owner, string method, float delay, float repeat)
		{
			invokes.Add(new Invocation { owner = owner, method = method, time = Time.time + delay, repeat = repeat });
		}

		private static void RunInvokes()
		{
			foreach (Invocation i in invokes.OrderBy(i => i.time).ToArray())
			{
				if (!invokes.Contains(i)) continue;
				if (i.owner == null) { invokes.Remove(i); continue; }
				if (i.time > Time.time) continue;
				if (i.repeat >= 0f) i.time += Math.Max(i.repeat, Time.deltaTime); else invokes.Remove(i);
				if (!CallMessage(i.owner, i.method, null)) Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.method + " couldn't be called.");
			}
		}

		// ---- coroutines ------------------------------------------------------------------------

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			var co = new Coroutine { owner = owner };
			co.stack.Push(routine);
			coroutines.Add(co);
			Step(co);
			return co;
		}

		private static void RunCoroutines()
		{
			foreach (Coroutine co in coroutines.ToArray()) if (co.startFrame < Time.frameCount) Step(co);
			coroutines.RemoveAll(c => c.done || c.stopped);
		}

		private static void Step(Coroutine co)
		{
			while (true)
			{
				if (co.stopped || co.owner == null) { co.stopped = true; return; }
				if (!co.Ready()) return;
				co.wait = null;
				IEnumerator top = co.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Log(e); co.done = true; return; }
				if (!more)
				{
					co.stack.Pop();
					if (co.stack.Count == 0) { co.done = true; return; }
					continue;
				}
				object current = top.Current;
				if (current is IEnumerator nested) { co.stack.Push(nested); continue; }
				if (current is WaitForSeconds w) w.until = Time.time + w.seconds;
				co.wait = current;
				return;
			}
		}

		// ---- destroy ---------------------------------------------------------------------------

		internal static void Destroy(Object obj, float delay)
		{
			if (obj == null) return;
			pendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
		}

		private static void EndFrame()
		{
			foreach (var pair in pendingDestroy.ToArray())
				if (pair.Value <= Time.time) { pendingDestroy.Remove(pair); DestroyNow(pair.Key); }
			if (pendingScene >= 0 && (pendingOperation == null || pendingOperation.allowSceneActivation))
			{
				int index = pendingScene;
				AsyncOperation op = pendingOperation;
				pendingScene = -1; pendingOperation = null;
				LoadScene(index);
				if (op != null) op.isDone = true;
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj == null) return;
			if (obj is GameObject go)
			{
				foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
				foreach (Component c in go.components.ToArray().Reverse()) DestroyComponent(c);
				if (go.transform._parent != null) go.transform._parent.children.Remove(go.transform);
				go.destroyed = true;
				sceneObjects.Remove(go);
			}
			else if (obj is Component comp)
			{
				// Destroying a Transform here destroys its whole GameObject. Unity refuses to
				// destroy a Transform component: it logs an error and leaves the object in place.
				if (comp is Transform) { DestroyNow(comp.gameObject); return; }
				DestroyComponent(comp);
				comp.gameObject.components.Remove(comp);
			}
			else obj.destroyed = true;
		}

		private static void DestroyComponent(Component c)
		{
			if (c.gameObject.activeInHierarchy) Sleep(c);
			if (c.awoken) Call(c, "OnDestroy");
			c.destroyed = true;
		}

		// ---- Instantiate -----------------------------------------------------------------------

		internal static Object Instantiate(Object original, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (source == null) return Serialization.CloneAsset(original);
			var map = new Dictionary<object, object>();
			GameObject clone = null;
			Defer(() =>
			{
				var pairs = new List<KeyValuePair<Component, Component>>();
				clone = CloneObject(source, null, map, pairs);
				foreach (var pair in pairs) Serialization.CopyFields(pair.Key, pair.Value, map);
				Transform t = clone.transform;
				if (parent != null) t.SetParent(parent, worldSpace && position == null);
				if (position != null) { t.position = position.Value; t.rotation = rotation.Value; }
				clone.name = source.name + "(Clone)";
			});
			return original is GameObject ? (Object)clone : (Object)map[original];
		}

		private static GameObject CloneObject(GameObject source, Transform parent, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			GameObject go = source.transform is RectTransform ? new GameObject(source.name, typeof(RectTransform)) : new GameObject(source.name);
			go.active = source.active; go.tag = source.tag; go.layer = source.layer;
			map[source] = go;
			map[source.transform] = go.transform;
			pairs.Add(new KeyValuePair<Component, Component>(source.transform, go.transform));
			if (parent != null) { go.transform._parent = parent; parent.children.Add(go.transform); }
			foreach (Component c in source.components.Skip(1))
			{
				if (c.destroyed) continue;
				var copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.gameObject = go;
				go.components.Add(copy);
				map[c] = copy;
				pairs.Add(new KeyValuePair<Component, Component>(c, copy));
				ComponentAdded(copy);
			}
			foreach (Transform child in source.transform.children.ToArray())
				if (!child.gameObject.destroyed) CloneObject(child.gameObject, go.transform, map, pairs);
			return go;
		}
	}
}
