/*
 * Base behaviour for a vehicle model that switches between showroom and road set-ups and animates
 * its wheels. The wheels setter records each wheel's rest position, and every Update jitters each
 * wheel vertically around it by an amount derived from speed. OnEnable finds and hides the
 * StateMarket and StateRoad children; marketState or roadState then shows one of them and sets
 * colliders and shadows. The saturation setter pushes its value into every assigned material.
 */
using UnityEngine;
using UnityEngine.Rendering;

namespace galveLix {
	public class VehicleBase : MonoBehaviour {
		public enum Environment {
			Day,
			Night,
			Cosmos,
			SilentPictures,
			Autumn,
			Winter
		}
		
		public enum Type {
			Normal,
			Long
		}
		
		//==============================================================================
		// INSPECTOR PROPERTIES
		//==============================================================================
		[Tooltip("Environment preset: day, night, etc.")]
		public Environment environment;
		[Tooltip("Type of shell: passenger cars have a normal type, a cargo vehicles are longer in common.")]
		public Type type;
		[Tooltip("Ground clearence.")]
		public float clearence;
		[Tooltip("Controllability of vehicle.")]
		public float controllability = 1;
		
		//==============================================================================
		// PROTECTED PROPERTIES
		//==============================================================================
		protected Transform avatarTransform;
		protected Transform bodyTransform;
		protected Renderer avatarRenderer;
		protected Renderer bodyRenderer;
		protected Transform stateMarket;
		protected Transform stateRoad;
		/// <summary>
		/// Grows by 50 × speed per second in updateWheels and is not reset or wrapped here.
		/// </summary>
		protected float _wheelRotation;
		protected Vector3 _wheelDirection = Vector3.zero;
	
		//==============================================================================
		// PRIVATE PROPERTIES
		//==============================================================================
		private Vector3[] _wheelsPositions;
		/// <summary>
		/// _wheels and _wheelsPositions are parallel arrays filled together by the wheels setter.
		/// Update reads both, so wheels must be assigned before the first Update.
		/// </summary>
		private Transform[] _wheels;
		
		/// <summary>
		/// _noise is the half-range of the random vertical wheel offset and is set only through
		/// speed.
		/// </summary>
		private float _noise;
		private float _speed;
		private float _noiseThreshold;
		private float _saturation = 1;
		
		private Material[] _materials;
		//==============================================================================
		// SETTERS & GETTERS
		//==============================================================================		
		public Vector3 wheelDirection {
			get {
				return _wheelDirection;
			}
			set {
				_wheelDirection = value;
			}
		}
		
		public Transform[] wheels {
			get {
				return _wheels;	
			}
			set {
				_wheels = value;
				
				// Rest positions are copied once here, so the jitter always pulls back toward
				// these, not toward wherever the wheel last moved.
				_wheelsPositions = new Vector3[_wheels.Length];				
				for(int i=0; i < _wheels.Length; i++) {
					Transform wheel = _wheels[i];
					_wheelsPositions[i] = wheel.localPosition;
				}
			}
		}
		
		public float speed {
			set {
				// Jitter scales with speed: speed 100 lets wheels drift up to ±0.5 units
				// vertically.
				_noise = value * 0.005f;
				_speed = value;
			}
			
			get {
				return _speed;
			}
		}
		
		public float noiseThreshold {
			set {
				_noiseThreshold = value;
			}
			
			get {
				return _noiseThreshold;
			}
		}
		
		public Material[] materials {
			set {
				_materials = value;
			}
		}
		
		public float saturation {
			set {
				_saturation = value;
				// materials must be assigned before saturation is set. Each material gets the
				// value in its _Saturation shader property.
				foreach(Material material in _materials) {
					material.SetFloat("_Saturation", _saturation);
				}
			}
			
			get {
				return _saturation;
			}
		}
		
		public bool shadowEnabled {
			set {
				// GetComponentsInChildren without includeInactive skips inactive children, so
				// renderers hidden at this moment keep their old shadow settings.
				Renderer[] renderers = this.transform.GetComponentsInChildren<Renderer>();
				if(value) {
					foreach(Renderer renderer in renderers) {
						renderer.shadowCastingMode = ShadowCastingMode.On;
						renderer.receiveShadows = true;
					}
				} else {
					foreach(Renderer renderer in renderers) {
						renderer.shadowCastingMode = ShadowCastingMode.Off;
						renderer.receiveShadows = false;
					}
				}
			}
		}
		
		//==============================================================================
		// METHODS
		//==============================================================================
		public virtual void poolState() {
			// Does nothing in the base class; subclasses may override it.
			return;
		}
		
		public virtual void marketState(bool shadowEnabled) {
			// Turns off every collider found on this object and its active children, so the
			// showroom model takes no part in collisions or triggers.
			Collider[] colliders = gameObject.GetComponentsInChildren<Collider>();
			foreach(Collider collider in colliders) {
				collider.enabled = false;
			}
			
			// StateMarket is activated before shadows are set, so its renderers are active and get
			// the setting too.
			if(stateMarket) stateMarket.gameObject.SetActive(true);
			this.shadowEnabled = shadowEnabled;
		}
		
		public virtual void roadState() {
			Collider[] colliders = gameObject.GetComponentsInChildren<Collider>();
			foreach(Collider collider in colliders) {
				collider.enabled = true;
			}
			
			// As in marketState, StateRoad is shown before shadows are switched on so its
			// renderers are included.
			if(stateRoad) stateRoad.gameObject.SetActive(true);
			
			// Resets the vehicle to a pose raised by clearence above its parent's origin, with no
			// rotation and unit scale.
			transform.localPosition = new Vector3(0, clearence, 0);
			transform.localRotation = Quaternion.identity;
			transform.localScale = Vector3.one;
			
			shadowEnabled = true;
		}
		
		public virtual void OnEnable() {
			stateMarket = transform.Find("StateMarket");
			stateRoad = transform.Find("StateRoad");
			
			// Both state children start hidden; only the state methods show them.
			if(stateMarket) stateMarket.gameObject.SetActive(false);
			if(stateRoad) stateRoad.gameObject.SetActive(false);
		}

		public virtual void Update() {
			updateWheelsNoise();
		}
		
		protected void updateWheelsNoise() {
			// A lerp factor of 6 × deltaTime means each frame at 60 fps moves a wheel 10% of the
			// way to its target.
			float chargeSpeed = 6 * Time.deltaTime;
			
			for(int i=0; i < _wheels.Length; i++) {
				Transform wheel = _wheels[i];
				Vector3 wheelPosition = _wheelsPositions[i];
				// A fresh offset is drawn every frame, so a moving vehicle's wheels keep
				// shivering. At speed 0 the range is zero and they settle back to rest.
				wheelPosition += Vector3.up*Random.Range(-_noise, _noise);
				
				wheel.localPosition = Vector3.Lerp(wheel.localPosition, wheelPosition, chargeSpeed);
			}
		}
		
		public virtual void updateWheels(Vector3 direction, Vector3 acceleration) {
			_wheelRotation += (50 * _speed) * Time.deltaTime;
			// Eases _wheelDirection toward the acceleration vector, covering about 10% of the gap
			// per frame at 60 fps.
			_wheelDirection = Vector3.Lerp(_wheelDirection, acceleration, 6 * Time.deltaTime);
		}
	}
}
