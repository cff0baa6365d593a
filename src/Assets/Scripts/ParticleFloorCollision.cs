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
        particles = new ParticleSystem.Particle[maxParticleAmount];
    }

    public void OnDisable()
    {
        system.GetParticles(particles);
        system.Clear(true);
        system.SetParticles(particles, maxParticleAmount);
    }

    // Update is called once per frame
    public void Update()
    {
        system.GetParticles(particles);

        int length = particles.Length;
        
        for (int i = 0; i < length; ++i)
        {
            if (transform.TransformPoint(particles[i].position).y < floorHeight)
            {
                if (particles[i].velocity.y < 0)
                {
                    particles[i].velocity = new Vector3(particles[i].velocity.x, particles[i].velocity.y * 0.5f, particles[i].velocity.z);
                }
                else
                {
                    particles[i].position = new Vector3(particles[i].position.x, floorHeight, particles[i].position.z);
                }
            }
        }

        system.SetParticles(particles, maxParticleAmount);
    }
}
