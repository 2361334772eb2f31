/*
 * Drives a race scene on top of Level. Its child "GameMenu" holds the race UI and its child "Level"
 * the LevelRace that spawns the racers (the pause panel's countdown starts the race through it).
 * Start spends one battery unit (never below 0) and saves the settings, fills the weapon box
 * actions and pools (ActionFactory.create) before any box can be hit, and hands the level to a
 * pending developer Task. pauseGame asks the pause panel to pause or
 * resume and reads true while time is stopped, so input waits through the resume countdown. At
 * the player's finish the pause panel goes away.
 */
using branoren;

using UnityEngine;

namespace galveLix
{
	public class GrandPrix : Level
	{
		/// <summary>
		/// A developer Task to run in each race scene, set by whoever starts it; null in play.
		/// </summary>
		public static Task pendingTask = null;

		private GameMenu _gameMenu;

		private LevelRace _levelRace;

		public GameMenu gameMenu
		{
			get
			{
				if (_gameMenu == null)
				{
					_gameMenu = transform.Find("GameMenu").GetComponent<GameMenu>();
				}
				return _gameMenu;
			}
		}

		public LevelRace levelRace
		{
			get
			{
				if (_levelRace == null)
				{
					_levelRace = transform.Find("Level").GetComponent<LevelRace>();
				}
				return _levelRace;
			}
		}

		public bool pauseGame
		{
			get { return Time.timeScale == 0.0f; }
			set { gameMenu.pausePanel.pause = value; }
		}

		public override void Start()
		{
			base.Start();
			SettingManager.data.charge = Mathf.Clamp(SettingManager.data.charge - 1, 0, 10);
			SettingManager.instance.flush();
			ActionFactory.create();

			if (pendingTask != null)
			{
				pendingTask.start(this);
			}
		}

		/// <summary>
		/// Called when the player's race is over: no more pausing.
		/// </summary>
		public void finish()
		{
			gameMenu.pausePanel.visible = false;
		}

		/// <summary>
		/// The result table's replay button when no race was recorded: says how to turn recording
		/// on.
		/// </summary>
		public void showEveryplayAlert()
		{
			gameMenu.notificationToast.show(LocaleManager.getString("everyplay_record_disabled"), NotificationToast.Type.Alert);
		}
	}
}
