/*
 * Pages through tutorialPages, using counter as the shown index from 0. Each call keeps the step
 * inside the array, updates both buttons and activates only the page at counter.
 */
using UnityEngine;
using UnityEngine.UI;
public class Tutorials : MonoBehaviour
{
    public GameObject[] tutorialPages;
    int counter;
    public Button prevButton, nextButton;
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    public void ShowNextTutorial()
    {
        // On the last page the index stays put, so extra clicks just redraw it.
        if (counter < tutorialPages.Length - 1)
        {
            counter++;
        }
        // Checked after the step, so arriving at the last page, e.g. index 2 of 3 pages, disables
        // Next at once.
        if (counter == tutorialPages.Length - 1)
        {
            nextButton.interactable = false;
        }
        prevButton.interactable = true;
        for (int i = 0; i < tutorialPages.Length; i++)
        {
            if (i == counter)
            {
                tutorialPages[i].SetActive(true);
            }
            else
            {
                tutorialPages[i].SetActive(false);
            }
        }
    }


    public void ShowPrevTutorial()
    {
        if (counter > 0)
        {
            counter--;
        }
        // Checked after the step, so returning to page 0 disables Prev at once; Next is always
        // re-enabled.
        if (counter == 0)
        {
            prevButton.interactable = false;
        }
        nextButton.interactable = true;
        for (int i = 0; i < tutorialPages.Length; i++)
        {
            if (i == counter)
            {
                tutorialPages[i].SetActive(true);
            }
            else
            {
                tutorialPages[i].SetActive(false);
            }
        }
    }
}
