/*
 * Fires the nitro booster whenever the car's AI reports CanUseNitro, with no random factor.
 */
using UnityEngine;

namespace galveLix
{
    public class SpeedUpAIBehaviour : AIBehaviour
    {
        protected override void updateInvoker()
        {
            if (_car.GetAI().CanUseNitro)
            {
                _car.ActivateActionBooster();
            }
        }
    }
}
