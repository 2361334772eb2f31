/*
 * Environment variant that, after choosing the audio snapshot, turns the main camera's
 * NoiseAndScratches image effect on or off from the effects setting.
 */
using System;
using UnityEngine;
using UnityEngine.Audio;
using UnityStandardAssets.ImageEffects;

namespace galveLix
{
	public class SilentPictureEnvironment : Environment
	{
		//--------------------------------------
		// public methods
		//--------------------------------------

		public override void applySettings()
		{
			base.applySettings();
			Camera mainCamera = Camera.main;
			NoiseAndScratches component = mainCamera.GetComponent<NoiseAndScratches>();
			component.enabled = SettingManager.data.fxEnabled;
		}
	}
}
