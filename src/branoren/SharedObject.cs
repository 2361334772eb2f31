/*
 * A small persistent key-value store, like PlayerPrefs. Values live in one JSON object of
 * strings in <Application.persistentDataPath>/SharedObject.json; every set writes the file, so
 * what was stored is there after a restart. Subclasses (SettingManager) build on it.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;

using Newtonsoft.Json;
using UnityEngine;

namespace branoren
{
	public class SharedObject
	{
		private const string FILE_NAME = "SharedObject.json";

		public static bool hasKey(string key)
		{
			return read().ContainsKey(key);
		}

		public static string getString(string key, string defaultValue)
		{
			string value;
			return read().TryGetValue(key, out value) ? value : defaultValue;
		}

		public static int getInt(string key, int defaultValue)
		{
			int value;
			return int.TryParse(getString(key, null), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
		}

		public static void setString(string key, string value)
		{
			Dictionary<string, string> values = read();
			values[key] = value;
			write(values);
		}

		public static void setInt(string key, int value)
		{
			setString(key, value.ToString(CultureInfo.InvariantCulture));
		}

		private static string filePath
		{
			get { return Path.Combine(Application.persistentDataPath, FILE_NAME); }
		}

		private static Dictionary<string, string> read()
		{
			string path = filePath;
			if (!File.Exists(path)) return new Dictionary<string, string>();
			return JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(path));
		}

		private static void write(Dictionary<string, string> values)
		{
			string path = filePath;
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			File.WriteAllText(path, JsonConvert.SerializeObject(values, Formatting.Indented));
		}
	}
}
