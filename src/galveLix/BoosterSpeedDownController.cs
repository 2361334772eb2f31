/*
 * Slow-down pad that reuses the speed-up pad's arrow animation, but on a car that accepts
 * SpeedDownBooster it calls SlowDown instead of NitroStart before flashing.
 */
using UnityEngine;

using branoren;

namespace galveLix
{
    public class BoosterSpeedDownController : BoosterSpeedUpController
    {
        public override void OnTriggerEnter(Collider collider)
        {
            if (collider.CompareTag("Car"))
            {
                Car car = collider.GetComponent<Car>();
                if (car.isBoosterAvailable("SpeedDownBooster"))
                {
                    car.SlowDown();
                    illuminate();
                }
            }
        }
    }
}
