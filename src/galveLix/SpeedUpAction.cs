/*
 * Parents to the car, starts nitro and uses up the booster straight away.
 */
using UnityEngine;

namespace galveLix
{
    public class SpeedUpAction : BoosterAction
    {
        public override void activate(Car car, Transform parent = null)
        {
            base.activate(car, car.transform);

            car.NitroStart();
            car.RemoveActionBooster();
        }
    }
}
