/*
 * Keeps the player's settings in one lazily created singleton, loads and saves them through
 * SharedObject key-value storage, and derives battery recharge and daily-bonus timing from stored
 * timestamps. SettingManager.instance must exist before data is read, because data reads the
 * static field without creating it; Level.Awake creates it via init. flush writes SettingData as
 * JSON plus the bonus and charge timestamps as invariant-culture strings, and restore reads them
 * back with DateTime.Parse. Battery charge runs from 0 to 10 and gains one unit per 15 minutes.
 */
using branoren;

using System;
using System.Collections.Generic;
using System.Globalization;

using UnityEngine;

namespace galveLix
{
	public class SettingManager : SharedObject
	{
		/// <summary>
		/// Maps system languages to locale suffixes; every other language gets "_en-en".
		/// </summary>
		private readonly Dictionary<SystemLanguage, string> _languageDictionary = new Dictionary<SystemLanguage, string>() {
			{ SystemLanguage.Russian, "_ru-ru" },
			{ SystemLanguage.Ukrainian, "_uk" }
		};


		
		private static SettingManager _instance = null;
		
		/// <summary>
		/// Seconds per battery unit: 900.
		/// </summary>
		private const int chargeInterval = 15 * 60;

		public bool isInitialized = false;

		private SettingData _data = new SettingData();

		private DateTime _chargeDateTime = DateTime.Now;
		
		/// <summary>
		/// A single bonus tier: a one-day (86400 s) wait, 50 coins and a spread of ±20.
		/// </summary>
		private readonly FreeGiftData[] _dailyBonus =
		{
			new FreeGiftData(1 * 24 * 60 * 60, 50, 20)
		};

		private int _dailyBonusIndex = 0;

		private DateTime _dailyBonusCollectedDateTime = DateTime.Now;

		private SettingManager()
		{
		}

