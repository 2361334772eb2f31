/*
 * Picks the best target within 30° ahead and 35 units, launches a pooled IceBall from 1.5 units up
 * and 2 ahead of the car, tilted 15°, and then returns itself to the pool at once.
 */
using UnityEngine;
using galveLix;
using branoren;

namespace galveLix
{
    public class IceBallAction : BoosterAction
    {
        public const float ANGLE = 30.0f;
        public const float DISTANCE = 35.0f;

        public override void activate(Car car, Transform parent = null)
        {
            base.activate(car, parent);
            ObstacleRigid target = getTargetArc(car.transform.forward, car.transform.position, DISTANCE, ANGLE);
            IceBall ball = ObjectPool.getInstance<IceBall>("IceBall", true);
            ball.transform.position = Vector3.up * 1.5f + car.transform.position + car.transform.forward * 2.0f;
            ball.transform.rotation = car.transform.rotation * Quaternion.AngleAxis(15.0f, Vector3.left);
            ball.activate(car, target);
            car.RemoveActionBooster();
            disposeInvoker();
        }
    }
}
