/*
 * Rocket that freezes what it hits. When there is a target it takes a pooled IceBlock, parents it
 * at the target's origin with a random yaw and activates it, then detonates whether or not there
 * was a target.
 */
using UnityEngine;

using branoren;

namespace galveLix
{
	public class IceBall : Rocket 
	{
        protected override void hit()
        {
            if (_target)
            {
                ObstacleRigid obstacle = _target.GetComponent<ObstacleRigid>();

                IceBlock iceBlock = ObjectPool.getInstance<IceBlock>("IceBlock", true);
                iceBlock.transform.SetParent(obstacle.transform, false);
                iceBlock.transform.localPosition = Vector3.zero;
                iceBlock.transform.localRotation = Quaternion.AngleAxis(Random.Range(-180f, 180f), Vector3.up);
                iceBlock.activate(obstacle);

                // Counts a hit only when the frozen obstacle is a car and the shooter is a player
                // racer, that is, playerID is zero or more.
                if (obstacle is Car && _car != null && _car.racer.playerID >= 0)
                {
                    _car.racer.RacerAchievements.HitCount++;
                }
            }

            detonate();
        }
    }
}
