// Stand-in for the Unity player: the Lander, DailyBonus and DailyAlert scenes.
using galveLix;
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		/// <summary>The title intro: LanderMenu opens its TitlePanel, whose two lines slide in.</summary>
		private static void Lander()
		{
			GameObject menu = Build.UI("LanderMenu", null, typeof(LanderMenu));
			Transform title = Build.UI("TitlePanel", menu.transform, typeof(TitlePanel)).transform;
			Build.Path(title, "Line_1");
			Build.Path(title, "Line_2");
		}

		/// <summary>
		/// The daily bonus scene: the DailyBonus level with its menu (bonus, reward and next buttons, the
		/// season reward panel), the gift box that bursts and the bubble that shows the amount.
		/// </summary>
		private static void DailyBonus()
		{
			Overlay();
			Sounds("ButtonClick", "RaceFinish");
			Transform level = Build.Obj("DailyBonus", null, typeof(galveLix.DailyBonus)).transform;

			Transform menu = Build.UI("DailyBonusMenu", level, typeof(DailyBonusMenu)).transform;
			var dailyBonusMenu = menu.GetComponent<DailyBonusMenu>();
			Build.Button(menu, "Navigation/BonusButton", dailyBonusMenu, "collectBonusButtonClick");
			Build.Button(menu, "Navigation/RewardButton", dailyBonusMenu, "collectRewardButtonClick");
			Build.Button(menu, "Navigation/NextButton", dailyBonusMenu, "nextButtonClick");
			Transform reward = Build.UI("SeasonRewardPanel", menu, typeof(SeasonRewardPanel)).transform;
			Build.Label(reward, "Content/Title/Text");
			Build.Label(reward, "Content/Text");
			Build.Button(reward, "Content/OkButton", reward.GetComponent<SeasonRewardPanel>(), "okButtonClick");

			Transform box = Build.Obj("GiftBox", level).transform;
			Build.Obj("Solid", box, typeof(MeshRenderer));
			Transform broken = Build.Closed(Build.Obj("Broken", box)).transform;
			for (int i = 0; i < 6; i++)
				Build.Obj("Piece_" + i, broken, typeof(MeshRenderer), typeof(Rigidbody)).transform.localPosition = new Vector3(i % 2 - 0.5f, i / 2 * 0.5f, i % 3 - 1f);
			Build.Obj("HitSound", box, typeof(AudioSource));
			box.gameObject.AddComponent<GiftBoxController>().hits = new[] { Build.Blank<AudioClip>("GiftBoxHit") };

			Transform babble = Build.UI("BabbleMenu", level, typeof(DailyBonusBabbleMenu)).transform;
			Build.Label(babble, "Content/Text");
		}

		/// <summary>
		/// The daily alert scene: the DailyAlert level with its menu, whose alert panel's OK wipes the
		/// progress and the settings and goes to the Garage.
		/// </summary>
		private static void DailyAlert()
		{
			Overlay();
			Sounds("ButtonClick");
			Transform level = Build.Obj("DailyAlert", null, typeof(galveLix.DailyAlert)).transform;
			Transform menu = Build.UI("DailyAlertMenu", level, typeof(DailyAlertMenu)).transform;
			Build.Button(menu, "Navigation/NextButton", menu.GetComponent<DailyAlertMenu>(), "nextButtonClick");
			Transform alert = Build.UI("AlertPanel", menu, typeof(DailyAlertPanel)).transform;
			var panel = alert.GetComponent<DailyAlertPanel>();
			Build.Set(panel, "_title", Build.Label(alert, "Title/Text"));
			Build.Set(panel, "_message", Build.Label(alert, "Message/Text"));
			Build.Button(alert, "OkButton", panel, "okButtonClick");
		}
	}
}
