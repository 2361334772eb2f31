// Stand-in for the Unity engine (UnityEngine): time, coroutine yields, scenes, Resources, Application,
// Input fed by the host, JsonUtility with Unity's serialization rules, and the script attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
	public class UnityException : Exception
	{
		public UnityException() { }
		public UnityException(string message) : base(message) { }
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object wait;
		internal bool stopped, done;
		internal int startFrame = Time.frameCount;

		internal bool Ready()
		{
			switch (wait)
			{
				case null: return true;
				case WaitForSeconds w: return Time.time >= w.until;
				case Coroutine c: return c.done || c.stopped;
				case AsyncOperation op: return op.isDone;
				case CustomYieldInstruction y: return !y.keepWaiting;
				default: return true;
			}
		}
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds, until;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class CustomYieldInstruction : IEnumerator
	{
		public virtual bool keepWaiting { get { return false; } }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public void Reset() { }
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		public bool allowSceneActivation = true;
	}

	public static class Time
	{
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		/// <summary>
		/// In this stub smoothDeltaTime is just deltaTime with no smoothing, unlike Unity, which
		/// returns a smoothed average of recent frame times.
		/// </summary>
		public static float smoothDeltaTime { get { return deltaTime; } }
		public static float fixedDeltaTime = 0.02f;
		public static float timeScale = 1f;
		public static float time { get; private set; }
		public static float unscaledTime { get; private set; }
		public static float timeSinceLevelLoad { get; internal set; }
		public static int frameCount { get; private set; }

		internal static void BeginFrame(float dt)
		{
			frameCount++;
			unscaledDeltaTime = dt;
			unscaledTime += dt;
			deltaTime = dt * timeScale;
			time += deltaTime;
			timeSinceLevelLoad += deltaTime;
		}

		internal static void Reset()
		{
			deltaTime = unscaledDeltaTime = time = unscaledTime = timeSinceLevelLoad = 0f;
			timeScale = 1f;
			frameCount = 0;
		}
	}

	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }

	public enum SystemLanguage { Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown }

	/// <summary>The application's settings come from environment variables, with the defaults of a phone build.</summary>
	public static class Application
	{
		public static string persistentDataPath
		{
			get
			{
				string path = System.Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
				if (string.IsNullOrEmpty(path)) path = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData), "racing-game");
				Directory.CreateDirectory(path);
				return path;
			}
		}

		public static RuntimePlatform platform
		{
			get
			{
				RuntimePlatform p;
				return Enum.TryParse(System.Environment.GetEnvironmentVariable("UNITY_PLATFORM"), out p) ? p : RuntimePlatform.Android;
			}
		}

		public static SystemLanguage systemLanguage
		{
			get
			{
				SystemLanguage l;
				return Enum.TryParse(System.Environment.GetEnvironmentVariable("UNITY_LANGUAGE"), out l) ? l : SystemLanguage.English;
			}
		}

		/// <summary>
		/// The version is a fixed string in this stub, while Unity returns the version set in the
		/// project's player settings; isEditor below is likewise always false.
		/// </summary>
		public static string version { get { return "1.0"; } }
		public static bool isEditor { get { return false; } }
		public static int targetFrameRate = -1;

		/// <summary>
		/// No browser or URL handler opens in this stub: the URL is only written to the console,
		/// unlike Unity, which hands it to the platform to open.
		/// </summary>
		public static void OpenURL(string url) { System.Console.WriteLine("Application.OpenURL: " + url); }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow,
		LeftShift = 304, Mouse0 = 323, Mouse1, Mouse2
	}

	/// <summary>Input as the host feeds it: each queued frame holds the touches and keys of one frame.</summary>
	public static class Input
	{
		public class FrameInput
		{
			public readonly List<Touch> touches = new List<Touch>();
			public readonly HashSet<string> keys = new HashSet<string>();
		}

		private static readonly Queue<FrameInput> queue = new Queue<FrameInput>();
		private static FrameInput current = new FrameInput();
		private static FrameInput previous = new FrameInput();
		private static Vector3 lastMouse;

		/// <summary>Queues the input of the coming frames, one entry a frame.</summary>
		public static void Feed(IEnumerable<FrameInput> frames) { foreach (FrameInput f in frames) queue.Enqueue(f); }

		internal static void BeginFrame()
		{
			previous = current;
			current = queue.Count > 0 ? queue.Dequeue() : new FrameInput();
			if (current.touches.Count > 0) lastMouse = current.touches[0].position;
		}

		internal static void Reset() { queue.Clear(); current = new FrameInput(); previous = new FrameInput(); }

		public static Touch[] touches { get { return current.touches.ToArray(); } }
		public static int touchCount { get { return current.touches.Count; } }
		public static Touch GetTouch(int index) { return current.touches[index]; }
		public static Vector3 mousePosition { get { return lastMouse; } }
		public static bool GetMouseButton(int button) { return button == 0 && current.touches.Any(t => t.phase != TouchPhase.Ended); }

		public static string KeyName(KeyCode key)
		{
			if (key >= KeyCode.A && key <= KeyCode.Z) return key.ToString().ToLowerInvariant();
			switch (key)
			{
				case KeyCode.UpArrow: return "up";
				case KeyCode.DownArrow: return "down";
				case KeyCode.LeftArrow: return "left";
				case KeyCode.RightArrow: return "right";
				default: return key.ToString().ToLowerInvariant();
			}
		}

		/// <summary>
		/// A name that matches no key just gives false in this stub, unlike Unity, which throws an
		/// ArgumentException for an unknown key name.
		/// </summary>
		public static bool GetKey(string name) { return current.keys.Contains(name.ToLowerInvariant()); }
		public static bool GetKeyDown(string name) { return GetKey(name) && !previous.keys.Contains(name.ToLowerInvariant()); }
		public static bool GetKeyDown(KeyCode key) { return GetKeyDown(KeyName(key)); }
	}

	public static class Resources
	{
		private static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
		private static readonly string[] extensions = { ".json", ".txt", ".bytes", ".csv", ".xml" };

		/// <summary>The project's Resources folder, copied beside the program by the build.</summary>
		public static string folder = Path.Combine(AppContext.BaseDirectory, "Resources");

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

		public static Object Load(string path, Type type)
		{
			Object registered;
			if (Engine.assets.TryGetValue(path, out registered) && type.IsInstanceOfType(registered)) return registered;
			GameObject prefab = Engine.LoadPrefab(path);
			if (prefab != null)
				return typeof(Component).IsAssignableFrom(type) ? prefab.GetComponent(type) : (type.IsInstanceOfType(prefab) ? prefab : null);
			string key = path + "|" + type.FullName;
			Object asset;
			if (loaded.TryGetValue(key, out asset) && asset != null) return asset;
			string file = extensions.Select(e => Path.Combine(folder, path + e)).FirstOrDefault(File.Exists);
			if (file != null)
			{
				if (typeof(Component).IsAssignableFrom(type))
				{
					bool was = Engine.buildingAsset;
					Engine.buildingAsset = true;
					try
					{
						var go = new GameObject(Path.GetFileName(path));
						Component c = go.AddComponent(type);
						JsonUtility.FromJsonOverwrite(File.ReadAllText(file), c);
						asset = c;
					}
					finally { Engine.buildingAsset = was; }
				}
				else if (type.IsAssignableFrom(typeof(TextAsset))) asset = new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(path) };
			}
			else if (type != typeof(Object) && !typeof(Component).IsAssignableFrom(type) && type != typeof(GameObject) && !type.IsAbstract)
			{
				// When no file matches, a non-component, non-abstract type gets a fresh default
				// instance here, named after the path, and is cached; Unity's Resources.Load
				// returns null for a missing asset instead.
				asset = (Object)Activator.CreateInstance(type, true);
				asset.name = Path.GetFileName(path);
			}
			if (asset != null) loaded[key] = asset;
			return asset;
		}
	}

	public class TextAsset : Object
	{
		private readonly byte[] data;
		public TextAsset() : this(new byte[0]) { }
		public TextAsset(byte[] data) { this.data = data; }
		public string text { get { return System.Text.Encoding.UTF8.GetString(data); } }
		public byte[] bytes { get { return data; } }
	}

	public static class JsonUtility
	{
		private static readonly JsonSerializerSettings settings = new JsonSerializerSettings
		{
			ContractResolver = new Serialization.UnityContractResolver(),
			ObjectCreationHandling = ObjectCreationHandling.Replace,
		};

		public static string ToJson(object obj) { return ToJson(obj, false); }
		public static string ToJson(object obj, bool prettyPrint)
		{
			return obj == null ? "" : JsonConvert.SerializeObject(obj, prettyPrint ? Formatting.Indented : Formatting.None, settings);
		}

		public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }

		public static object FromJson(string json, Type type)
		{
			if (string.IsNullOrEmpty(json)) return null;
			object result = JsonConvert.DeserializeObject(json, type, settings);
			Serialization.FillDefaults(result);
			return result;
		}

		public static void FromJsonOverwrite(string json, object objectToOverwrite)
		{
			JsonConvert.PopulateObject(json, objectToOverwrite, settings);
			Serialization.FillDefaults(objectToOverwrite);
		}
	}

	/// <summary>Unity's serialization rules, shared by Instantiate, new components and JsonUtility.</summary>
	internal static class Serialization
	{
		private static bool IsEngineType(Type t) { return t.Namespace != null && t.Namespace.StartsWith("UnityEngine"); }

		private static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }

		internal static bool IsSerializableType(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType());
			if (IsList(t)) return IsSerializableType(t.GetGenericArguments()[0]);
			// Value types: the engine's and the game's own [Serializable] structs; .NET's (DateTime...) are skipped, as in Unity.
			if (t.IsValueType) return IsEngineType(t) || (t.IsSerializable && t.Assembly == typeof(Object).Assembly);
			return t.IsSerializable && !t.IsAbstract && !t.IsGenericType && !typeof(Delegate).IsAssignableFrom(t);
		}

		/// <summary>The fields Unity serializes for a script: public or [SerializeField], of a serializable type.</summary>
		internal static IEnumerable<FieldInfo> SerializedFields(Type type)
		{
			for (Type t = type; t != null && t != typeof(object) && !IsEngineType(t); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsNotSerialized && !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && IsSerializableType(f.FieldType))
						yield return f;
		}

		/// <summary>The engine's own components keep all their state (Unity serializes it natively).</summary>
		private static IEnumerable<FieldInfo> EngineFields(Type type)
		{
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
				if (IsEngineType(t))
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (!f.IsNotSerialized && !f.IsInitOnly) yield return f;
		}

		/// <summary>Gives null serialized fields the empty value Unity's deserializer gives them.</summary>
		internal static void FillDefaults(object obj, int depth = 0)
		{
			if (obj == null || depth > 7) return;
			foreach (FieldInfo f in SerializedFields(obj.GetType()))
			{
				object value = f.GetValue(obj);
				Type t = f.FieldType;
				if (value == null)
				{
					if (t.IsArray) value = Array.CreateInstance(t.GetElementType(), 0);
					else if (IsList(t)) value = Activator.CreateInstance(t);
					else if (!t.IsValueType && t != typeof(string) && !typeof(Object).IsAssignableFrom(t) && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
						value = Activator.CreateInstance(t, true);
					if (value != null) f.SetValue(obj, value);
				}
				if (value != null && !t.IsValueType && t.IsSerializable && !IsList(t) && !t.IsArray && t != typeof(string) && !typeof(Object).IsAssignableFrom(t))
					FillDefaults(value, depth + 1);
			}
		}

		internal static void CopyFields(object from, object to, Dictionary<object, object> map, int depth = 0)
		{
			IEnumerable<FieldInfo> fields = SerializedFields(from.GetType());
			if (from is Object || IsEngineType(from.GetType())) fields = fields.Concat(EngineFields(from.GetType()));
			foreach (FieldInfo f in fields) f.SetValue(to, CloneValue(f.GetValue(from), map, depth));
		}

		private static object CloneValue(object value, Dictionary<object, object> map, int depth)
		{
			if (value == null) return null;
			object mapped;
			if (value is Object o) return map.TryGetValue(o, out mapped) ? mapped : o;
			Type t = value.GetType();
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || value is Delegate || depth > 7) return value;
			if (value is Array a)
			{
				Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) copy.SetValue(CloneValue(a.GetValue(i), map, depth + 1), i);
				return copy;
			}
			if (IsList(t))
			{
				var copy = (IList)Activator.CreateInstance(t);
				foreach (object item in (IList)value) copy.Add(CloneValue(item, map, depth + 1));
				return copy;
			}
			if (t.IsSerializable && !t.IsValueType && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
			{
				object copy = Activator.CreateInstance(t, true);
				CopyFields(value, copy, map, depth + 1);
				return copy;
			}
			return value;
		}

		internal static Object CloneAsset(Object original)
		{
			var copy = (Object)Activator.CreateInstance(original.GetType(), true);
			foreach (FieldInfo f in EngineFields(original.GetType()).Concat(SerializedFields(original.GetType())))
				f.SetValue(copy, f.GetValue(original));
			copy.name = original.name + "(Clone)";
			return copy;
		}

		internal class UnityContractResolver : DefaultContractResolver
		{
			protected override List<MemberInfo> GetSerializableMembers(Type objectType)
			{
				if (IsEngineType(objectType) && objectType.IsValueType) return objectType.GetFields(BindingFlags.Instance | BindingFlags.Public).Cast<MemberInfo>().ToList();
				return SerializedFields(objectType).Where(f => !typeof(Object).IsAssignableFrom(f.FieldType)).Cast<MemberInfo>().ToList();
			}

			protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
			{
				JsonProperty p = base.CreateProperty(member, memberSerialization);
				p.Readable = p.Writable = true;
				var field = (FieldInfo)member;
				if (field.FieldType.IsArray || IsList(field.FieldType)) p.ValueProvider = new EmptyWhenNull(field);
				return p;
			}

			protected override JsonObjectContract CreateObjectContract(Type objectType)
			{
				JsonObjectContract c = base.CreateObjectContract(objectType);
				c.MemberSerialization = MemberSerialization.Fields;
				return c;
			}
		}

		private class EmptyWhenNull : IValueProvider
		{
			private readonly FieldInfo field;
			public EmptyWhenNull(FieldInfo field) { this.field = field; }
			public void SetValue(object target, object value) { field.SetValue(target, value); }

			public object GetValue(object target)
			{
				object v = field.GetValue(target);
				if (v != null) return v;
				return field.FieldType.IsArray ? Array.CreateInstance(field.FieldType.GetElementType(), 0) : Activator.CreateInstance(field.FieldType);
			}
		}
	}

	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class PropertyAttribute : Attribute { }
	public sealed class TooltipAttribute : PropertyAttribute { public readonly string tooltip; public TooltipAttribute(string tooltip) { this.tooltip = tooltip; } }
	public sealed class HeaderAttribute : PropertyAttribute { public readonly string header; public HeaderAttribute(string header) { this.header = header; } }
	public sealed class RangeAttribute : PropertyAttribute { public readonly float min, max; public RangeAttribute(float min, float max) { this.min = min; this.max = max; } }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		internal int index;
		public int buildIndex { get { return index; } }
	}

	public static class SceneManager
	{
		public static Scene GetActiveScene() { return new Scene { index = Engine.activeScene }; }

		private static int IndexOf(string name)
		{
			int index = Engine.sceneOrder.IndexOf(name);
			if (index < 0) throw new ArgumentException("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
			return index;
		}

		public static void LoadScene(string sceneName) { LoadScene(IndexOf(sceneName)); }
		public static void LoadScene(int sceneBuildIndex) { Engine.pendingScene = sceneBuildIndex; Engine.pendingOperation = null; }
		public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(IndexOf(sceneName)); }

		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
		{
			Engine.pendingScene = sceneBuildIndex;
			Engine.pendingOperation = new AsyncOperation();
			return Engine.pendingOperation;
		}
	}
}
