/*
 * Colour helpers: HSV to RGB, with the hue in degrees (0 red, 120 green, 240 blue).
 */
using UnityEngine;

namespace branoren
{
	/// <summary>
	/// Converts an HSV colour to an opaque RGB Color by splitting the hue circle into six sectors.
	/// </summary>
	public static class ColorUtils
	{
		public static Color HSVtoRGB(float hue, float saturation, float value)
		{
			// Wraps any hue, negative included, into sectors 0..6: -30 gives 330, then 5.5, which
			// takes the last branch.
			float h = ((hue % 360f) + 360f) % 360f / 60f;
			float c = value * saturation;
			float x = c * (1f - System.Math.Abs(h % 2f - 1f));
			float m = value - c;

			float r, g, b;
			if (h < 1f) { r = c; g = x; b = 0f; }
			else if (h < 2f) { r = x; g = c; b = 0f; }
			else if (h < 3f) { r = 0f; g = c; b = x; }
			else if (h < 4f) { r = 0f; g = x; b = c; }
			else if (h < 5f) { r = x; g = 0f; b = c; }
			else { r = c; g = 0f; b = x; }

			// Adding m lifts every channel so the largest equals value.
			return new Color(r + m, g + m, b + m, 1f);
		}
	}
}
