/*
 * Pulls the particles of each listed system toward this object. Every frame it copies out each
 * system's live particles, steers their velocities toward this transform, and writes them back.
 */
using UnityEngine;

public class ParticleAttractor : MonoBehaviour
{
	public ParticleSystem[] systems;
    public float radius = 10.0f;
    public float power = 1.0f;
    public float maxPower = 100.0f;
    public float speed = 5.0f;

    void Update ()
	{
		for (int i = 0; i < systems.Length; i++) {
			ParticleSystem system = systems [i];
	        Transform systemTransform = system.transform;

	        ParticleSystem.Particle[] particles = new ParticleSystem.Particle[system.particleCount];
	        system.GetParticles(particles);
        
	        for (int j = 0; j < system.particleCount; j++) 
			{
	            Vector3 pos = particles[j].position;
		
				Debug.DrawLine(pos,transform.position,new Color(1.0f,0.5f,0.5f,0.25f));
        
	            Vector3 force = (transform.position - pos);
	            // Pull strength falls off linearly with distance. With radius 10, power 1 and
	            // maxPower 100, a particle 5 units away gets (1 - 0.5) × 0.01 = 0.005. Beyond the
	            // radius the factor turns negative, and Lerp clamps it to no change.
	            float distFactor = (1.0f - (force.magnitude / radius)) * (power / maxPower);
		
				force.Normalize();
				particles[j].velocity = Vector3.Lerp(particles[j].velocity,force * speed,distFactor * Time.deltaTime);
				// Any particle within 20 units gets a remaining lifetime of zero and is removed
				// once SetParticles writes the array back.
				if(Vector3.Distance(particles[j].position, transform.position) < 20)
					particles[j].remainingLifetime = 0;
			}
        
	        system.SetParticles(particles, particles.Length);
		}
    }
}
