using UnityEngine;

namespace galveLix
{
    public class RepairAIBehaviour : AIBehaviour
    {
        protected override void updateInvoker()
        {
            float value1 = Random.value * 0.5f;
            float value2 = (float)_car.GetHealth() / _car.GetMaxHealth();

            if (value1 + (1f - value2) > 0.475f)
            {
                _car.ActivateActionBooster();
            }
        }
    }
}
