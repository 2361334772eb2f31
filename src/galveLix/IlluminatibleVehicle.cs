/*
 * Gives a vehicle a short highlight on spawn: every mesh material starts with white emission that
 * fades to black over about 1.33 seconds, while a damped spring makes the object swell and wobble
 * in scale around 1. Once the fade ends, the component removes itself and leaves the scale
 * wherever it is at that moment.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;
using Console = branoren.MyConsole;
using Object = UnityEngine.Object;
using Vector3 = UnityEngine.Vector3;

namespace galveLix
{
	public class IlluminatibleVehicle : MonoBehaviour
	{
		private Material[] _materials;
		private Color _emissionColor;
		private float _emissionLerp;
		private float _animationTime;
		
		float elasticity = 0.8f;
		float strength = 0.095f;
		float desireScale = 1.0f;
		float py = 0.2f;
		
		public void Awake()
		{
			var meshRenderers = transform.GetComponentsInChildren<MeshRenderer>();
			_materials = new Material[meshRenderers.Length];
			Console.trace("IlluminatibleVehicle::Awake(): " + meshRenderers.Length);
			for (int i = 0; i < meshRenderers.Length; i++) {
				var meshRenderer = meshRenderers[i];
				// Reading .material gives each renderer its own material instance, so the fade
				// does not change shared materials.
				_materials[i] = meshRenderer.material;
			}
		}

		public void Start()
		{
			Console.trace("IlluminatibleVehicle::Start(): " + _materials.Length);

			for (int i = 0; i < _materials.Length; i++) {
				var material = _materials[i];
				material.SetColor("_EmissionColor", Color.white);
			}
			_animationTime = 0f;
			_emissionLerp = 0f;
		}
		
		public void Update()
		{
			_emissionLerp = Mathf.Clamp01(_emissionLerp + 0.75f * Time.deltaTime);
			_emissionColor = Color.Lerp(Color.white, Color.black, _emissionLerp);

			for (int i = 0; i < _materials.Length; i++) {
				var material = _materials[i];
				material.SetColor("_EmissionColor", _emissionColor);
			}
			
			Vector3 scale = transform.localScale;
			
			var distance = desireScale - scale.y;
			
			// Damped spring on the y scale; from scale 1, py goes from 0.2 to 0.16 (scale 1.16),
			// then to 0.1128 (scale 1.2728), and swings back as the distance turns negative.
			py = py * elasticity + distance * strength;

			scale.x += py;
			scale.y += py;
			scale.z += py;
			
			transform.localScale = scale; 
			
			// Becomes true once _emissionLerp has clamped to 1, about 1.33 seconds in;
			// Destroy(this) removes only this component.
			if (_emissionColor == Color.black) {
				Destroy(this);
			}
		}
	}
}
