/*
 * A mine that a car throws behind it, or that sits on the road when isSecured is set. activate
 * lobs it toward a target behind the car, or straight back if there is none, and two seconds later
 * secureInvoker makes it kinematic and starts blinking. OnTriggerEnter then acts on a car's
 * collider named Trigger: an armed mine explodes on contact, while a mine still in flight latches
 * onto any car except its owner and detonates on it 2.5 seconds later. detonate hides the body,
 * plays the effects and schedules disposal, and OnDisable resets the physics and state for reuse.
 */
using UnityEngine;

namespace galveLix
{
    public class MineAction : BoosterAction
    {
        [Tooltip("If true, mine used as an road mine, not like an action.")]
        public bool isSecured;

        /// <summary>
        /// Distance from the target car's origin at which a latched mine is placed.
        /// </summary>
        private const float attachRadius = 2.1f;

        /// <summary>
        /// The car the mine is latched onto; while it is set, all further triggers are ignored
        /// until OnDisable clears it.
        /// </summary>
        private Car _targetCar;

        private Transform _bodyTransform;
        private Rigidbody _rigidbody;

        private Material _capMaterial;

        private ParticleSystem _explosionParticles;

        private AudioSource _explosionAudioSource;
        private AudioSource _launchAudioSource;
        private AudioSource _secureAudioSource;

        private Vector3 _direction;

        public override void activate(Car car, Transform parent = null)
        {
            base.activate(car);

            _launchAudioSource.Play();

            // Starts 2.5 units behind the thrower and 1 unit above it.
            Vector3 centerPosition = Vector3.up + car.transform.position + car.transform.forward * -2.5f;
            transform.position = centerPosition;

            ObstacleRigid nearTarget = getTargetArc(-car.transform.forward, car.transform.position, 15, 45);
            if (nearTarget != null)
            {
                // Aims at the target's position offset by its forestallPosition.
                Vector3 direction = (nearTarget.transform.position + nearTarget.forestallPosition - transform.position);
                // The impulse has the same shape in both branches: 5 up plus 13.5 along the aim,
                // with a random spin.
                Vector3 force = Vector3.up * 5 + direction.normalized * 13.5f;
                _rigidbody.AddForce(force, ForceMode.Impulse);
                _rigidbody.AddTorque(Random.onUnitSphere, ForceMode.Impulse);
            }
            else
            {
                Vector3 force = Vector3.up * 5 - car.transform.forward * 13.5f;
                _rigidbody.AddForce(force, ForceMode.Impulse);
                _rigidbody.AddTorque(Random.onUnitSphere, ForceMode.Impulse);
            }

            // The mine flies for two seconds before it arms; latching in OnTriggerEnter cancels
            // this call and arms the mine at once.
            Invoke("secureInvoker", 2);
            // The booster is used up when the mine is thrown.
            car.RemoveActionBooster();
        }

        private void blinkInvoker()
        {
            // Switches the cap between red and green every half second once armed; any other
            // starting colour turns red.
            if (_capMaterial.color == Color.red) {
                _capMaterial.color = Color.green;
            } else {
                _capMaterial.color = Color.red;
            }
        }

        public void detonate()
        {
            // Hiding the body also stops OnTriggerEnter from exploding the mine a second time,
            // because it checks activeSelf.
            _bodyTransform.gameObject.SetActive(false);

            _explosionParticles.Play();

            _explosionAudioSource.Play();
            _secureAudioSource.Stop();

            // Disposal waits two seconds so the explosion effects can play out.
            Invoke("disposeInvoker", 2);
        }

        private void detonateInvoker()
        {
            Console.warning("detonateInvoker");
            Console.warning("Detonate on the attached car: " + _targetCar.transform.name);
            Vector3 minePosition = transform.position;
            Vector3 carPosition = _targetCar.transform.position;
            Vector3 point = carPosition - minePosition;

            // Same blast as on contact: a fixed BOOSTER_FORCE impulse, a hit of 25 pointing away
            // from the mine, and SlowDown.
            Rigidbody carRigidbody = _targetCar._rigidbody;
            carRigidbody.AddForce(GlobalSettings.BOOSTER_FORCE, ForceMode.Impulse);

            _targetCar.Hit(transform.position, point.normalized * 25);
            _targetCar.SlowDown();

            // Hits and crashes are credited only to a player thrower.
            if (_car != null && _car.racer.playerID >= 0)
            {
                _car.racer.RacerAchievements.HitCount++;
                if (_targetCar.isDestroyed)
                {
                    _car.racer.RacerAchievements.CrashCount++;
                }
            }

            detonate();
        }

