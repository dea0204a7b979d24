using UnityEngine;
using UnityEngine.Events;

// Raises BackButtonPressed for a screen's back button (BackButton) and for Android's back key (Escape).
public class RALVENIXBackButtonHelper : MonoBehaviour
{
    public static UnityEvent BackButtonPressed = new UnityEvent();

    static RALVENIXBackButtonHelper instance;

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

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            BackButtonPressed.Invoke();
        }
    }
}
