/*
 * Sets up motorcycle parts each time the object is enabled: finds the body, wheels, avatar and
 * fork, collects their materials, and builds the wheel list with two or three wheels depending on
 * whether a right back wheel exists. After the base wheel update it spins all wheels by the base
 * rotation angle and leans the body.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;
using Object = UnityEngine.Object;
using Vector3 = UnityEngine.Vector3;

namespace galveLix
{
	public class MotorcycleController : VehicleBase
	{
		protected Transform forkTransform;
		
		protected Renderer forkRenderer;
		
		private Transform wheelFront;
		private Transform wheelBackLeft;
		private Transform wheelBackRight;
		
		private Quaternion _bodyRotation;
		
		private Vector3 _wheelBackLeftLocalPosition;
		private Vector3 _wheelBackRightLocalPosition;
		private Vector3 _wheelFrontLocalPosition;

		public override void OnEnable()
		{
			base.OnEnable();

			bodyTransform = transform.Find("Body");
			wheelFront = bodyTransform.Find("WheelFront");
			wheelBackLeft = bodyTransform.Find("WheelBackLeft");
			wheelBackRight = bodyTransform.Find("WheelBackRight");
			avatarTransform = bodyTransform.Find("Avatar");
			forkTransform = bodyTransform.Find("Fork");

			avatarRenderer = avatarTransform.GetComponent<Renderer>();
			bodyRenderer = bodyTransform.GetComponent<Renderer>();
			forkRenderer = forkTransform.GetComponent<Renderer>();
			
			materials = new Material[] {
				avatarRenderer.material,
				bodyRenderer.material,
				forkRenderer.material
			};
			
			// Find returns null when WheelBackRight is missing, and a null Transform tests false,
			// so single-track bikes get two wheels.
			if (wheelBackRight) {
				wheels = new Transform[] { wheelBackLeft, wheelBackRight, wheelFront };
			} else {
				wheels = new Transform[] { wheelBackLeft, wheelFront };
			}
			
			// Stores the body's rest rotation so the lean can be applied on top of it instead of
			// building up frame after frame.
			_bodyRotation = bodyTransform.localRotation;
		}

		public override void updateWheels(Vector3 direction, Vector3 acceleration)
		{
			base.updateWheels(direction, acceleration);
			
			var wheelRotation = Quaternion.AngleAxis(_wheelRotation, Vector3.left);
			
			// Example: _wheelDirection.x of 0.5 leans the body 7.5 degrees around the back axis.
			bodyTransform.localRotation = Quaternion.AngleAxis(15f * _wheelDirection.x, Vector3.back) * _bodyRotation;
			
			wheelFront.localRotation = wheelRotation;
			wheelBackLeft.localRotation = wheelRotation;
			
			if (wheelBackRight) {
				wheelBackRight.localRotation = wheelRotation;
			}
		}
	}
}
