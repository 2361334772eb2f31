using UnityEngine;

/// <summary>
/// this object when touched by the car put it on the surface oily
/// </summary>
public class Oil : Obstacle {
    
    public RoadSurface surface;

    private ParticleSystem _splashParticles;
    private ParticleSystem.EmissionModule _splashParticlesEmission;
    private ParticleSystem.MinMaxCurve _curve;


    void Awake() {
        _splashParticles = transform.Find("SplashParticles").GetComponent<ParticleSystem>();
    }

    void Update() {
        
    }

    void OnTriggerEnter(Collider other) {

        if (other.CompareTag("Car")) {

            Car car = other.GetComponent<Car>();
			
            car.Oil(surface);
            _splashParticles.Stop();
            _splashParticles.Play();
        }
    }
}
