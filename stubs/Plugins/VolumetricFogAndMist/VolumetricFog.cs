// Stand-in for Volumetric Fog & Mist's VolumetricFog component: draws nothing; keeps whether it is on and the character
// the fog clears around. instance is the fog the scene holds (null when it holds none).
using UnityEngine;

namespace VolumetricFogAndMist
{
    public class VolumetricFog : MonoBehaviour
    {
        static VolumetricFog current;
        public GameObject character;

        public static VolumetricFog instance
        {
            get
            {
                if (!current) current = FindObjectOfType<VolumetricFog>();
                return current;
            }
        }

        void Awake() { if (!current) current = this; }
        void OnDestroy() { if (current == this) current = null; }
    }
}
