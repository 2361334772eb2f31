/*
 * Localized texts. Each locale ("_en-en", "_ru-ru", "_uk") has a table of key -> text shipped
 * as Resources/locale<suffix>.json (a flat JSON object), loaded when the locale is set. getString
 * returns the current locale's text for a key, many of them string.Format templates; a key the
 * table lacks gives the key itself. With the second argument true, a key missing from the
 * current locale falls back to the English table.
 */
using System.Collections.Generic;

using Newtonsoft.Json;
using UnityEngine;

namespace branoren
{
	public static class LocaleManager
	{
		private const string DEFAULT_LOCALE = "_en-en";

		private static string _locale;
		private static Dictionary<string, string> _table;
		private static Dictionary<string, string> _defaultTable;

		public static string locale
		{
			get { return _locale ?? DEFAULT_LOCALE; }
			set
			{
				_locale = value;
				_table = load(value);
			}
		}

		public static string getString(string key)
		{
			return getString(key, false);
		}

		public static string getString(string key, bool fallbackToDefault)
		{
			if (key == null) return string.Empty;
			if (_table == null) _table = load(locale);

			string text;
			if (_table.TryGetValue(key, out text)) return text;

			if (fallbackToDefault)
			{
				if (_defaultTable == null) _defaultTable = load(DEFAULT_LOCALE);
				if (_defaultTable.TryGetValue(key, out text)) return text;
			}
			MyConsole.warning("LocaleManager: no text for \"" + key + "\" in " + locale);
			return key;
		}

		private static Dictionary<string, string> load(string localeName)
		{
			TextAsset asset = Resources.Load<TextAsset>("locale" + localeName);
			Dictionary<string, string> table = asset == null ? null : JsonConvert.DeserializeObject<Dictionary<string, string>>(asset.text);
			if (table == null)
			{
				MyConsole.error("LocaleManager: no table Resources/locale" + localeName);
				return new Dictionary<string, string>();
			}
			return table;
		}
	}
}
