/*
 * Plays the start-light sequence. activate shows the white and colour lines, zeroes every light,
 * and sets a one-unit delay. During the delay, Update shrinks the button line's children along
 * with it. After that, Update grows each colour light in child order with an ease-out curve, plays
 * a numbered sound as each one starts, and calls onCompleteEvent after the last. pause stops the
 * sequence and shows the button line at full size.
 */
using System;
using UnityEngine;

namespace galveLix
{
	public class TrafficLights : MonoBehaviour
	{
		/// <summary>
		/// Called once when the last light has fully grown; it may be left null.
		/// </summary>
		public Action onCompleteEvent;

		private Transform _whiteLineTransform;
		private Transform _buttonLineTransform;
		private Transform _colorLineTransform;

		private Transform[] _lightTransforms;
		private Transform[] _buttonTransforms;

		/// <summary>
		/// -1 means no light is animating and Update does nothing after the delay.
		/// </summary>
		private int _currentLightIndex = -1;
		private float _alphaLerp;
		private float _delay;

		public void activate()
		{
			gameObject.SetActive(true);
			_whiteLineTransform.gameObject.SetActive(true);
			_colorLineTransform.gameObject.SetActive(true);
            
			reset();
			_currentLightIndex = 0;
			_alphaLerp = 0.0f;
			_delay = 1.0f;
		}

		public void deactivate()
		{
			gameObject.SetActive(false);
		}

        public void pause()
        {
            gameObject.SetActive(true);
			_whiteLineTransform.gameObject.SetActive(false);
			_buttonLineTransform.gameObject.SetActive(true);
			_colorLineTransform.gameObject.SetActive(false);

            reset();
			// With index -1 and no delay, Update leaves the paused layout untouched.
			_currentLightIndex = -1;
			_delay = 0.0f;
        }

        private void reset()
        {
			for (int i = 0; i < _lightTransforms.Length; i++)
			{
				var lightTransform = _lightTransforms[i];
				lightTransform.localScale = Vector3.zero;
			}

			for (int i = 0; i < _buttonTransforms.Length; i++)
			{
				var buttonTransform = _buttonTransforms[i];
				buttonTransform.localScale = Vector3.one;
			}
        }

		public void Awake()
		{
			_whiteLineTransform = transform.Find("WhiteLine");
			_buttonLineTransform = transform.Find("ButtonLine");
			_colorLineTransform = transform.Find("ColorLine");

			_whiteLineTransform.gameObject.SetActive(true);
			_buttonLineTransform.gameObject.SetActive(false);
			_colorLineTransform.gameObject.SetActive(true);

			// The lights are the colour line's children in hierarchy order, which is also the
			// order they turn on.
			_lightTransforms = new Transform[_colorLineTransform.childCount];

			for (int i = 0; i < _colorLineTransform.childCount; i++)
			{
				_lightTransforms[i] = _colorLineTransform.GetChild(i);
			}

			_buttonTransforms = new Transform[_buttonLineTransform.childCount];

			for (int i = 0; i < _buttonLineTransform.childCount; i++)
			{
				_buttonTransforms[i] = _buttonLineTransform.GetChild(i);
			}
		}

		public void Update()
		{
			// Frame time is sped up 1.5 times but capped at 0.035, so a long frame never jumps
			// ahead; at 60 fps dt is about 0.025.
			var dt = Mathf.Clamp(1.5f*Time.unscaledDeltaTime, 0.0f, 0.035f);

			if (_delay > 0.0f)
			{
				// The delay drains at 2 * dt, so 1.0 lasts about 20 frames, roughly 0.33 s, at 60
				// fps.
				_delay = Mathf.Clamp01(_delay - 2.0f*dt);

				if (_delay == 0.0f)
				{
					// The button line is hidden once its children have shrunk to zero.
					_buttonLineTransform.gameObject.SetActive(false);
				}

				for (int i = 0; i < _buttonTransforms.Length; i++)
				{
					var buttonTransform = _buttonTransforms[i];
					buttonTransform.localScale = UnityEngine.Vector3.one*_delay;
				}

				return;
			}

			if (_currentLightIndex != -1)
			{
				if (_alphaLerp == 0.0f)
				{
					// Sounds are named from 1 up, so the first light plays TrafficLight_1.
					SoundPlayer.instance.play("TrafficLight_" + (_currentLightIndex + 1), 0.15f);
				}

				_alphaLerp = Mathf.Clamp01(_alphaLerp + dt);
				var lightTransform = _lightTransforms[_currentLightIndex];
				var lightScale = lightTransform.localScale;
				// The ease-out cubic (a - 1)^3 + 1 gives 0.875 halfway through; each light takes
				// about 40 frames at 60 fps.
				lightScale.x = lightScale.y = lightScale.z = Mathf.Pow(_alphaLerp - 1.0f, 3.0f) + 1.0f;
				lightTransform.localScale = lightScale;

				// Exact equality works because Clamp01 yields exactly 1, which makes the cubic
				// exactly 1.
				if (lightScale.x == 1.0f)
				{
					_currentLightIndex++;
					_alphaLerp = 0.0f;

					if (_currentLightIndex >= _lightTransforms.Length)
					{
						_currentLightIndex = -1;

						if (onCompleteEvent != null)
							onCompleteEvent();
					}
				}
			}
		}
	}
}
