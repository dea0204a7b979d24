// The level's weather (rain) emitters, switched on and off by StartStopParticles zones.
using UnityEngine;

public class WeatherParticles : MonoBehaviour
{
    public ParticleEmitter[] myParticles;
}
