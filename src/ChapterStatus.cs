/*
 * Shows a chapter tile as unlocked or locked, depending on whether the PlayerPrefs int under
 * playerprefs_name is 1. An unlocked tile hides the lock, shows the star image and writes an
 * achieved/total count. A locked tile shows the lock and the stars needed. The toast is hidden at
 * Start; showtoast shows it for a given time and HideToast hides it at once.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ChapterStatus : MonoBehaviour
{
    public string playerprefs_name;

    public GameObject lockImage;
    public GameObject starImage;

    public GameObject toast;
    public Text[] lockcondition;

    public GameObject blip;
    public GameObject lockStatus;

    int _totalstars;

    int stars_required;
    public int totalStarsForThisChapter = 60;
    int Stars_achived;
    bool isLicence;
    public GameObject lockStar;

    void Start()
    {
        if (!isLicence)
        {
            // GetInt returns 0 for a key never saved, so such a chapter shows as locked.
            if (PlayerPrefs.GetInt(playerprefs_name) == 1)
            {
                lockImage.SetActive(false);
                // lockcondition[0] carries the count in both states. The locked branch also writes
                // lockcondition[1], so the array needs two entries for locked tiles.
                lockcondition[0].text = Stars_achived.ToString() + "/" + totalStarsForThisChapter;
                starImage.SetActive(true);
                if (lockStar != null)
                {
                    lockStar.SetActive(false);
                }
                // The chapter keyed "unlockFree" additionally hides lockStatus when unlocked.
                if(playerprefs_name == "unlockFree")
                {
                    lockStatus.SetActive(false);
                }
            }
            else
            {
                lockImage.SetActive(true);
                starImage.SetActive(false);
                lockcondition[1].text = "NEED " + stars_required;
                lockcondition[0].text = stars_required.ToString();
                if (lockStar != null)
                {
                    lockStar.SetActive(true);
                }
            }

            toast.SetActive(false);
        }
        else
        {
            lockcondition[0].text = Stars_achived.ToString() + "/" + totalStarsForThisChapter;
        }
    }


    void OnEnable()
    {

    }


    /// <summary>
    /// True while showtoast has the toast visible, false after it or HideToast hides it. Nothing in
    /// this class reads it.
    /// </summary>
    bool endcoroutine;

    IEnumerator showtoast(float time)
    {
        toast.SetActive(true);
        endcoroutine = true;
        yield return new WaitForSeconds(time);
        toast.SetActive(false);
        endcoroutine = false;
        StopCoroutine("showtoast");
    }

    public void HideToast()
    {
        // A showtoast that is still waiting will hide the toast again when its time runs out.
        endcoroutine = false;
        toast.SetActive(false);
    }
}
