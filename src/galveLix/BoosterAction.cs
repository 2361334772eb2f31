/*
 * Base for pooled booster effects. activate records the owning car, reparents the object and
 * enables it; disposeInvoker returns it to the ObjectPool; OnDisable resets its local transform
 * and clears the car. Subclasses override Awake, activate and disposeInvoker and call the base
 * versions.
 */
using UnityEngine;
using System.Collections.Generic;
using branoren;

namespace galveLix
{
    public class BoosterAction : MonoBehaviour
    {
        public bool isActivated
        {
            get { return _isActivated; }
        }

        private int _count = 1;

        public int count
        {
            get { return _count; }
            set
            {
                _count = value;
                _isActivated = false;
            }
        }

        private bool _isActivated;

        virtual public void Awake()
        {

        }

        virtual public void activate(Car car, Transform parent = null)
        {
            _isActivated = true;
            _car = car;
            // A null parent detaches the object to the scene root; false keeps its local values
            // rather than its world pose.
            transform.SetParent(parent, false);
            gameObject.SetActive(true);
        }

        virtual protected void disposeInvoker()
        {
            ObjectPool.poolInstance(gameObject);
        }

        virtual public void OnDisable()
        {
            transform.localPosition = Vector3.zero;
            transform.localRotation = Quaternion.identity;
            transform.localScale = Vector3.one;
            _isActivated = false;
            _car = null;
        }

        protected Car _car;

        /// <summary>
        /// Returns the rigid neighbour, other than the owner, that lies within distance and has the
        /// smallest angle to direction below angle, or null if none does. With angle 45 and
        /// neighbours at 30° and 10°, both in range, the 10° one wins; on equal angles the earlier
        /// one is kept.
        /// </summary>
        protected ObstacleRigid getTargetArc(Vector3 direction, Vector3 position, float distance, float angle)
        {
            List<Obstacle> neighbors = _car.racer.ai.neighbors;

            ObstacleRigid target = null;
            float targetAngle = angle;
            for (int i = 0; i < neighbors.Count; ++i)
            {
                Obstacle neighbor = neighbors[i];
                if (neighbor is ObstacleRigid && neighbor != _car)
                {
                    float d = Vector3.Distance(position, neighbor.transform.position);
                    float ca = Vector3.Angle(direction, neighbor.transform.position - position);
                    if (ca < targetAngle && d < distance)
                    {
                        target = neighbor as ObstacleRigid;
                        targetAngle = ca;
                    }
                }
            }
            return target;
        }
    }
}
