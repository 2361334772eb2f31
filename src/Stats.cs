/*
 * Debug overlay of named live values (AI catch-up factors, frame rate): while DEBUG is on, each
 * value set is printed to the console with its key.
 */
using UnityEngine;

public static class Stats
{
	public static bool DEBUG = false;

	public static void setValue(string key, object value, Color color = default(Color))
	{
		if (DEBUG)
		{
			Console.trace(key + ": " + value);
		}
	}
}
