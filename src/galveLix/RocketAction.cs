/*
 * Launches a pooled rocket from 2 units ahead of the car and 1.5 above it, pitched 15 degrees up,
 * at the target getTargetArc finds with DISTANCE 40 and ANGLE 30. It then uses up the booster and
 * disposes this action straight away.
 */
using UnityEngine;

using branoren;

namespace galveLix
{
    public class RocketAction : BoosterAction
    {
        public const float ANGLE = 30;
        public const float DISTANCE = 40;

        public override void activate(Car car, Transform parent = null)
        {
            base.activate(car, parent);

            ObstacleRigid target = getTargetArc(car.transform.forward, car.transform.position, DISTANCE, ANGLE);

            Rocket rocket = ObjectPool.getInstance<Rocket>("Rocket", true);
            rocket.transform.position = Vector3.up * 1.5f + car.transform.position + car.transform.forward * 2;
            rocket.transform.rotation = car.transform.rotation * Quaternion.AngleAxis(15, Vector3.left);
            rocket.activate(car, target);

            car.RemoveActionBooster();

            disposeInvoker();
        }
    }
}
