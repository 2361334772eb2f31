/*
 * Repair pickup: a car that enters and may take health boosters gains 7 health and the halos
 * flash, with no recharge delay. Update pulses the icon's _Blend like the other pickups.
 */
using UnityEngine;

using branoren;

namespace galveLix
{
	public class BoosterRepairController : BoosterController 
	{
        
        private Material _iconMaterial;

        public void OnTriggerEnter(Collider collider)
        {
            if (collider.CompareTag("Car"))
            {
                Car car = collider.GetComponent<Car>();

                if (car.isBoosterAvailable("HealthBooster"))
                {
                    car.AdjHealth(7);
                    illuminate();
                }
            }
        }

        public override void Awake()
        {
            base.Awake();

            // renderer.material gives this pickup its own copy of the material, so pulsing _Blend
            // leaves other pickups unchanged.
            Renderer renderer = transform.Find("Shape").GetComponent<Renderer>();
            _iconMaterial = renderer.material;
        }

        public override void Update()
        {
            base.Update();

            if (_shape.isVisible)
            {
                float alpha = 0.5f * Mathf.Cos(Time.timeSinceLevelLoad * 8) + 0.5f;
                _iconMaterial.SetFloat("_Blend", alpha);
            }
        }
    }
}
