/*
 * Fires the EMP when a random value in [0, 0.5] plus 0.15 per rigid car within
 * BOOSTER_EMP_DISTANCE tops 0.475; four nearby cars make it certain.
 */
using UnityEngine;

namespace galveLix
{
    public class EMPAIBehaviour : AIBehaviour
    {
        protected override void updateInvoker()
        {
            float chance = Random.value * 0.5f;
            float obstacleInfluence = getObstacleRadiusInfluence(transform.position, GlobalSettings.BOOSTER_EMP_DISTANCE);

            if (chance + obstacleInfluence > 0.475f)
            {
                _car.ActivateActionBooster();
            }
        }
    }
}
