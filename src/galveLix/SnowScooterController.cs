/*
 * Stops the snow effect when the scooter explodes and plays it again once restoreFactory raises
 * its completion event.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;
using Console = branoren.MyConsole;
using Object = UnityEngine.Object;
using Vector3 = UnityEngine.Vector3;

namespace galveLix
{
	public class SnowScooterController : DestructibleVehicle
	{
		public ParticleSystem snowParticles;
		
		public override void explode(Vector3 direction)
		{
			base.explode(direction);
			
			onFactoryRestoreEvent += this.onFactoryRestore;
			
			this.snowParticles.Stop();
		}

		private void onFactoryRestore()
		{
			// Unsubscribes first, so each explode gives exactly one restart.
			onFactoryRestoreEvent -= this.onFactoryRestore;
			
			this.snowParticles.Play();
		}
	}
}
