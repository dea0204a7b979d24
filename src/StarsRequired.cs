/*
 * Hides this marker when it is the Lambo marker and the PlayerPrefs key car4 holds 1, checking on
 * enable and again in Start. Start also writes starsRequiredForThisCar into the Text of the first
 * child.
 */
using UnityEngine;
using UnityEngine.UI;

public class StarsRequired : MonoBehaviour
{
    public int myCarNumber;
    int starsRequiredForThisCar;
    public bool isPorscheStars, isMiniTruckStars, isMercStars, isCadillacStars, isLamboStars;
    // Use this for initialization
    public void OnEnable()
    {
        if (isLamboStars)
        {
            // GetInt returns 0 for a missing key, so the marker stays visible until car4 is saved
            // as 1.
            if (PlayerPrefs.GetInt("car4") == 1)
            {
                gameObject.SetActive(false);
            }
        }
    }


    public void Start()
    {
        // Needs a first child that carries a Text component.
        transform.GetChild(0).GetComponent<Text>().text = starsRequiredForThisCar.ToString();
        if (isLamboStars)
        {
            if (PlayerPrefs.GetInt("car4") == 1)
            {
                gameObject.SetActive(false);

            }
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void LogMyFlurry()
    {
    }
}
