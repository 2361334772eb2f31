/*
 * Throws a bomb from behind the car toward the rigid obstacle at the smallest angle in a rear
 * cone, or straight back when none qualifies. It explodes after 1.5 seconds, or earlier when it
 * touches another obstacle's trigger, pushing and hitting nearby rigid obstacles. It then hides
 * its body and returns to the pool two seconds later. OnDisable restores the body and clears its
 * velocity for reuse.
 */
using UnityEngine;
using System.Collections.Generic;
using galveLix;

namespace galveLix
{
    public class BombAction : BoosterAction
    {
        public const float ANGLE = 45.0f;
        public const float DISTANCE = 15.0f;
        public const float EXPLOSION_DISTANCE = 6.0f;

        private Transform _bodyTransform;

        private Rigidbody _rigidbody;

        private ParticleSystem _fuseParticles;

        private ParticleSystem _explosionParticles;

        private AudioSource _explosionAudioSource;
        private AudioSource _launchAudioSource;

        private ObstacleRigid _target;

        public override void activate(Car car, Transform parent = null)
        {
            // Called without a parent, so the bomb is unparented and placed in world space one
            // unit up and 2.5 units behind the car.
            base.activate(car);
            _fuseParticles.Play();
            _launchAudioSource.Play();
            transform.position = Vector3.up + car.transform.position + car.transform.forward * -2.5f;
            _target = getTargetArc(-car.transform.forward, car.transform.position, DISTANCE, ANGLE);
            if (_target != null)
            {
                // Aims at the target's position plus its forestallPosition offset. The velocity
                // change is 5 up plus 13.5 along that direction.
                Vector3 direction = _target.transform.position + _target.forestallPosition - transform.position;
                Vector3 force = Vector3.up * 5.0f + direction.normalized * 13.5f;
                _rigidbody.AddForce(force, ForceMode.VelocityChange);
                _rigidbody.AddTorque(Random.onUnitSphere, ForceMode.VelocityChange);
            }
            else
            {
                Vector3 force = Vector3.up * 5.0f - car.transform.forward * 13.5f;
                _rigidbody.AddForce(force, ForceMode.VelocityChange);
                _rigidbody.AddTorque(Random.onUnitSphere, ForceMode.VelocityChange);
            }

            // OnTriggerEnter cancels this scheduled call when contact sets off an earlier blast,
            // so the bomb cannot explode twice.
            Invoke("detonateInvoker", 1.5f);

            car.RemoveActionBooster();
        }

        void detonateInvoker()
        {
            List<Obstacle> neighbors = _car.racer.ai.neighbors;
            Vector3 position = transform.position;
            for(int i=0; i< neighbors.Count; ++i)
            {
                Obstacle obstacle = neighbors[i];
                // Only rigid obstacles other than the thrower within six units are affected. Cars
                // also get a hit impulse of 25 × 0.75 = 18.75 pointing away from the bomb, and are
                // slowed.
                if (obstacle is ObstacleRigid && _car != obstacle)
                {
                    Vector3 obstaclePosition = obstacle.transform.position;
                    if (Vector3.Distance(position, obstaclePosition) < EXPLOSION_DISTANCE)
                    {
                        Vector3 direction = obstaclePosition - position;
                        Rigidbody rigidbody = (obstacle as ObstacleRigid)._rigidbody;
                        rigidbody.AddForce(GlobalSettings.BOOSTER_FORCE, ForceMode.VelocityChange);
                        if (obstacle is Car)
                        {
                            Car car = obstacle as Car;
                            car.Hit(position, direction.normalized * 25.0f * 0.75f);
                            car.SlowDown();
                            // Achievements are counted only for racers with a non-negative
                            // playerID, and a crash only when the hit car ends up destroyed.
                            if(_car.racer.playerID >= 0)
                            {
                                _car.racer.RacerAchievements.HitCount++;
                                if (car.isDestroyed)
                                {
                                    _car.racer.RacerAchievements.CrashCount++;
                                }
                            }
                        }
                    }
                }
            }

            // Hiding the body also marks the bomb as spent, because OnTriggerEnter checks that the
            // body is active.
            _bodyTransform.gameObject.SetActive(false);
            _fuseParticles.Stop();
            _explosionParticles.Play();
            _explosionAudioSource.Play();
            Invoke("disposeInvoker", 2.0f);
        }

        public override void Awake()
        {
            base.Awake();
            _bodyTransform = transform.Find("Body");
            _explosionParticles = transform.Find("ExplosionParticles").GetComponent<ParticleSystem>();
            _fuseParticles = transform.Find("FuseParticles").GetComponent<ParticleSystem>();
            _explosionAudioSource = transform.Find("ExplosionSound").GetComponent<AudioSource>();
            _launchAudioSource = transform.Find("LaunchSound").GetComponent<AudioSource>();
            _rigidbody = GetComponent<Rigidbody>();
        }

        public override void OnDisable()
        {
            base.OnDisable();
            // Re-enables the body hidden by the explosion so a pooled bomb is visible and can
            // trigger on its next activation.
            _bodyTransform.gameObject.SetActive(true);
            _rigidbody.angularVelocity = Vector3.zero;
            _rigidbody.velocity = Vector3.zero;
        }

        public void OnTriggerEnter(Collider collider)
        {
            // Reacts only to colliders named Trigger whose parent carries an obstacle that is not
            // the thrower.
            if (collider.name == "Trigger" && _bodyTransform.gameObject.activeSelf == true)
            {
                Transform obstacleTransform = collider.transform.parent;
                ObstacleRigid obstacle = obstacleTransform.GetComponent<ObstacleRigid>();
                if (_car != obstacle)
                {
                    if (IsInvoking("detonateInvoker"))
                    {
                        CancelInvoke("detonateInvoker");
                    }
                    detonateInvoker();
                }
            }
        }
    }
}
