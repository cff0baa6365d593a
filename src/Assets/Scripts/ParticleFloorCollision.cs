/*
 * Each frame, copies the live particles into a buffer and treats any below floorHeight in world
 * space as hitting a floor, then writes them back. A particle under the floor that is falling has
 * its downward speed halved (e.g. -4 becomes -2). One that is rising or still is placed at the
 * floor height.
 */
using UnityEngine;

public class ParticleFloorCollision : MonoBehaviour
{
    [SerializeField]
    private float floorHeight;
    [SerializeField]
    private ParticleSystem system;

    private int maxParticleAmount;
    ParticleSystem.Particle[] particles;

    // Start is called before the first frame update
    public void Start()
    {
        maxParticleAmount = system.maxParticles;
        // The buffer is sized once at Start from the particle cap, so GetParticles can fill it
        // each frame without allocating.
        particles = new ParticleSystem.Particle[maxParticleAmount];
    }

    public void OnDisable()
    {
        int count = system.GetParticles(particles);
        system.Clear(true);
        system.SetParticles(particles, count);
    }

    // Update is called once per frame
    public void Update()
    {
        int length = system.GetParticles(particles);
        
        for (int i = 0; i < length; ++i)
        {
            Vector3 worldPosition = transform.TransformPoint(particles[i].position);
            if (worldPosition.y < floorHeight)
            {
                if (particles[i].velocity.y < 0)
                {
                    particles[i].velocity = new Vector3(particles[i].velocity.x, particles[i].velocity.y * 0.5f, particles[i].velocity.z);
                }
                else
                {
                    particles[i].position = transform.InverseTransformPoint(new Vector3(worldPosition.x, floorHeight, worldPosition.z));
                }
            }
        }

        system.SetParticles(particles, length);
    }
}
