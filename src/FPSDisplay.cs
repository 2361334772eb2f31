/*
 * Measures the frame rate, smoothed over recent frames, and while DEBUG is on puts it on the
 * Stats overlay.
 */
using UnityEngine;

public class FPSDisplay : MonoBehaviour
{
	public static bool DEBUG = false;

	private float _deltaTime = 0.0f;

	void Update()
	{
		_deltaTime += (Time.unscaledDeltaTime - _deltaTime) * 0.1f;
		if (DEBUG && _deltaTime > 0.0f)
		{
			Stats.setValue("FPS", Mathf.RoundToInt(1.0f / _deltaTime), Color.green);
		}
	}
}
