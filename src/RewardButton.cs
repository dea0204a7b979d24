/*
 * Drives a menu button that opens the additive Rewards scene. Twice a second it polls the shared
 * RewardSystem and shows the countdown while no reward is ready. Once either the interval reward
 * or the video reward is ready, it swaps to the available sprite and shows the blip. Clicking
 * loads the scene only when some network is reachable; otherwise it shows the no-internet dialog.
 */
using GameFramework.GameObjects.Components;
using GameFramework.UI.Dialogs.Components;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class RewardButton : MonoBehaviour
{
    Button _button;
    public Image blip;
    public Text timer;
    public Sprite availableImage;
    Sprite originalImage;
    private void Awake()
    {
        _button = GetComponent<Button>();
        // The starting sprite is cached so it can be restored whenever the reward stops being
        // available.
        originalImage = _button.image.sprite;
        _button.onClick.AddListener(OpenRewardScreen);
    }

    private void Start()
    {
        // Polls by method name every 0.5 s after a 0.1 s delay, so renaming UpdateRewardButton
        // silently stops the polling.
        InvokeRepeating("UpdateRewardButton", .1f, .5f);
    }

    void UpdateRewardButton()
    {
        // Does nothing until the RewardSystem singleton exists.
        if (RewardSystem.instance)
        {
            var time = RewardSystem.instance.GetRemainingTime();
            RewardSystem.instance.CheckifRewardsAvailable();
            timer.text = string.Format("{0:D2}:{1:D2}:{2:D2}", time.Hours, time.Minutes, time.Seconds);
            timer.gameObject.SetActive(!(RewardSystem.instance.isRewardAvailable || RewardSystem.instance.isRewardAvailablebyVideo));
            _button.image.sprite = (RewardSystem.instance.isRewardAvailable || RewardSystem.instance.isRewardAvailablebyVideo) ? availableImage : originalImage;
            blip.gameObject.SetActive((RewardSystem.instance.isRewardAvailable || RewardSystem.instance.isRewardAvailablebyVideo));
        }
    }
    void OpenRewardScreen()
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            // The source is recorded before loading so the reward screen can read it for its
            // multiplier and analytics.
            RALVENIXGameConstants.rewardsystemClickedFrom = "end_screen";
            SceneManager.LoadScene("Rewards", LoadSceneMode.Additive);
        }
        else
        {
            DialogManager.Instance.Show("NoInternetPopup", null, "NoInternetPopup.Title", null, "NoInternetPopup.Message", null, null, null, null, DialogInstance.DialogButtonsType.Ok);
        }
    }


}
