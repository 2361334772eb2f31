/*
 * Pickup that hands a car a random action booster, then recharges for ten seconds before it can be
 * taken again. _chargeTime grows each frame and drives the particle's bobbing and spin.
 * OnTriggerEnter resets the time to zero and shrinks the particle, and Update restores the scale
 * and reactivates the obstacle once the time passes ten. Halo fading and visibility come from
 * BoosterController.
 */
using UnityEngine;

using branoren;

namespace galveLix
{
	public class BoosterActionController : BoosterController 
	{
        private Transform _particleTransform;
        private Obstacle _obstacle;

        private Material _iconMaterial;

        private Vector3 _localScale = Vector3.one;

        /// <summary>
        /// Starts above ten so the pickup can be taken at once.
        /// </summary>
        private float _chargeTime = 10;

        private void updateParticle()
        {
            Vector3 position = _particleTransform.localPosition;
            // Bobs 0.2 units around a height of 1.5, moving at four radians of charge time per
            // second.
            position.y = 1.5f + Mathf.Sin(_chargeTime * 4) * 0.2f;

            Quaternion rotation = Quaternion.AngleAxis(_chargeTime * 32, Vector3.up);

            _particleTransform.localPosition = position;
            _particleTransform.localRotation = rotation;
            // Eases toward _localScale, so the particle shrinks to nothing after a pickup and
            // grows back when it recharges.
            _particleTransform.localScale = Vector3.Lerp(_particleTransform.localScale, _localScale, 10 * Time.deltaTime);
        }

        public void OnTriggerEnter(Collider collider)
        {
            if (collider.CompareTag("Car"))
            {
                if (_chargeTime > 10)
                {
                    Car car = collider.GetComponent<Car>();
                    if (car.isBoosterAvailable("ActionBooster"))
                    {
                        // A car with no action booster gets a new one from ActionFactory; a car
                        // that already holds one only gets CarView.OnAddBooster(false), and the
                        // pickup is still used up below.
                        if (car.actionBooster == null)
                        {
                            car.AddActionBooster(ActionFactory.getBoosterAction());
                        }
                        else
                        {
                            CarView carView = collider.GetComponent<CarView>();
                            carView.OnAddBooster(false);                         
                        }

                        // The obstacle stays off while the pickup recharges; Update turns it back
                        // on.
                        _obstacle.active = false;
                        _localScale = Vector3.zero;

                        _chargeTime = 0;

                        illuminate();
                    }
                }
            }
        }

        public override void Awake()
        {
            base.Awake();

            _particleTransform = transform.Find("Particle");

            Renderer renderer = transform.Find("Shape").GetComponent<Renderer>();
            _obstacle = renderer.GetComponent<Obstacle>();
            _iconMaterial = renderer.material;
        }

        public override void Update()
        {
            base.Update();

            // Checked before the increment, so the pickup comes back one frame after the time
            // crosses ten.
            if (_chargeTime > 10)
            {
                _localScale = Vector3.one;
                _obstacle.active = true;
            }

            _chargeTime += Time.deltaTime;

            updateParticle();

            if (_shape.isVisible)
            {
                // Pulses the icon's _Blend between 0 and 1 at about 1.27 cycles per second.
                float alpha = 0.5f * Mathf.Cos(Time.timeSinceLevelLoad * 8) + 0.5f;
                _iconMaterial.SetFloat("_Blend", alpha);
            }
        }
    }
}
