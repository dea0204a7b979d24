// The free-drive HUD coin: shows the coins a collected star paid and plays its coin animation.
using UnityEngine;
using UnityEngine.UI;

public class FreeDriveCoin : MonoBehaviour
{
    public static FreeDriveCoin instance;

    public Text coinText;
    public Animator coinAnimator;

    void Awake()
    {
        instance = this;
    }

    public void PlayCoinAnimation()
    {
        coinText.text = "+" + RALVENIXGameConstants.FreeDriveCoinValue;
        coinAnimator.Play("CoinAnim");
    }
}
