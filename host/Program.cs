// Stand-in for the Unity player: registers the game's scenes in a build order, loads the first one,
// then runs frames and reads one command a line from standard input, printing what the game logs.
using System;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			Run(args.Length > 0 ? args[0] : "Garage", System.Console.In);
			return 0;
		}

		/// <summary>Starts the player on a scene and executes the commands read from input until it ends or says quit.</summary>
		public static void Run(string firstScene, TextReader input)
		{
			Engine.Reset();
			if (System.Environment.GetEnvironmentVariable("HOST_SOUNDS") == "1") AudioSource.print = true;
			ScoreServer.EnsureStarted();
			Scenes.Register();
			Engine.LoadScene(firstScene);
			Engine.Frame();
			string line;
			while ((line = input.ReadLine()) != null)
			{
				line = line.Trim();
				if (line.Length == 0 || line.StartsWith("#")) continue;
				System.Console.WriteLine("> " + line);
				if (!Execute(line)) break;
			}
			Engine.Quit();
		}

		private static bool Execute(string line)
		{
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			string rest = line.Substring(words[0].Length).Trim();
			switch (words[0])
			{
				case "frames": Engine.Frames(int.Parse(words[1])); break;
				case "wait": Engine.Frames((int)Math.Ceiling(float.Parse(words[1]) / Engine.frameTime)); break;
				case "click": Click(rest); break;
				case "key": Feed(int.Parse(words.Length > 2 ? words[2] : "1"), (f, i) => f.keys.Add(words[1].ToLowerInvariant())); break;
				case "touch": Drag(Vector(words, 1), Vector(words, 1), 2); break;
				case "drag": Drag(Vector(words, 1), Vector(words, 3), 10); break;
				case "text": Text(rest); break;
				case "tree": Tree(rest.Length == 0 ? null : Find(rest)); break;
				case "console": Safely(() => branoren.MyConsole.instance.executeCommand(rest)); Engine.Frame(); break;
				case "pause": Engine.Pause(true); Engine.Frame(); break;
				case "resume": Engine.Pause(false); Engine.Frame(); break;
				case "run": Tools.Run(rest); break;
				case "scene": System.Console.WriteLine("scene: " + Engine.activeSceneName); break;
				case "quit": return false;
				default: System.Console.WriteLine("unknown command: " + words[0]); break;
			}
			return true;
		}

		/// <summary>Runs what a user's input sets off; a script's exception is logged, as the player does.</summary>
		private static void Safely(Action action)
		{
			try { action(); }
			catch (Exception e) { Engine.Log(e); }
		}

		private static Vector2 Vector(string[] words, int at) { return new Vector2(float.Parse(words[at]), float.Parse(words[at + 1])); }

		private static void Feed(int count, Action<Input.FrameInput, int> fill)
		{
			var frames = Enumerable.Range(0, count).Select(i => { var f = new Input.FrameInput(); fill(f, i); return f; }).ToArray();
			Input.Feed(frames);
			Engine.Frames(count);
		}

		private static void Drag(Vector2 from, Vector2 to, int count)
		{
			Feed(count, (f, i) =>
			{
				Vector2 p = Vector2.Lerp(from, to, count == 1 ? 1f : i / (float)(count - 1));
				TouchPhase phase = i == 0 ? TouchPhase.Began : i == count - 1 ? TouchPhase.Ended : TouchPhase.Moved;
				f.touches.Add(new Touch { fingerId = 0, position = p, phase = phase });
			});
		}

		/// <summary>
		/// The object at a path of names from a root of the active scene, active or not; "Name[N]" is the
		/// N-th (from 0) of the children that share that name, as the copies of a tile do.
		/// </summary>
		public static GameObject Find(string path)
		{
			string[] parts = path.Trim('/').Split('/');
			foreach (GameObject root in Engine.roots.Where(r => r.name == parts[0]))
			{
				Transform t = root.transform;
				for (int i = 1; i < parts.Length && t != null; i++)
				{
					string name = parts[i];
					int index = 0, open = name.LastIndexOf('[');
					if (open > 0 && name.EndsWith("]") && int.TryParse(name.Substring(open + 1, name.Length - open - 2), out index)) name = name.Substring(0, open);
					t = t.Cast<Transform>().Where(c => c.name == name).Skip(index).FirstOrDefault();
				}
				if (t != null) return t.gameObject;
			}
			System.Console.WriteLine("not found: " + path);
			return null;
		}

		private static void Click(string path)
		{
			GameObject go = Find(path);
			if (go == null) return;
			var handler = go.GetComponent<IPointerClickHandler>();
			if (handler == null) { System.Console.WriteLine("no button or toggle at " + path); return; }
			if (!go.activeInHierarchy) { System.Console.WriteLine("not active: " + path); return; }
			Safely(() => handler.OnPointerClick(new PointerEventData(null)));
			Engine.Frame();
		}

		private static void Text(string path)
		{
			GameObject go = Find(path);
			if (go == null) return;
			foreach (Text t in go.GetComponentsInChildren<Text>(true))
				System.Console.WriteLine(PathOf(t.transform) + (t.gameObject.activeInHierarchy ? "" : " (inactive)") + ": " + t.text);
		}

		public static string PathOf(Transform t) { return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name; }

		private static void Tree(GameObject from)
		{
			var sb = new StringBuilder();
			foreach (GameObject root in from != null ? new[] { from } : Engine.roots) Tree(root.transform, 0, sb);
			System.Console.Write(sb.ToString());
		}

		private static void Tree(Transform t, int depth, StringBuilder sb)
		{
			if (!t.gameObject.activeInHierarchy) return;
			string components = string.Join(", ", t.GetComponents<Component>().Skip(1).Select(c => c is Image image && image.sprite != null ? "Image " + image.sprite.name : c.GetType().Name));
			sb.Append(new string(' ', depth * 2)).Append(t.name).Append(components.Length > 0 ? " [" + components + "]" : "").Append('\n');
			foreach (Transform child in t) Tree(child, depth + 1, sb);
		}
	}
}
