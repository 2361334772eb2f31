/*
 * Base AI that decides when a computer-driven car fires its action booster. activate stores the
 * car and, after a one-second wait, calls updateInvoker every half second until deactivate cancels
 * it and destroys the component. Subclasses override updateInvoker and score nearby cars with the
 * two influence helpers, which read the neighbour list from the car's racer AI.
 */
using System.Collections.Generic;

using UnityEngine;

namespace galveLix
{
    public class AIBehaviour : MonoBehaviour
    {
        private bool _isActivated;
        protected Car _car;

        public bool isActivated { get { return _isActivated; } }

        public virtual void activate(Car car)
        {
            _isActivated = true;
            _car = car;

            // InvokeRepeating finds the method by its name, so every override must keep the name
            // updateInvoker.
            InvokeRepeating("updateInvoker", 1, 0.5f);
        }

        public virtual void deactivate()
        {
            _isActivated = false;
            _car = null;

            CancelInvoke("updateInvoker");
            // Destroy(this) removes only this component, not the car's GameObject.
            Destroy(this);
        }

        /// <summary>
        /// Adds 0.15 for each rigid neighbour, other than this car, that is within targetDistance
        /// of position and within targetAngle degrees of direction; three such cars give 0.45.
        /// </summary>
        protected float getObstacleArcInfluence(Vector3 direction, Vector3 position, float targetDistance, float targetAngle)
        {
            List<Obstacle> obstacles = _car.racer.ai.neighbors;

            float value = 0;
            for (int i = 0; i < obstacles.Count; i++)
            {
                Obstacle obstacle = obstacles[i];
                if (obstacle is ObstacleRigid && obstacle != _car)
                {
                    float distance = Vector3.Distance(position, obstacle.transform.position);
                    float angle = Vector3.Angle(direction, obstacle.transform.position - position);

                    if (angle < targetAngle && distance < targetDistance)
                    {
                        value += 0.15f;
                    }
                }
            }

            return value;
        }

        /// <summary>
        /// Like the arc version but with no angle test: it adds 0.15 for each rigid neighbour,
        /// excluding this car, that is closer than distance to position.
        /// </summary>
        protected float getObstacleRadiusInfluence(Vector3 position, float distance)
        {
            List<Obstacle> obstacles = _car.racer.ai.neighbors;

            float value = 0;
            for (int i = 0; i < obstacles.Count; i++)
            {
                Obstacle obstacle = obstacles[i];
                if (obstacle is ObstacleRigid && obstacle != _car)
                {
                    Vector3 obstaclePosition = obstacle.transform.position;

                    if (Vector3.Distance(position, obstaclePosition) < distance)
                    {
                        value += 0.15f;
                    }
                }
            }

            return value;
        }

        protected virtual void updateInvoker()
        {

        }
    }
}
