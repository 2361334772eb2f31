/*
 * Holds the player's settings and balances as public fields, so SettingManager can store the whole
 * object as JSON through JsonUtility and read it back. A new instance is a first run: sound, music
 * and effects on, a full battery of 10, no coins or beads, English and touch control. The nested
 * enums name the control schemes (child objects "<name>Toggle" in the controls tab) and the
 * tutorial slides (locale keys "tutorial_<name>").
 */
using System;

using UnityEngine;

namespace galveLix
{
	[Serializable]
	public class SettingData
	{
		public enum ControlType
		{
			Touch,
			SteeringWheel,
			Joystick
		}

		public enum TutorialSlide
		{
			InputPractise,
			NitroPractise,
			RepairPractise,
			CrashPractise,
			BoosterPractise,
			VehiclePurchase,
			VehicleUpgrade
		}

		public string locale = "_en-en";

		public bool soundEnabled = true;
		public bool musicEnabled = true;
		public bool fxEnabled = true;

		public ControlType control = ControlType.Touch;

		/// <summary>
		/// Battery units, 0 to 10; a race needs at least one.
		/// </summary>
		public int charge = 10;

		public int coins = 0;
		public int beads = 0;
		public int coinsOverall = 0;
		public int beadsOverall = 0;

		/// <summary>
		/// Coins won in the last race; the Garage adds them to coins and clears them.
		/// </summary>
		public int winning = 0;

		public int gameSessionCount = 0;
		public bool gameRated = false;
		public DateTime gameRatedReminder;

		public bool isAdRemoved = false;
		public bool testIAP = false;

		public bool everyplayRecordEnabled = false;
		public bool everyplayFaceCamEnabled = false;

		public bool tutorialRaceFinish = false;
		public bool tutorialVehiclePurchase = false;
		public bool tutorialVehicleUpgrade = false;

		public override string ToString()
		{
			return JsonUtility.ToJson(this);
		}
	}
}
