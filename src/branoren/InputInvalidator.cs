/*
 * Debounces button clicks on its GameObject: the owner calls invalidateInputAction each frame
 * and asks invalidateEvent before acting, which accepts at most one event per 0.65 s.
 */
using UnityEngine;

namespace branoren
{
	public class InputInvalidator : MonoBehaviour
	{
		private const float INTERVAL = 0.65f;

		private float _elapsed = float.MaxValue;

		public void invalidateInputAction()
		{
			_elapsed += Time.deltaTime;
		}

		public bool invalidateEvent()
		{
			if (_elapsed > INTERVAL)
			{
				_elapsed = 0f;
				return true;
			}
			return false;
		}
	}
}
