/*
 * Flies a pooled rocket from its launch point over one second, then hits or explodes. activate
 * must follow Awake, which caches the child parts. Each physics step moves the rigidbody along a
 * line scaled by SpeedCurve, lifted by TrajectoryCurve. At the end, hit pushes and damages the
 * target and calls detonate, which returns the object to the pool two seconds later.
 */
using UnityEngine;
using branoren;
using galveLix;

namespace galveLix
{
	public class Rocket : MonoBehaviour
	{
		private Transform _bodyTransform;
		private Rigidbody _rigidbody;
		private ParticleSystem _fuseParticles;
		private ParticleSystem _explosionParticles;
		private AudioSource _explosionAudioSource;
		private AudioSource _launchAudioSource;

		public AnimationCurve TrajectoryCurve;
		public AnimationCurve SpeedCurve;

		protected ObstacleRigid _target;
		protected Car _car;
		private float _rotationAngle;
		private const float _flyTime = 1.0f;
		private float _curTime;

		private Vector3 _startPosition;
		private Vector3 _curProgressPos;
		private Vector3 _forwardNoTargetDest;
		private Vector3 _prevPos;
		private bool _isDetonated;
		
		/// <summary>
		/// Resets all flight state, so a pooled rocket can be launched again. car is the shooter
		/// credited with achievements and may be null; target may be null for a blind shot.
		/// </summary>
		public void activate(Car car, ObstacleRigid target)
		{
			_car = car;
			_fuseParticles.Play();
			_launchAudioSource.Play();
			_bodyTransform.gameObject.SetActive(true);
			_bodyTransform.localRotation = Quaternion.identity;
			_rotationAngle = 0;
			_target = target;
			_curTime = 0;
			_isDetonated = false;

			_startPosition = transform.position;
			_prevPos = transform.position;
			_curProgressPos = _startPosition;

			// Without a target, the end point is fixed at 4*9 = 36 units along the launch forward
			// axis.
			if ( _target == null )
			{
				// Multiply magick value this for default experimantal distance.
				_forwardNoTargetDest = transform.position + transform.forward*4.0f*9.0f;
			}
		}

		protected void detonate()
		{
			_bodyTransform.gameObject.SetActive(false);
			_fuseParticles.Stop();
			_explosionParticles.Play();
			_explosionAudioSource.Play();
			_isDetonated = true;
			// The rocket returns to the pool after 2 s; until then, _isDetonated keeps FixedUpdate
			// from moving it or hitting again.
			Invoke("disposeInvoker", 2.0f);
		}

		/// <summary>
		/// Dispose rocket invoker.
		/// </summary>
		private void disposeInvoker()
		{
			ObjectPool.poolInstance(gameObject);
		}

		protected virtual void hit()
		{
			if ( _target )
			{
				ObstacleRigid target = _target.GetComponent<ObstacleRigid>();

				Rigidbody rigidbody = target._rigidbody;
				// Every target gets the booster impulse; Car targets also take a 25-unit hit
				// pointing from the rocket to the car and are slowed.
				rigidbody.AddForce(GlobalSettings.BOOSTER_FORCE, ForceMode.Impulse);

				if ( target is Car )
				{
					Car car = target as Car;

					Vector3 originPosition = transform.position;
					Vector3 carPosition = car.transform.position;
					Vector3 delta = carPosition - originPosition;
					Vector3 direction = delta.normalized;
					
					float force = 25.0f;

					car.Hit(transform.position, direction*force);

					car.SlowDown();

					// Achievements go to the shooter only when one was given and its racer has a
					// non-negative player ID. A crash is counted only if the target reports
					// destroyed right after the hit.
					if (_car != null && _car.racer.playerID >= 0)
					{
						_car.racer.RacerAchievements.HitCount++;
						if (car.isDestroyed)
						{
							_car.racer.RacerAchievements.CrashCount++;
						}
					}
				}
			}

			detonate();
		}

        public void Awake()
        {
			_bodyTransform = transform.Find("Body");
			_explosionParticles = transform.Find("ExplosionParticles").GetComponent<ParticleSystem>();
			_fuseParticles = transform.Find("FuseParticles").GetComponent<ParticleSystem>();
			_explosionAudioSource = transform.Find("ExplosionSound").GetComponent<AudioSource>();
			_launchAudioSource = transform.Find("LaunchSound").GetComponent<AudioSource>();
			_rigidbody = GetComponent<Rigidbody>();
        }

        public void OnDisable()
        {
            // Clears leftover motion when disabled, so the body starts at rest when enabled again.
            _rigidbody.angularVelocity = Vector3.zero;
            _rigidbody.velocity = Vector3.zero;
        }

        public void OnDrawGizmos()
        {
			if ( _target != null )
			{
				Gizmos.color = Color.red;
				Gizmos.DrawWireSphere(_target.transform.position, 2.5f);
			}
        }

		public void Update()
		{
			_rotationAngle += 350.0f*Time.deltaTime;
			_bodyTransform.localRotation = Quaternion.AngleAxis(_rotationAngle, Vector3.forward);
		}

		public void FixedUpdate()
		{
			if ( _isDetonated )
			{
				return;
			}

			_curTime += Time.deltaTime;
			// Clamp01 yields exactly 1 once _curTime reaches _flyTime, so the t == 1 checks below
			// fire; with a 0.02 s fixed step, that is the 50th step.
			float t = Mathf.Clamp01(_curTime/_flyTime);
			float speedMultiplier = SpeedCurve.Evaluate(t);
			float height = TrajectoryCurve.Evaluate(t);
			
			if ( _target != null)
			{
				// Lerps toward the target's current position each step, so the rocket follows a
				// moving target.
				_curProgressPos = Vector3.Lerp(_startPosition, _target.transform.position, speedMultiplier);

				if ( t == 1.0f )
				{
					hit();
				}
			}
			else
			{
				_curProgressPos = Vector3.Lerp(_startPosition, _forwardNoTargetDest, speedMultiplier);
				
				if ( t == 1.0f )
				{
					detonate();
				}
			}

			Vector3 dest = _curProgressPos + Vector3.up*height;
			_rigidbody.MovePosition(dest);

			// From 0.25 s on, the rocket eases its rotation toward the direction moved since the
			// previous step, by 10*deltaTime per step.
			if ( _curTime > 0.25f )
			{
				Quaternion rot = Quaternion.Lerp(_rigidbody.rotation, Quaternion.LookRotation(transform.position - _prevPos), 10.0f*Time.deltaTime);
				_rigidbody.MoveRotation(rot);
			}

			_prevPos = transform.position;
		}
	} // Rocket
} // namespace galveLix
