/*
 * Animates a two-seat carriage each frame on top of the destructible-vehicle behaviour. The two
 * avatars circle their rest positions half a cycle apart while tilting, and the carriage body
 * rocks about its left axis.
 */
using UnityEngine;
using UnityEngine.UI;

namespace galveLix
{
	public class CarriageController : DestructibleVehicle
	{
		private Transform avatar_1_Transform;
		private Transform avatar_2_Transform;
		private Vector3 avatar_1_Position;
		private Vector3 avatar_2_Position;

		/// <summary>
		/// Base start-up runs first. The first two avatar particles are then taken as seats, and
		/// their rest local positions are stored so each frame's offset is added to a fixed base
		/// instead of piling up.
		/// </summary>
		public override void Start()
		{
			base.Start();

			avatar_1_Transform = _avatarDataParticles[0].transform;
			avatar_2_Transform = _avatarDataParticles[1].transform;
			avatar_1_Position = avatar_1_Transform.localPosition;
			avatar_2_Position = avatar_2_Transform.localPosition;
		}

		public override void Update()
		{
			base.Update();

			Vector3 delta_1 = Vector3.zero;
			delta_1.y = 0.25f*Mathf.Cos(Time.timeSinceLevelLoad*5.0f);
			delta_1.z = 0.25f*Mathf.Sin(Time.timeSinceLevelLoad*5.0f);
			Vector3 delta_2 = Vector3.zero;
			// Adding PI puts the second avatar at the opposite point of the same 0.25-radius
			// circle: at time 0, delta_1 is (0, 0.25, 0) and delta_2 is (0, -0.25, 0).
			delta_2.y = 0.25f*Mathf.Cos(Time.timeSinceLevelLoad*5.0f + Mathf.PI);
			delta_2.z = 0.25f*Mathf.Sin(Time.timeSinceLevelLoad*5.0f + Mathf.PI);

			float delateTilt_1 = Mathf.Cos(Time.timeSinceLevelLoad*5.0f)*10.0f;
			float delateTilt_2 = Mathf.Cos(Time.timeSinceLevelLoad*5.0f + Mathf.PI)*10.0f;
			// All tilts swing between -10 and 10 degrees at 5 radians per second; the body's sine
			// tilt runs a quarter cycle behind the avatars' cosine tilts.
			float tilt = Mathf.Sin(Time.timeSinceLevelLoad*5.0f)*10.0f;

			avatar_1_Transform.localPosition = avatar_1_Position + delta_1;
			avatar_2_Transform.localPosition = avatar_2_Position + delta_2;
			avatar_1_Transform.localRotation = Quaternion.AngleAxis(delateTilt_1, Vector3.left);
			avatar_2_Transform.localRotation = Quaternion.AngleAxis(delateTilt_2, Vector3.left);
			transform.localRotation = Quaternion.AngleAxis(tilt, Vector3.left);
		}
	} // CarriageController
} // namespace galveLix
