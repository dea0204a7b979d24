// The end screen's chapter reward popup: the instance that the screen asks whether the popup is up, so the ad banner stays off over it.
using UnityEngine;

public class ShowChapterRewardPopup : MonoBehaviour
{
    public static ShowChapterRewardPopup Instance;
    public bool isPopUpShowing;

    void Awake()
    {
        Instance = this;
    }
}
