/*
 * The full-screen cover used for scene transitions. fadeIn covers the screen, fadeOut uncovers
 * it; each waits its delay, then changes the cover's alpha over its duration on unscaled time
 * (so it also runs while the game is paused) and dispatches "complete" at the end. With
 * withSound true the audio follows the cover: AudioListener.volume = 1 - alpha. Each scene starts
 * covered. The overlay is the one placed in the scene, or one made on first use.
 */
using UnityEngine;
using UnityEngine.UI;

namespace branoren
{
	public class ScreenOverlay : MonoBehaviourDispatcher
	{
		private static ScreenOverlay _instance;

		private float _alpha = 1f;
		private float _fromAlpha;
		private float _toAlpha;
		private float _delay;
		private float _duration;
		private float _elapsed;
		private bool _withSound;
		private bool _fading;

		public static ScreenOverlay instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new GameObject("ScreenOverlay").AddComponent<ScreenOverlay>();
				}
				return _instance;
			}
		}

		public void Awake()
		{
			if (_instance == null) _instance = this;
			apply();
		}

		public void fadeIn(float duration, float delay = 0f, bool withSound = false)
		{
			fade(1f, duration, delay, withSound);
		}

		public void fadeOut(float duration, float delay = 0f, bool withSound = false)
		{
			fade(0f, duration, delay, withSound);
		}

		private void fade(float toAlpha, float duration, float delay, bool withSound)
		{
			_fromAlpha = _alpha;
			_toAlpha = toAlpha;
			_duration = duration;
			_delay = delay;
			_elapsed = 0f;
			_withSound = withSound;
			_fading = true;
		}

		public void Update()
		{
			if (!_fading) return;

			float dt = Time.unscaledDeltaTime;
			if (_delay > 0f)
			{
				_delay -= dt;
				if (_delay > 0f) return;
				dt = -_delay;
				_delay = 0f;
			}

			_elapsed += dt;
			float t = _duration > 0f ? Mathf.Clamp01(_elapsed / _duration) : 1f;
			_alpha = Mathf.Lerp(_fromAlpha, _toAlpha, t);
			apply();

			if (t >= 1f)
			{
				_fading = false;
				dispatchEvent("complete");
			}
		}

		private void apply()
		{
			Graphic cover = GetComponent<Graphic>();
			if (cover != null)
			{
				Color color = cover.color;
				color.a = _alpha;
				cover.color = color;
			}
			if (_withSound) AudioListener.volume = 1f - _alpha;
		}
	}
}
