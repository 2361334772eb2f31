/*
 * Fires the bomb when rigid cars gather near a point 15 units behind: a random value in [0, 0.5]
 * plus 0.15 per car must top 0.475, so with no car near it fires about one poll in twenty.
 */
using UnityEngine;

namespace galveLix
{
    public class BombAIBehaviour : AIBehaviour
    {
        protected override void updateInvoker()
        {
            Vector3 position = transform.position - transform.forward * 15;
            float chance = Random.value * 0.5f;
            float obstacleInfluence = getObstacleRadiusInfluence(position, GlobalSettings.AI_BOOSTER_DISTANCE);

            if (chance + obstacleInfluence > 0.475f)
            {
                _car.ActivateActionBooster();
            }
        }
    }
}
