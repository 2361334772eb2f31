/*
 * Easing curves for interpolation parameters in 0..1.
 */
namespace branoren
{
	public static class LerpEase
	{
		/// <summary>
		/// Slow at both ends, fast in the middle (smoothstep); t is clamped to 0..1.
		/// </summary>
		public static float easeInOut(float t)
		{
			if (t < 0f) t = 0f;
			if (t > 1f) t = 1f;
			return t * t * (3f - 2f * t);
		}
	}
}
