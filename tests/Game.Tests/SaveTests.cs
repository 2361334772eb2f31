using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class SaveTests
	{
		public static string FirstRun()
		{
			Save save = GameSaver.GameSave;
			CarSlot starter = CarManager.Instance.allCarsSlots.First(c => c.price == 0);
			CarManager.Instance.AddPlayerCar(starter);
			CarManager.Instance.AddUpgrade(CarUpgradeType.Speed, starter);
			GameSaver.SaveCar(starter);
			Track track = CompaingControl.Instance.GetAllTracks()[0];
			track.finishPosition = 1;
			track.bestLapTime = 42.5f;
			GameSaver.SaveTrack(track);
			GameSaver.SaveGame();
			return starter.name + "|" + File.Exists(GlobalSettings.File_save);
		}

		public static string SecondRun()
		{
			Save save = GameSaver.GameSave;
			CarSlot car = CarManager.Instance.FindPlayerCarSlotByCarName(save.cars[0].name);
			Track track = CompaingControl.Instance.GetTrackByName("01-tutorial");
			return car.name + "|" + car.curSpeedUpgradePoint + "|" + track.finishPosition + "|" + track.bestLapTime;
		}

		[Fact]
		public void FirstRunCreatesTheSaveAndAFreshLoadRestoresIt()
		{
			string data = Fresh.NewDataFolder();
			string[] first = Fresh.Call(data, typeof(SaveTests), nameof(FirstRun)).Split('|');
			Assert.Equal("True", first[1]);
			Assert.Equal(first[0] + "|1|1|42.5", Fresh.Call(data, typeof(SaveTests), nameof(SecondRun)));
		}
	}
}
