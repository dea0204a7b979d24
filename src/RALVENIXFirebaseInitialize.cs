using UnityEngine;

// Starts analytics once a run; each run is a session.
public class RALVENIXFirebaseInitialize : MonoBehaviour
{
    public static bool FirebaseDependenciesChecked;

    void Awake()
    {
        if (FirebaseDependenciesChecked)
        {
            return;
        }
        // The stand-in SDK has no dependencies to check or fix.
        FirebaseDependenciesChecked = true;
        RALVENIXGameConstants.SessionCounter++;
    }
}
