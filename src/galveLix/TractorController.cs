/*
 * Makes a destructible tractor shake: each frame its scale and the first avatar piece's position
 * and rotation are set by lerping from fixed rest values toward random nearby targets.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;
using Object = UnityEngine.Object;
using Vector3 = UnityEngine.Vector3;

namespace galveLix
{
	public class TractorController : DestructibleVehicle
	{
		private Transform avatarTransform;
		private Vector3 _avatarLocalPosition;
		
		private readonly Vector3 _scaleForm = new Vector3(0.92f, 0.92f, 0.92f);
		
		public override void Start()
		{
			base.Start();
			
			// Needs at least one Avatar child; the first one is the piece that shakes.
			avatarTransform = this._avatarDataParticles[0].transform;
			_avatarLocalPosition = avatarTransform.localPosition;
		}

		public override void Update()
		{
			base.Update();
			
			var avatarCommonDirection = Quaternion.LookRotation(Random.insideUnitSphere * 0.075f);

			// Because each frame lerps from a fixed Vector3.one, the jitter never builds up; at 60
			// fps, t is 0.15, so the scale stays within a few percent of 1.
			transform.localScale = Vector3.Lerp(Vector3.one, _scaleForm + Random.insideUnitSphere * 0.16f, 9f * Time.deltaTime);

			avatarTransform.localPosition = Vector3.Lerp(_avatarLocalPosition, _avatarLocalPosition + Random.insideUnitSphere * 0.15f, 9f * Time.deltaTime);
			avatarTransform.localRotation = Quaternion.Lerp(Quaternion.identity, avatarCommonDirection, 0.5f * Time.deltaTime);
		}
	}
}
