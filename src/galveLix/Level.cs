/*
 * Serves as the base for each scene's controller. A single registered Level sets up shared player
 * settings once per run, applies quality and locale, checks battery recharge every five seconds,
 * and saves settings on pause and destroy. Awake registers the instance and the debug-console
 * command handler. Start applies settings and begins the repeating charge check, and pausing or
 * resuming schedules or cancels reminder notifications. Subclasses such as Showroom override the
 * beads and coins setters to update their own display, and extend applySettings and
 * chargeBatteryInvoker. Console commands edit SettingManager.data and saved track progress
 * directly.
 */
using branoren;

using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using UnityEngine.SceneManagement;

namespace galveLix
{
	public class Level : MonoBehaviour
	{
		protected static Level _instance = null;

		public Environment environment;

		/// <summary>
		/// Throws instead of returning null, so any access before a Level's Awake fails at once.
		/// </summary>
		public static Level instance
		{
			get
			{
				if (_instance != null) return _instance;

				throw new UnityException("Level instance is not initialized.");
			}
		}

		/// <summary>
		/// Write-only; the base setter throws, so this can only be assigned on subclasses that
		/// override it, as Showroom does.
		/// </summary>
		public virtual int beads
		{
			set { throw new UnityException("Property beads is abstract."); }
		}

		public virtual int coins
		{
			set { throw new UnityException("Property coins is abstract."); }
		}

		/// <summary>
		/// Quality level 1 when effects are on and 0 when off; the locale is reassigned only when
		/// it differs from the saved one.
		/// </summary>
		public virtual void applySettings()
		{
			if (SettingManager.data.fxEnabled)
			{
				QualitySettings.SetQualityLevel(1); //enabled
			}
			else
			{
				QualitySettings.SetQualityLevel(0); //disabled
			}

			if (SettingManager.data.locale != LocaleManager.locale)
			{
				LocaleManager.locale = SettingManager.data.locale;
			}
		}

		/// <summary>
		/// Called every five seconds from Start and once on resume; the settings manager grants any
		/// battery units earned since its last grant.
		/// </summary>
		protected virtual void chargeBatteryInvoker()
		{
			SettingManager.instance.chargeInvalidate();
		}

		/// <summary>
		/// Takes a console line split into words, where the first word is the command and the rest
		/// are its arguments. A command with no argument or a non-numeric argument does nothing.
		/// </summary>
		private void onConsoleCommandExecute(string[] commandArgs)
		{
			var command = commandArgs[0];

			string text;
			switch (command)
			{
				case "?":
					text = "Console command list:" +
						"\n - ads 'value' - shows ads [r, i]." +
						"\n - beads 'value' - updates player's beads amount." +
						"\n - charge 'value' - updates player's battery [0 - 10]." +
						"\n - clear - clears console." +
						"\n - coins 'value' - updates player's coins amount." +
						"\n - load 'value' - loads track by it name." +
						"\n - notify 'value' - fires notification after one minute (1), or cancels it and resets app icon budge number (0)." +
						"\n - reset - deletes all player's data." +
						"\n - send_score - send player's progress to server.";
					Console.warning(text);
					break;
				case "ads":
					if (commandArgs.Length > 1)
					{
						string type = commandArgs[1];
						if (type == "r")
						{
							AdMobDecorator.instance.showRewarded();
						}
						else if (type == "i")
						{
							AdMobDecorator.instance.showInterstitial();
						}
					}
					break;
				case "charge":
					if (commandArgs.Length > 1)
					{
						int charge = 0;
						if (int.TryParse(commandArgs[1], out charge))
						{
							SettingManager.data.charge = charge;
						}
					}
					break;
				case "clear":
					Console.instance.clear();
					break;
				case "coins":
					if (commandArgs.Length > 1)
					{
						int coins = 0;
						if (int.TryParse(commandArgs[1], out coins))
						{
							SettingManager.data.coins = coins;
							coins = SettingManager.data.coins;
						}
					}
					break;
				case "beads":
					if (commandArgs.Length > 1)
					{
						int beads = 0;
						if (int.TryParse(commandArgs[1], out beads))
						{
							SettingManager.data.beads = beads;
							beads = SettingManager.data.beads;
						}
					}
					break;
				case "level":
					if (commandArgs.Length > 1)
					{
						int num = 0;
						if (int.TryParse(commandArgs[1], out num))
						{
							// The target track count is clamped to 0..total tracks, and each loop
							// step from the saved track toward it marks one track won.
							num = Mathf.Clamp(num, 0, CompaingControl.Instance.GetAllTracks().Count);


							int seasonNum = GameSaver.GameSave.progressCup;
							int lastTrack = GameSaver.GameSave.progressTrack;
							// Within a cup, every track before the last gets first place and
							// 99-minute (5940 s) best times, and the track index advances. The
							// cup's last track also marks the cup won and moves to the next cup at
							// track 0; on the final cup it stays on the last track.
							for (int i = CompaingControl.Instance.GetTrackIDByNum(0, seasonNum, lastTrack) - 1; i < num; i++)
							{
								Cup currentcup = CompaingControl.Instance.GetCupByNum(0, seasonNum);

								if (lastTrack < currentcup.tracks.Length - 1)
								{
									Track curTrack = CompaingControl.Instance.GetTrackByNum(0, seasonNum, lastTrack);
									curTrack.finishPosition = 1;
									curTrack.isWin = true;
									curTrack.bestLapTime = 99 * 60;
									curTrack.bestRaceTime = 99 * 60;

									lastTrack++;
									GameSaver.SaveTrack(curTrack);
								}
								else
								{
									Track curTrack = CompaingControl.Instance.GetTrackByNum(0, seasonNum, lastTrack);
									curTrack.finishPosition = 1;
									curTrack.isWin = true;
									GameSaver.SaveTrack(curTrack);

									Cup cup = CompaingControl.Instance.GetCupByNum(0, seasonNum);
									cup.isWin = true;
									GameSaver.SaveSeason(cup);

									if (seasonNum < CompaingControl.Instance.GetCompaingByNum(0).cups.Length - 1)
									{
										seasonNum++;
										lastTrack = 0;
									}
								}

							}

							GameSaver.GameSave.progressCup = seasonNum;
							GameSaver.GameSave.progressTrack = lastTrack;

							// Saves and then reloads, so the in-memory progress matches what was
							// written.
							GameSaver.SaveGame();
							GameSaver.LoadGame();
						}
					}
					break;
				case "load":
					if (commandArgs.Length > 1)
					{
						string sceneName = commandArgs[1];
						SceneManager.LoadScene(sceneName);
					}
					break;
				case "notify":
					break;
				case "reset":
					BinarySaver.Delete(GlobalSettings.File_save);
					SettingManager.instance.resetData();
					break;
				case "send_score":
					// Needs four numbers after the command; any that fail to parse are sent as 0.
					if (FBLogin.isLoggedIn)
					{
						if (commandArgs.Length > 4)
						{
							int progress = 0;
							int gold = 0;
							int silver = 0;
							int copper = 0;
							int.TryParse(commandArgs[1], out progress);
							int.TryParse(commandArgs[2], out gold);
							int.TryParse(commandArgs[3], out silver);
							int.TryParse(commandArgs[4], out copper);
							RequestService.instance.sendPostScore(FBDataManager.instance.userIdentifier, progress, gold, silver, copper);
						}
					}
					else
					{
						Console.warning("Player is not logged in to Facebook");
					}
					break;
				default:
					Console.warning("Unknown command: \"" + string.Join(" ", commandArgs) + "\"");
					break;
			}
		}