		public static SettingManager instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new SettingManager();
				}
				return _instance;
			}
		}

		public string getLocale(SystemLanguage language)
		{
			if (_languageDictionary.ContainsKey(language))
			{
				return _languageDictionary[language];
			}
			return "_en-en";
		}

		/// <summary>
		/// Reverse lookup of the saved locale suffix; an unknown suffix gives English.
		/// </summary>
		public SystemLanguage getLanguageLocale()
		{
			if (_languageDictionary.ContainsValue(_data.locale))
			{
				foreach (KeyValuePair<SystemLanguage, string> pair in _languageDictionary)
				{
					if (pair.Value == _data.locale)
					{
						return pair.Key;
					}
				}
			}
			return SystemLanguage.English;
		}

		public static SettingData data
		{
			get { return _instance._data; }
		}

		public void resetData()
		{
			_data = new SettingData();
		}

		public int getAdsReward()
		{
			return 30;
		}

		/// <summary>
		/// Marks the bonus as collected now and returns a random amount. A float in [-20, 20] is
		/// rounded to a multiple of 5 and added to 50, giving 30 to 70.
		/// </summary>
		public int getDailyBonus()
		{
			_dailyBonusCollectedDateTime = DateTime.Now;
			FreeGiftData data = _dailyBonus[_dailyBonusIndex];
            float disp = UnityEngine.Random.Range(-data.dispersion, data.dispersion);
			disp = Mathf.Round(disp / 5) * 5;
			return data.amount + (int)disp;
		}

		/// <summary>
		/// Returns seconds until the next bonus: -1 if the clock is earlier than the collection
		/// time, 0 once a day has passed, otherwise the remainder. For example, one hour after
		/// collecting it returns 86400 − 3600 = 82800.
		/// </summary>
		public int getDailyBonusDelay()
		{
			DateTime currentDateTime = DateTime.Now;
			TimeSpan diffTimeSpan = currentDateTime.Subtract(_dailyBonusCollectedDateTime);
			int diffSeconds = (int)diffTimeSpan.TotalSeconds;
			if (diffSeconds < 0) return -1;

			FreeGiftData data = _dailyBonus[_dailyBonusIndex];
			if (data.delaySec <= diffSeconds) return 0;

			return data.delaySec - diffSeconds;
		}

		/// <summary>
		/// Assumes one unit per interval starting now, so charge 7 gives a time 3 × 900 = 2700 s
		/// ahead.
		/// </summary>
		public DateTime getFullChargeDateTime()
		{
			Console.trace("getFullChargeDateTime()");
			DateTime currentDateTime = DateTime.Now;
			var seconds = (10 - data.charge) * chargeInterval;
			return currentDateTime.AddSeconds(seconds);
		}

		/// <summary>
		/// Grants whole intervals since the last grant. For 2000 s elapsed, floor(2.22) = 2 units
		/// are added, clamped to 10, and the timestamp moves on by those 1800 s, so the 200 s
		/// remainder counts toward the next unit. Returns the seconds left in the interval, which
		/// is negative after a grant (900 − 2000 = −1100), or -1 if the clock went back.
		/// </summary>
		public int chargeInvalidate()
		{
			DateTime currentDateTime = DateTime.Now;
			TimeSpan diffTimeSpan = currentDateTime.Subtract(_chargeDateTime);
			int diffSeconds = (int)diffTimeSpan.TotalSeconds;
			if (diffSeconds < 0)
			{
				return -1;
			}
			if (diffSeconds >= chargeInterval)
			{
				float diff = diffSeconds / (float)chargeInterval;
				diff = Mathf.Floor(diff);
				AnalyticsDecorator.instance.sourceCharges((int)diff, "Gameplay");
				data.charge = Mathf.Clamp(data.charge + (int)diff, 0, 10);
				_chargeDateTime = _chargeDateTime.AddSeconds((int)diff * chargeInterval);
			}
			return chargeInterval - diffSeconds;
		}

		/// <summary>
		/// Does nothing until init has finished. Timestamps are stored with DateTime.ToString and
		/// read back with DateTime.Parse in restore, both in the invariant culture, so a change of
		/// the device's language or region between runs reads them the same.
		/// </summary>
		public void flush()
		{
			if (!isInitialized) return;

			SharedObject.setString("version", Application.version);
			SharedObject.setInt("bundle", CurrentBundleVersion.bundleVersionCode);

			string str = JsonUtility.ToJson(_data);
            SharedObject.setString("data", str);
            SharedObject.setInt("dailyBonus.index", _dailyBonusIndex);
            SharedObject.setString("dailyBonus.collectedDataTime", _dailyBonusCollectedDateTime.ToString(CultureInfo.InvariantCulture));
            SharedObject.setString("chargeDateTime", _chargeDateTime.ToString(CultureInfo.InvariantCulture));
        }
		
		/// <summary>
		/// With no saved "version" key this is a first run: the locale comes from the system
		/// language, the binary save file is deleted and the settings are saved at once. Otherwise
		/// saved data is restored, a changed app version or bundle code clears gameRated, and the
		/// session count restarts at 0.
		/// </summary>
		public void init()
		{
			if (isInitialized) return;

			if (!SharedObject.hasKey("version"))
			{
				_data.locale = getLocale(Application.systemLanguage);

				BinarySaver.Delete(GlobalSettings.File_save);
				isInitialized = true;
				flush();
			}
			else
			{
				restore();
				if (SharedObject.getString("version", string.Empty) != Application.version || SharedObject.getInt("bundle", 0) != CurrentBundleVersion.bundleVersionCode)
				{
					Console.warning("New version is here");
					data.gameRated = false;
				}
				data.gameSessionCount = 0;
			}
            isInitialized = true;
        }

		/// <summary>
		/// Missing timestamp keys default to now, so a missing charge time starts a fresh 15-minute
		/// wait.
		/// </summary>
		private void restore()
		{
			if (SharedObject.hasKey("data"))
			{
				string json = SharedObject.getString("data", string.Empty);
				Console.trace("data Json: " + json);
				_data = JsonUtility.FromJson<SettingData>(json);
				Console.trace("_data: " + _data.ToString());
			}
			_dailyBonusIndex = SharedObject.getInt("dailyBonus.index", 0);
			DateTime currentDateTime = DateTime.Now;
			string dateTimeString = SharedObject.getString("dailyBonus.collectedDataTime", currentDateTime.ToString(CultureInfo.InvariantCulture));
			_dailyBonusCollectedDateTime = DateTime.Parse(dateTimeString, CultureInfo.InvariantCulture);
			string chargeDateTimeString = SharedObject.getString("chargeDateTime", currentDateTime.ToString(CultureInfo.InvariantCulture));
			_chargeDateTime = DateTime.Parse(chargeDateTimeString, CultureInfo.InvariantCulture);
		}
	}

	/// <summary>
	/// One bonus tier: the wait in seconds, the base amount, and the spread added to or subtracted
	/// from it.
	/// </summary>
	class FreeGiftData
	{
		public int delaySec;
		public int amount;
		public int dispersion;

		public FreeGiftData()
		{

		}

		public FreeGiftData(int delaySec, int amount, int dispersion)
		{
			this.delaySec = delaySec;
			this.amount = amount;
			this.dispersion = dispersion;
		}
	}
}
