using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// This is the class that handle all the changes within the level select menu.
/// </summary>
public class LevelSelectionAnim : MonoBehaviour {

    /// <summary>
    /// Sliding level pages. Only one panel is meant to stay active once a slide finishes.
    /// </summary>
    public GameObject[] panels;
    private int currentPanel;
    public Button left, right;
    public static bool swipeenable;
    public int panelNum;
    public bool isBasement;
    public bool isCartest;
    public bool isCity;
    public bool isSnow;
    public bool isRain;
    public bool isRoadSigns;
    public bool isNewCity1;
    public bool isNewCity2;
    public bool isNewCity3;
    /// <summary>
    /// Static, so every LevelSelectionAnim instance shares one lock. A slide on any menu blocks the
    /// others until HidePanel (or OnDisable, for a slide cut short) resets it.
    /// </summary>
    public static bool canSwitch = true;
    // Use this for initialization
    void Start () {

    }

    /// <summary>
    /// Each menu type restores its last shown page from its own PlayerPrefs key, with 0 as the
    /// default when the key is missing.
    /// </summary>
    void OnEnable()
    {

        // Resets the time scale first, because HidePanel waits in scaled time and would never
        // finish with a time scale of 0.
        Time.timeScale = 1.0f;
        
        if (isBasement)
        {
            OpenPanel(PlayerPrefs.GetInt("status2", 0));
            panelNum = PlayerPrefs.GetInt("status2");

        }
        else if (isCartest)
        {
            OpenPanel(PlayerPrefs.GetInt("status3", 0));
            panelNum = PlayerPrefs.GetInt("status3");
        }
        else if (isCity)
        {
            OpenPanel(PlayerPrefs.GetInt("status4", 0));
            panelNum = PlayerPrefs.GetInt("status4");
        }
        else if (isSnow)
        {
            OpenPanel(PlayerPrefs.GetInt("status5", 0));
            panelNum = PlayerPrefs.GetInt("status5");
        }
        else if (isRain)
        {
            OpenPanel(PlayerPrefs.GetInt("status6", 0));
            panelNum = PlayerPrefs.GetInt("status6");
        }
        else if (isRoadSigns)
        {
            OpenPanel(PlayerPrefs.GetInt("status7", 0));
            panelNum = PlayerPrefs.GetInt("status7");
        }
        else if (isNewCity1)
        {
            OpenPanel(PlayerPrefs.GetInt("status8", 0));
            panelNum = PlayerPrefs.GetInt("status8");
        }
        else if (isNewCity2)
        {
            OpenPanel(PlayerPrefs.GetInt("status9", 0));
            panelNum = PlayerPrefs.GetInt("status9");
        }
        else if (isNewCity3)
        {
            OpenPanel(PlayerPrefs.GetInt("status10", 0));
            panelNum = PlayerPrefs.GetInt("status10");
        }
        else
        {
            OpenPanel(PlayerPrefs.GetInt("status", 0));
            panelNum = PlayerPrefs.GetInt("status");
        }
    }

    /// <summary>
    /// panelNum only changes when the step stays in range and no slide is running, so it follows
    /// the panel shown. For example, with 5 panels it runs from 0 to 4.
    /// </summary>
    public void Leftbutton()
    {
        if (panelNum > 0 && canSwitch)
        {
            panelNum--;
            OpenPanel(panelNum);
        }
    }

    public void RightBtn()
    {
        if (panelNum < panels.Length - 1 && canSwitch)
        {
            panelNum++;
            Debug.Log("next panel");
            OpenPanel(panelNum);
        }
    }

    /// <summary>
    /// Make right and left buttons available or not based on the current panel
    /// </summary>
    public void buttonEnable()
    {
        // Checks the first page before the last one, so a single panel leaves right enabled and
        // left disabled.
        if (currentPanel == 0)
        {
            right.interactable = true;
            left.interactable = false;
        }
        else if (currentPanel == panels.Length - 1)
        {
            right.interactable = false;
            left.interactable = true;
        }
        else
        {
            right.interactable = true;
            left.interactable = true;
        }
    }
    /// <summary>
    /// Opens the panel.
    /// </summary>
    /// <param name="n">Panel Number.</param>
    public void OpenPanel(int n)
    {
        string In = "slideInLeft";
        string Out = "SlideOutRight";


        // Does nothing while a slide is running or when n is already shown, but the buttons are
        // still refreshed.
        if (currentPanel != n && canSwitch)
        {
            canSwitch = false;
            // Moving to a higher index slides the new page in from the right and the old one out
            // to the left.
            if (n > currentPanel)
            {
                In = "slideInRight";
                Out = "slideOutLeft";
            }

            // The target is activated before its Animator plays, because an inactive object does
            // not animate.
            panels[n].SetActive(true);
            panels[currentPanel].GetComponent<Animator>().Play(Out);
            panels[n].GetComponent<Animator>().Play(In);
            // Uses the old index captured here, before currentPanel is overwritten on the next
            // line.
            StartCoroutine(HidePanel(currentPanel));
            currentPanel = n;
        }

        //Method that changes active button
        buttonEnable();
    }
    IEnumerator HidePanel(int n)
    {
        // 0.3 seconds should cover the slide clip length. If this is shorter than the clip, the
        // outgoing panel vanishes mid-slide.
        yield return new WaitForSeconds(0.3f);
        swipeenable = true;
        panels[n].SetActive(false);
        canSwitch = true;
    }

    /// <summary>
    /// Disabling stops HidePanel, so a slide cut short ends here as HidePanel would end it.
    /// </summary>
    void OnDisable()
    {
        for (int i = 0; i < panels.Length; i++)
        {
            if (i != currentPanel) panels[i].SetActive(false);
        }
        canSwitch = true;
    }
}
