/*
 * Makes the destructible vehicle hover by resetting its local position each frame to a height of
 * 0.5 ± 0.25 on a sine wave with a period of about 1.26 seconds.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;
using Object = UnityEngine.Object;
using Vector3 = UnityEngine.Vector3;

namespace galveLix
{
	public class FlyingSaucerController : DestructibleVehicle
	{
		public Color[] colors;
		
		private Light _light;
		private float _angle;
		private int _colorIndex;

		public override void Update()
		{
			base.Update();
			
			var sin = Mathf.Sin(Time.timeSinceLevelLoad * 5f) * 0.25f;
			
			// Overwrites x and z with zero every frame, pinning the vehicle to its parent's origin
			// horizontally.
			transform.localPosition = new Vector3(0f, 0.5f + sin, 0f);
		}
	}
}
