using UnityEngine;

namespace galveLix
{
    public class ElectricRayAIBehaviour : AIBehaviour
    {
        protected override void updateInvoker()
        {
            float value1 = Random.value * 0.5f;
            float value2 = getObstacleRadiusInfluence(transform.position, GlobalSettings.AI_BOOSTER_DISTANCE);

            if (value1 + value2 > 0.475f)
            {
                _car.ActivateActionBooster();
            }
        }
    }
}
