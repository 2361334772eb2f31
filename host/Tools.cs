// Stand-in for the Unity player: the developer tools that a developer would start in the editor.
using System;
using System.Linq;
using UnityEngine;

namespace Host
{
	public static class Tools
	{
		/// <summary>Places one component in the active scene and starts it.</summary>
		public static void Run(string name)
		{
			Type type = typeof(galveLix.Level).Assembly.GetTypes().FirstOrDefault(t => t.Name == name);
			if (type == null || !typeof(MonoBehaviour).IsAssignableFrom(type)) { System.Console.WriteLine("no such tool: " + name); return; }
			new GameObject(name).AddComponent(type);
			Engine.Frame();
		}
	}
}
