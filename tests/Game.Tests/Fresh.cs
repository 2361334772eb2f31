using System;
using System.IO;
using System.Reflection;
using System.Runtime.Loader;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	/// <summary>
	/// One start of the program: the game, the host and this assembly loaded anew, so every static of the
	/// game starts as on a phone, with persistentDataPath in the given folder, the random numbers seeded
	/// alike on every run, and the output captured.
	/// </summary>
	public static class Fresh
	{
		private class RunContext : AssemblyLoadContext
		{
			private readonly string dir = Path.GetDirectoryName(typeof(Fresh).Assembly.Location);

			public RunContext() : base(true) { }

			protected override Assembly Load(AssemblyName name)
			{
				string path = Path.Combine(dir, name.Name + ".dll");
				bool own = name.Name == "Game" || name.Name == "Host" || name.Name == "Game.Tests" || name.Name == "Newtonsoft.Json";
				return own && File.Exists(path) ? LoadFromAssemblyPath(path) : null;
			}
		}

		private static string root;

		/// <summary>A new folder under one temporary folder of this test run, which is removed when the run ends.</summary>
		public static string NewDataFolder()
		{
			if (root == null)
			{
				root = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
				AppDomain.CurrentDomain.ProcessExit += (sender, e) => Directory.Delete(root, true);
			}
			string dir = Path.Combine(root, Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			return dir;
		}

		/// <summary>Runs a static method of a test class (returning string) in a fresh start of the program.</summary>
		public static string Call(string dataFolder, Type type, string method, params object[] args)
		{
			Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", dataFolder);
			var context = new RunContext();
			TextWriter console = System.Console.Out;
			var output = new StringWriter();
			System.Console.SetOut(output);
			try
			{
				Type fresh = context.LoadFromAssemblyPath(type.Assembly.Location).GetType(type.FullName);
				context.LoadFromAssemblyName(new AssemblyName("Game")).GetType("UnityEngine.Random").GetMethod("InitState").Invoke(null, new object[] { 1 });
				object result = fresh.GetMethod(method).Invoke(null, args);
				return result as string ?? output.ToString();
			}
			catch (TargetInvocationException e) { throw new Exception(output + "\n" + e.InnerException, e.InnerException); }
			finally
			{
				System.Console.SetOut(console);
				context.Unload();
			}
		}

		/// <summary>Starts the host on a scene, feeds it a command script and returns all it printed.</summary>
		public static string Host(string dataFolder, string scene, string script)
		{
			return Call(dataFolder, typeof(Fresh), nameof(RunHost), scene, script);
		}

		public static string RunHost(string scene, string script)
		{
			var output = new StringWriter();
			TextWriter console = System.Console.Out;
			System.Console.SetOut(output);
			try { global::Host.Program.Run(scene, new StringReader(script)); }
			finally { System.Console.SetOut(console); }
			Assert.True(UnityEngine.Engine.exceptions.Count == 0, output.ToString());
			return output.ToString();
		}
	}
}
