using UnityEngine;

namespace galveLix
{
    public class ShieldAIBehaviour : AIBehaviour
    {
        protected override void updateInvoker()
        {
            float value = Random.value * 0.5f;
            float value2 = getObstacleRadiusInfluence(transform.position, GlobalSettings.AI_BOOSTER_DISTANCE);

            if (value + value2 > 0.475f)
            {
                _car.ActivateActionBooster();
            }
        }
    }
}
