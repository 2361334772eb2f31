using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>What the test classes drive the host with: the Garage's paths, the way to the first track, and scripts with set-ups.</summary>
	public static class Scripts
	{
		public const string Panel = "Showroom/GarageMenu/Panel/";
		public const string Tiles = Panel + "TracksPage/Scroll View/Viewport/Content/";

		/// <summary>A new player chooses the steering wheel, takes the starter vehicle and opens the track list.</summary>
		public const string ToTracks = "wait 1\nclick " + Panel + "TopBar/SettingsButton\nwait 0.5\nclick " + Panel + "SettingsPanel/TabButtons/Controls\n"
			+ "click " + Panel + "SettingsPanel/TabContents/Controls/SteeringWheelToggle\nwait 0.5\nclick " + Panel + "TopBar/BackButton\nwait 1\n"
			+ "click " + Panel + "ShowRoomPage/BuyButton\nwait 1\nclick " + Panel + "ShowRoomPage/RaceButton\nwait 1\n";

		/// <summary>From the track list: the first track picked and its two laps driven to the finish.</summary>
		public static string FirstTrack() { return "click " + Tiles + "TrackView(Clone)\nwait 4.0\n" + RaceTests.Driver.Race(2); }

		/// <summary>A fresh start of the Garage: the commands a second in, then the app goes to the background (it saves) and quits.</summary>
		public static string Garage(string data, params string[] commands)
		{
			return Fresh.Host(data, "Garage", "wait 1\n" + string.Join("\n", commands) + "\npause\nquit\n");
		}

		/// <summary>
		/// Runs the host on a scene inside a Fresh.Call: steps are command lines and set-ups (an Action runs when the
		/// host reads on, so between the commands around it); a string may hold several lines. No exception may reach the player. Returns null, so the
		/// call's result is what the host printed.
		/// </summary>
		public static string Run(string scene, params object[] steps)
		{
			Host.Program.Run(scene, new Steps(steps));
			Assert.True(Engine.exceptions.Count == 0, string.Join("\n", Engine.exceptions));
			return null;
		}

		private class Steps : TextReader
		{
			private readonly Queue<object> steps = new Queue<object>();

			public Steps(IEnumerable<object> steps)
			{
				foreach (object step in steps)
					if (step is string lines) foreach (string line in lines.Split('\n')) this.steps.Enqueue(line);
					else this.steps.Enqueue(step);
			}

			public override string ReadLine()
			{
				while (steps.Count > 0 && steps.Peek() is Action) ((Action)steps.Dequeue())();
				return steps.Count > 0 ? (string)steps.Dequeue() : null;
			}
		}
	}
}
