// A gift box of the Rewards scene: RewardInterface deals it its coins and index; its button opens it.
using UnityEngine;
using UnityEngine.UI;

public class RewardBox : MonoBehaviour
{
    public int coins;
    public int index;
    public Button BoxButton;

    public void OpenBox()
    {
        RewardInterface.instance.RewardBoxOpened(coins, index);
    }
}
