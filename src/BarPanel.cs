/*
 * Shows a level by switching each child Image of BarsPanel between an on sprite and an off sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class BarPanel : MonoBehaviour
{
    public GameObject BarsPanel;

    Image[] Bars;

    public Sprite BarOn;
    public Sprite BarOff;

    // Use this for initialization
    void Start()
    {
        Bars = BarsPanel.GetComponentsInChildren<Image>();
    }

    /// <summary>
    /// With five bars, value 3 lights the first three. A value above the bar count changes nothing,
    /// and zero or below turns all bars off.
    /// </summary>
    public void SetBars(int value)
    {
        if (value > Bars.Length)
        {
            return;
        }

        for (int i = 0; i < Bars.Length; i++)
        {
            if (i < value)
            {
                Bars[i].sprite = BarOn;
            }
            else
            {
                Bars[i].sprite = BarOff;
            }
        }
    }
}
