/*
 * Stops the snow particles when the vehicle explodes and plays them again on the next
 * factory-restore event, through a handler that unsubscribes itself so it runs once per explosion.
 */
using UnityEngine;

namespace galveLix
{
	public class BigFootController : DestructibleVehicle
	{
		public ParticleSystem snowParticles;

        public override void explode(Vector3 direction)
        {
            base.explode(direction);
            onFactoryRestoreEvent += onFactoryRestore;
            snowParticles.Stop();
        }

        private void onFactoryRestore()
        {
            onFactoryRestoreEvent -= onFactoryRestore;
            snowParticles.Play();
        }
	}
}
