/*
 * Fires an instant pulse at the owning car's position. Cars other than the owner within
 * BOOSTER_EMP_DISTANCE are slowed, and mines among non-rigid neighbours detonate. A particle ring
 * then expands while following the car, and the object returns to the pool after two seconds.
 */
using UnityEngine;
using galveLix;
using System.Collections.Generic;

namespace galveLix
{
    public class EMPAction : BoosterAction
    {
        private ParticleSystem _activateParticles;
        /// <summary>
        /// ShapeModule is a struct view onto the particle system, so setting its radius updates the
        /// system directly.
        /// </summary>
        private ParticleSystem.ShapeModule _activateParticlesShape;

        private AudioSource _activateAudioSource;

        private float _lerp;

        public override void activate(Car car, Transform parent = null)
        {
            base.activate(car);
            transform.position = _car.transform.position;
            detonate();
            car.RemoveActionBooster();
        }

        void detonate()
        {
            List<Obstacle> neighbors = _car.racer.ai.neighbors;
            Vector3 position = transform.position;
            for (int i=0; i< neighbors.Count; ++i)
            {
                Obstacle obstacle = neighbors[i];
                Vector3 obstaclePosition = obstacle.transform.position;
                if (Vector3.Distance(position, obstaclePosition) < GlobalSettings.BOOSTER_EMP_DISTANCE)
                {
                    // Rigid obstacles that are not cars are ignored; only non-rigid ones are
                    // checked for a MineAction component.
                    if (obstacle is ObstacleRigid)
                    {
                        if (obstacle is Car && obstacle != _car)
                        {
                            Car car = obstacle as Car;
                            car.SlowDown();
                        }
                    }
                    else
                    {
                        MineAction mine = obstacle.GetComponent<MineAction>();
                        if (mine != null)
                        {
                            mine.detonate();
                        }
                    }
                }
            }
            // Resets the ring to its starting radius so the easing in Update begins from 1 on
            // every pooled reuse.
            _activateParticlesShape.radius = 1.0f;
            _lerp = 0.0f;
            _activateParticles.Play();
            _activateAudioSource.Play();
            Invoke("disposeInvoker", 2.0f);
        }

        public override void Awake()
        {
            base.Awake();
            _activateParticles = transform.Find("ActivateParticles").GetComponent<ParticleSystem>();
            _activateParticlesShape = _activateParticles.shape;
            _activateAudioSource = transform.Find("ActivateSound").GetComponent<AudioSource>();
        }

        public void Update()
        {
            if (_activateParticles.isPlaying)
            {
                _lerp = Mathf.Clamp01(_lerp + 0.75f * Time.deltaTime);
                // _lerp rises by 0.75 per second and reaches 1 after about 1.33 seconds. The
                // radius 11 − 10(1 − lerp)^4 eases out from 1 to 11; for example, lerp 0.5 gives
                // 10.375.
                _activateParticlesShape.radius = -10.0f * Mathf.Pow(1.0f - _lerp, 4) + 11.0f;
                transform.position = _car.transform.position;
            }
        }
    }
}
