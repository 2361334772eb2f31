/*
 * Sidecar variant of the motorcycle that adds a second avatar's material and uses its own body
 * lean.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;
using Object = UnityEngine.Object;
using Vector3 = UnityEngine.Vector3;

namespace galveLix
{
	public class SidecarController : MotorcycleController
	{
		private Transform avatar_2_Transform;
		
		private Renderer avatar_2_Renderer;

		public override void OnEnable()
		{
			base.OnEnable();
			
			avatar_2_Transform = bodyTransform.Find("Avatar_2");
			avatar_2_Renderer = avatar_2_Transform.GetComponent<Renderer>();
			
			// Replaces the array built by the base class so the second avatar's material is
			// included.
			materials = new Material[] {
				avatarRenderer.material,
				avatar_2_Renderer.material,
				bodyRenderer.material,
				forkRenderer.material
			};
		}
		
		public override void updateWheels(Vector3 direction, Vector3 acceleration)
		{
			base.updateWheels(direction, acceleration);
			
			// Only positive directions lean the body: x = -0.8 gives 0 degrees, x = 0.5 gives 7.5.
			// This replaces the rotation the base call set.
			var directionX = Mathf.Clamp(_wheelDirection.x, 0f, 1f);
			
			bodyTransform.localRotation = Quaternion.AngleAxis(15f * directionX, Vector3.back);
		}
	}
}
