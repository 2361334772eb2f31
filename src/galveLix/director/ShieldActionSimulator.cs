/*
 * Animates a shield effect. Awake finds the Body child's HaloMaterial and the ActivateSound audio
 * source. Start calls activate, which sets the halo to the illumination colour at zero alpha and
 * plays the sound. Each Update then eases the halo toward a flickering random alpha and the body
 * toward a random rotation and a randomly distorted scale.
 */
using UnityEngine;

namespace galveLix.director {
	public class ShieldActionSimulator : MonoBehaviour {
		public Color illumination = Color.white;
		
		private Transform _bodyTransform;
		private HaloMaterial _haloMaterial;
		private AudioSource _activateAudioSource;
		private Color _haloColor;
		private float _lifeTime;
		
		//==============================================================================
		// PUBLIC METHODS
		//==============================================================================
		public void activate() {
			_haloColor = illumination;
			// Starting at alpha 0 lets Update fade the halo in instead of showing it at full
			// strength at once.
			_haloColor.a = 0;
			_haloMaterial.color = _haloColor;
			_activateAudioSource.Play();
			_lifeTime = 0;
		}
		
		//==============================================================================
		// INHERITED METHODS
		//==============================================================================
		
		public void Awake() {
			_bodyTransform = transform.Find("Body");
			_haloMaterial = _bodyTransform.GetComponent<HaloMaterial>();
			_activateAudioSource = transform.Find("ActivateSound").GetComponent<AudioSource>();
		}
		
		public void Start() {
			activate();
		}
		
		public void Update() {
			// The target alpha is redrawn each frame in 0.075–0.45. Lerping at 4 × deltaTime moves
			// about 6.7% of the way per frame at 60 fps, which smooths the flicker.
			_haloColor.a = 0.075f + Random.value*0.375f;
			_haloMaterial.color = Color.Lerp(_haloMaterial.color, _haloColor, 4*Time.deltaTime);
			
			_bodyTransform.localRotation = Quaternion.Lerp(_bodyTransform.localRotation, Random.rotationUniform, 4*Time.deltaTime);
			// The scale target is one plus a random point on a sphere of radius 0.4, so each axis
			// aims somewhere in 0.6–1.4.
			_bodyTransform.localScale = Vector3.Lerp(_bodyTransform.localScale, Vector3.one + Random.onUnitSphere*0.4f, 4*Time.deltaTime);
		}
	}
}
