// The Menu's progression panel: its free-gift part shows the claim button while a gift is ready, else "collected".
using UnityEngine;

public class LevelProgrssionPanel : MonoBehaviour
{
    public static LevelProgrssionPanel instance;
    public GameObject FreeGiftPanel;
    public GameObject ClaimButton;
    public GameObject CollectedText;

    void Awake()
    {
        instance = this;
    }

    // Follows RewardSystem; RewardInterface also sets the two as it closes over this panel.
    void Update()
    {
        bool ready = RewardSystem.instance && (RewardSystem.instance.isRewardAvailable || RewardSystem.instance.isRewardAvailablebyVideo);
        ClaimButton.SetActive(ready);
        CollectedText.SetActive(!ready);
    }
}
