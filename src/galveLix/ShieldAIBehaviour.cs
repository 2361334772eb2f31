/*
 * Raises the shield when a random value in [0, 0.5] plus 0.15 per rigid car within
 * AI_BOOSTER_DISTANCE of this car tops 0.475.
 */
using UnityEngine;

namespace galveLix
{
    public class ShieldAIBehaviour : AIBehaviour
    {
        protected override void updateInvoker()
        {
            float chance = Random.value * 0.5f;
            float obstacleInfluence = getObstacleRadiusInfluence(transform.position, GlobalSettings.AI_BOOSTER_DISTANCE);

            if (chance + obstacleInfluence > 0.475f)
            {
                _car.ActivateActionBooster();
            }
        }
    }
}
