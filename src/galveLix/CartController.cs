/*
 * Animates a one-seat cart each frame after the destructible-vehicle update: the avatar circles
 * its rest position and tilts, while the cart body rocks about its left axis.
 */
using UnityEngine;

namespace galveLix
{
	public class CartController : DestructibleVehicle
	{
		private Transform avatarTransform;
		private Vector3 avatarPosition;

		public override void Start()
		{
			base.Start();

			// Needs at least one avatar particle; the rest local position is kept so the per-frame
			// offset never accumulates.
			avatarTransform = _avatarDataParticles[0].transform;
			avatarPosition = avatarTransform.localPosition;
		}

		public override void Update()
		{
			base.Update();

			Vector3 d = Vector3.zero;
			d.y = 0.25f*Mathf.Cos(Time.timeSinceLevelLoad*5.0f);
			d.z = 0.25f*Mathf.Sin(Time.timeSinceLevelLoad*5.0f);
			// Body rock uses the sine and avatar tilt uses the cosine of the same 5 rad/s phase,
			// both within ±10 degrees; at time 0 the body is level while the avatar is tilted 10
			// degrees.
			float lr = Mathf.Sin(Time.timeSinceLevelLoad*5.0f)*10.0f;
			float deltaLr = Mathf.Cos(Time.timeSinceLevelLoad*5.0f)*10.0f;

			transform.localRotation = Quaternion.AngleAxis(lr, Vector3.left);
			avatarTransform.localPosition = avatarPosition + d;
			avatarTransform.localRotation = Quaternion.AngleAxis(deltaLr, Vector3.left);
		}
	} // CartController
} // namespace galveLix