        private void secureInvoker()
        {
            // Being kinematic marks the mine as armed, and OnTriggerEnter uses this flag to choose
            // between exploding and latching.
            _rigidbody.isKinematic = true;

            InvokeRepeating("blinkInvoker", 0, 0.5f);

            _secureAudioSource.Play();
        }

        public override void Awake()
        {
            base.Awake();

            _bodyTransform = transform.Find("Body");
            _explosionParticles = transform.Find("ExplosionParticles").GetComponent<ParticleSystem>();
            _explosionAudioSource = transform.Find("ExplosionSound").GetComponent<AudioSource>();
            _launchAudioSource = transform.Find("LaunchSound").GetComponent<AudioSource>();
            _secureAudioSource = transform.Find("SecureSound").GetComponent<AudioSource>();
            _rigidbody = GetComponent<Rigidbody>();

            Renderer renderer = _bodyTransform.Find("Cap").GetComponent<Renderer>();
            _capMaterial = renderer.material;
        }

        public void Start()
        {
            // A road mine arms at once without being thrown.
            if (isSecured)
            {
                secureInvoker();
            }
        }

        /// <summary>
        /// Stops the blinking and restores the body, physics and cap, so a reused mine starts
        /// unarmed and unattached.
        /// </summary>
        public override void OnDisable()
        {
            CancelInvoke("blinkInvoker");
            base.OnDisable();

            _capMaterial.color = Color.green;
            _bodyTransform.gameObject.SetActive(true);
            _rigidbody.isKinematic = false;
            _rigidbody.angularVelocity = Vector3.zero;
            _rigidbody.velocity = Vector3.zero;
            _targetCar = null;
        }

        public void OnTriggerEnter(Collider collider)
        {
            // A latched mine ignores every later trigger.
            if (_targetCar != null)
                return;

            // Only colliders named Trigger count, and the car is read from their parent.
            if (collider.name == "Trigger")
            {
                Transform carTransform = collider.transform.parent;
                Car car = carTransform.GetComponent<Car>();

                if (car != null)
                {
                    // An armed mine explodes on any car, its thrower included, unless it has
                    // already exploded.
                    if (_rigidbody.isKinematic == true)
                    {
                        if (_bodyTransform.gameObject.activeSelf)
                        {
                            Console.warning("Detonate on the driven car");

                            Vector3 minePosition = transform.position;
                            Vector3 carPosition = car.transform.position;
                            Vector3 point = carPosition - minePosition;

                            Rigidbody carRigidbody = car._rigidbody;
                            carRigidbody.AddForce(GlobalSettings.BOOSTER_FORCE, ForceMode.Impulse);

                            car.Hit(transform.position, point.normalized * 25);
                            car.SlowDown();

                            if (_car != null && _car.racer.playerID >= 0)
                            {
                                _car.racer.RacerAchievements.HitCount++;
                                if (car.isDestroyed)
                                {
                                    _car.racer.RacerAchievements.CrashCount++;
                                }
                            }

                            detonate();
                        }
                    }
                    else if (_car != car)
                    {
                        if (IsInvoking("secureInvoker"))
                        {
                            // Replaces the pending arm timer so the mine arms now rather than two
                            // seconds after launch.
                            CancelInvoke("secureInvoker");
                        }
                        secureInvoker();
                        // Explodes on the latched car 2.5 s later.
                        Invoke("detonateInvoker", 2.5f);

                        _targetCar = car;
                        Console.warning("Attach to the car: " + _targetCar.transform.name);

                        Vector3 minePosition = transform.position;
                        Vector3 carPosition = _targetCar.transform.position;
                        Vector3 point = carPosition - minePosition;

                        transform.SetParent(_targetCar.transform, false);
                        // Places the mine 2.1 units (attachRadius) from the car's origin, on the
                        // side the mine came from.
                        transform.position = _targetCar.transform.position - point.normalized * attachRadius;
                        // Orients the mine from the outward direction -point, combined with a turn
                        // that maps its forward axis onto up.
                        transform.rotation = Quaternion.LookRotation(-point.normalized) * Quaternion.LookRotation(Vector3.up);
                    }
                }
            }
        }

    }
}
