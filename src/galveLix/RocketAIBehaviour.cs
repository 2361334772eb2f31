using UnityEngine;

namespace galveLix
{
    public class RocketAIBehaviour : AIBehaviour
    {
        protected override void updateInvoker()
        {
            Vector3 position = transform.position + _car.transform.forward * 15;
            float value1 = Random.value * 0.5f;
            float value2 = getObstacleRadiusInfluence(position, GlobalSettings.AI_BOOSTER_DISTANCE);

            if (value1 + value2 > 0.475f)
            {
                _car.ActivateActionBooster();
            }
        }
    }
}
