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
            // The volume (0 when muted) chosen in Settings on an earlier run.
            AudioListener.volume = PlayerPrefs.GetFloat("Volume", 1f);
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }
}
