/*
 * Parents to the car, heals 14 (twice a repair pickup's 7) and uses up the booster at once.
 */
using UnityEngine;

namespace galveLix
{
    public class RepairAction : BoosterAction
    {
        public override void activate(Car car, Transform parent = null)
        {
            base.activate(car, car.transform);

            car.AdjHealth(14);
            car.RemoveActionBooster();
        }
    }
}
