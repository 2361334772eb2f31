/*
 * Pops a bubble that shows a formatted bonus amount. open sets the text and collapses the x scale
 * to zero; after the given delay, Update springs the x scale toward 0.025.
 */
using UnityEngine;
using UnityEngine.UI;
using branoren;

namespace galveLix
{
	public class DailyBonusBabbleMenu : MonoBehaviour
	{
		private float _px;
		private float _delay;
		private float _elasticity=0.8f;
		private float _strength=0.1f;
		private float _desireScale=0.025f;

		public void open(float delay, int amount)
		{
			_delay=delay;

			Transform content=transform.Find("Content");
			content.Find("Text").GetComponent<Text>().text=NumberFormatter.format(amount);

			transform.localScale=new Vector3(0.0f, _desireScale, _desireScale);
			gameObject.SetActive(true);
		}

		#region MONO
		public void Update()
		{
			if(_delay>0.0f)
			{
				_delay-=Time.deltaTime;
				return;
			}

			Vector3 scale=transform.localScale;
			float vx=_desireScale-scale.x;
			// This is a damped spring: velocity keeps 80% of itself and gains 10% of the remaining
			// gap. From x=0, the first step adds 0.0025, and the overshoot dies out over later
			// frames.
			_px=_px*_elasticity+vx*_strength;
			scale.x+=_px;
			transform.localScale=scale;
		}
		#endregion
	}
}
