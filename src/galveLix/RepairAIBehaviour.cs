/*
 * Uses the repair booster more eagerly as health drops: a random value in [0, 0.5] plus the
 * missing fraction must top 0.475, so below 52.5% health it always fires.
 */
using UnityEngine;

namespace galveLix
{
    public class RepairAIBehaviour : AIBehaviour
    {
        protected override void updateInvoker()
        {
            float chance = Random.value * 0.5f;
            float health = (float)_car.GetHealth() / _car.GetMaxHealth();

            if (chance + (1f - health) > 0.475f)
            {
                _car.ActivateActionBooster();
            }
        }
    }
}
