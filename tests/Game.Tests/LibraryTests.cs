using System.Collections.Generic;
using branoren;
using galveLix;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The rules of the game's own library that the jobs rest on.</summary>
	public class LibraryTests
	{
		public static string Pool()
		{
			Engine.AddPrefab("BoosterActions/RepairAction", () => new GameObject("RepairAction"));
			ObjectPool.poolInstanceFromResourses("BoosterActions/RepairAction", 1);
			GameObject first = ObjectPool.getInstance("RepairAction", false);
			GameObject second = ObjectPool.getInstance("RepairAction", true);
			ObjectPool.poolInstance(first);
			GameObject again = ObjectPool.getInstance("RepairAction", false);
			return string.Join("|", first.name, first.activeSelf, second != first, second.activeSelf, again == first);
		}

		[Fact]
		public void PoolHandsOutAndTakesBackInstancesByPrefabName()
		{
			Assert.Equal("RepairAction|False|True|True|True", Fresh.Call(Fresh.NewDataFolder(), typeof(LibraryTests), nameof(Pool)));
		}

		public static string Overlay()
		{
			var overlay = new GameObject("ScreenOverlay").AddComponent<ScreenOverlay>();
			var events = new List<string>();
			overlay.addEventListener("complete", e => events.Add(e.type + "@" + Time.unscaledTime.ToString("0.0")));
			Time.timeScale = 0f;
			overlay.fadeOut(0.5f);
			Engine.Frames(10);
			events.Add("half");
			Engine.Frames(20);
			return string.Join("|", events);
		}

		[Fact]
		public void OverlayDispatchesCompleteAfterItsFadeWithTimeStopped()
		{
			Assert.Equal("half|complete@0.5", Fresh.Call(Fresh.NewDataFolder(), typeof(LibraryTests), nameof(Overlay)));
		}
	}
}
