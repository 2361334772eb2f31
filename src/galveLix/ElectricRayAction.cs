/*
 * Attaches a flickering electric halo to the car for 13 seconds, and pushes, hits and slows any
 * obstacle passed to discharge. The halo's alpha jitters for the first 12.5 seconds and then fades
 * to zero before disposal. Disposal, whether by timer or by dispose, also removes the car's action
 * booster.
 */
using UnityEngine;
using System;

namespace galveLix
{
    public class ElectricRayAction : BoosterAction
    {
        public Color illumination = Color.white;

        private Transform _bodyTransform;

        private HaloMaterial _haloMaterial;
        private Color _haloColor;

        private float _lifeTime;

        private Transform _dischargeTransform;
        private ParticleSystem _dischargeParticles;

        private AudioSource _activateAudioSource;
        private AudioSource _dischargeAudioSource;

        public override void activate(Car car, Transform parent = null)
        {
            // Parented to the car so the halo moves with it; the incoming parent argument is
            // ignored.
            base.activate(car, car.transform);
            // The halo starts fully transparent and fades in through the colour lerp in Update.
            _haloColor = illumination;
            _haloColor.a = 0.0f;
            _haloMaterial.color = _haloColor;
            _activateAudioSource.Play();
            _lifeTime = 0.0f;

            Invoke("disposeInvoker", 13.0f);
        }

        /// <summary>
        /// Cancels the pending timer before disposing now, so disposeInvoker and the car's
        /// RemoveActionBooster run only once.
        /// </summary>
        public void dispose()
        {
            if (IsInvoking("disposeInvoker"))
            {
                CancelInvoke("disposeInvoker");
            }
            disposeInvoker();
        }

        protected override void disposeInvoker()
        {
            // Uses _car before the base call hands the object back to the pool.
            _car.RemoveActionBooster();
            base.disposeInvoker();
        }

        public void discharge(Obstacle obstacle, Vector3 position, Vector3 direction)
        {
            if (obstacle != null)
            {
                // Any rigid obstacle gets half the booster force. A car also gets a hit impulse of
                // 25 × 0.15 = 3.75 and is slowed.
                if (obstacle is ObstacleRigid)
                {
                    Rigidbody rigidbody = (obstacle as ObstacleRigid)._rigidbody;
                    rigidbody.AddForce(GlobalSettings.BOOSTER_FORCE * 0.5f, ForceMode.VelocityChange);
                    if (obstacle is Car)
                    {
                        Car car = obstacle as Car;
                        car.Hit(position, direction.normalized * 25.0f * 0.15f);
                        car.SlowDown();
                    }
                }

                // The discharge particles are detached to world space, placed at the given point
                // and turned to face the obstacle.
                _dischargeTransform.SetParent(null, false);
                _dischargeTransform.position = position;
                _dischargeTransform.LookAt(obstacle.transform);
                _dischargeParticles.Play();
                _dischargeAudioSource.Play();
            }
        }

        public override void Awake()
        {
            base.Awake();
            _bodyTransform = transform.Find("Body");
            _haloMaterial = _bodyTransform.GetComponent<HaloMaterial>();
            _dischargeTransform = transform.Find("DischargeParticles");
            _dischargeParticles = _dischargeTransform.GetComponent<ParticleSystem>();
            _activateAudioSource = transform.Find("ActivateSound").GetComponent<AudioSource>();
            _dischargeAudioSource = transform.Find("DischargeSound").GetComponent<AudioSource>();
        }

        // Update is called once per frame
        public void Update()
        {
            _lifeTime += Time.deltaTime;
            if (_lifeTime < 12.5f)
            {
                _haloColor.a = 0.075f + UnityEngine.Random.value * 0.45f;
            }
            else
            {
                _haloColor.a = 0.0f;
            }

            // Each frame, colour, rotation and scale move 4·deltaTime of the way toward new random
            // targets, giving a smoothed flicker; scale stays near 1 ± 0.4.
            _haloMaterial.color = Color.Lerp(_haloMaterial.color, _haloColor, 4.0f * Time.deltaTime);
            _bodyTransform.localRotation = Quaternion.Lerp(_bodyTransform.localRotation, UnityEngine.Random.rotationUniform, 4.0f * Time.deltaTime);
            _bodyTransform.localScale = Vector3.Lerp(_bodyTransform.localScale, Vector3.one + UnityEngine.Random.onUnitSphere * 0.4f, 4.0f * Time.deltaTime);
        }
    }
}
