using UnityEngine;

public class AudioManager : MonoBehaviour
{
    public static AudioManager instance;

    // Background music; a level plays one of these at random.
    public AudioClip[] BGAudio;

    void Awake()
    {
        if (!instance)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }
}
