/*
 * Sets one emission rate on a particle system and on every particle system under its transform; a
 * null system is ignored.
 */
using UnityEngine;

public class ParticlesUtils {
	
    public static void SetEmissionRate(ParticleSystem particleSystem, float rate) {
        if (particleSystem == null) return;
        
        particleSystem.emissionRate = rate;

        ParticleSystem[] particleSystems = particleSystem.transform.GetComponentsInChildren<ParticleSystem>();

        for (var i = 0; i < particleSystems.Length; i++) {
            particleSystems[i].emissionRate = rate;
        }
    }
    
}