		/// <summary>
		/// Turns debug output off and then registers this Level. A Level destroyed by a scene
		/// change compares equal to null under Unity's operator, so the next scene's Level can
		/// register; two live Levels throw.
		/// </summary>
		public virtual void Awake()
		{
			Console.DEBUG = false;
			Console.visible = false;
			FPSDisplay.DEBUG = false;
			Stats.DEBUG = false;
			if (_instance != null) throw new UnityException("Level instance is already initialized.");

			_instance = this;
			// The settings manager is a process-wide singleton, so this block runs only for the
			// first Level of a run. It loads saved data, logs the version, reports controls and
			// language to analytics, and clears pending notifications.
			if (!SettingManager.instance.isInitialized)
			{
				SettingManager.instance.init();
				Console.warning("Blocky Racing v" + Application.version + "-" + CurrentBundleVersion.bundleVersionCode);
				LocaleManager.locale = SettingManager.data.locale;
				AnalyticsDecorator.instance.playControls(SettingManager.data.control);
				AnalyticsDecorator.instance.playLanguage(SettingManager.data.locale);
				LocalNotificationDecorator.instance.cancelNotifications();
			}
			Console.setExecuteCommandCallback(onConsoleCommandExecute);
		}

		public virtual void Start()
		{
			AudioListener.volume = 0;
			Application.targetFrameRate = 60;
			// Time scale is global, so it is reset here in case a previous scene changed it.
			Time.timeScale = 1;
			applySettings();
			// The first battery check runs immediately and then every 5 s; the string must match
			// the method name for Invoke to find it.
			InvokeRepeating("chargeBatteryInvoker", 0.0f, 5.0f);
			ScreenOverlay.instance.fadeOut(0.35f, 0.25f, true);
		}

		public virtual void OnApplicationPause(bool pause)
		{
			// When the app goes to the background, three reminders are scheduled and settings are
			// saved. The day offsets chain, so the reminders fire 1, 4 (1+3) and 11 (4+7) days
			// from now. Integer Random.Range excludes its upper bound, so message keys use
			// suffixes 1 to 5.
			if (pause)
			{
				DateTime currentDateTime = DateTime.Now;
				DateTime day1DateTime = currentDateTime.AddDays(1);
				DateTime day3DateTime = day1DateTime.AddDays(3);
				DateTime day7DateTime = day3DateTime.AddDays(7);

				string day1Message = LocaleManager.getString("reminder_free_gift_" + UnityEngine.Random.Range(1,6));
				string day3Message = LocaleManager.getString("reminder_return_" + UnityEngine.Random.Range(1,6));
				string day7Message = LocaleManager.getString("reminder_return_" + UnityEngine.Random.Range(1, 6));

				LocalNotificationDecorator.instance.scheduleNotification("Blocky Racing", day1Message, day1DateTime);
				LocalNotificationDecorator.instance.scheduleNotification("Blocky Racing", day3Message, day3DateTime);
				LocalNotificationDecorator.instance.scheduleNotification("Blocky Racing", day7Message, day7DateTime);

				SettingManager.instance.flush();
			}
			else
			{
				// On resume, pending reminders are dropped and battery time spent away is granted
				// at once.
				LocalNotificationDecorator.instance.cancelNotifications();
				chargeBatteryInvoker();
			}
		}

		public virtual void OnEnable()
		{
		}

		public virtual void OnDisable()
		{
		}

		/// <summary>
		/// Saves settings whenever the scene's Level goes away.
		/// </summary>
		public virtual void OnDestroy()
		{
			SettingManager.instance.flush();
		}
	}
}
