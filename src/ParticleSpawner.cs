// The level-up panel's particle effect: the particle it spawned, which the bonus button clears.
using UnityEngine;

public class ParticleSpawner : MonoBehaviour
{
    public GameObject spawnedParticle;
}
