using UnityEngine;

namespace galveLix
{
    public class MineAIBehaviour : AIBehaviour
    {
        protected override void updateInvoker()
        {
            Vector3 position = transform.position - transform.forward * 15;
            float value = Random.value * 0.5f;
            float value2 = getObstacleRadiusInfluence(position, GlobalSettings.AI_BOOSTER_DISTANCE);

            if (value + value2 > 0.45f)
            {
                _car.ActivateActionBooster();
            }
        }
    }
}
