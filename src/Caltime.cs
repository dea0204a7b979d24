/*
 * At Start, computes a value from maxTimeInSeconds, besttime and currentDamage and only logs it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Caltime : MonoBehaviour {

    public int maxTimeInSeconds;
    int timeRemaining;
    public int currentDamage;
    public int besttime;

	void Start () {
        timeRemaining = maxTimeInSeconds - besttime;
        float result = 0;

        int maxtime = maxTimeInSeconds;
        // This reduces to besttime.
        int record = maxTimeInSeconds - timeRemaining;
        int remainingMedals = 3 -currentDamage;

        // Example: max 100, best 25 and damage 1 give (1 - sqrt(0.25)) / (1 + 0.35 * 2) = 0.5 /
        // 1.7 ≈ 0.294.
        result = ((1f - Mathf.Sqrt((float)record / maxtime)) / (1f + 0.35f * (remainingMedals)));

        Debug.Log("ideal time:" + result);



    }

}
