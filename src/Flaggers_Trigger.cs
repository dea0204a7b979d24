/*
 * Starts every listed flagger animator when a collider tagged "Car" enters; Start also caches the
 * player's car from the game manager.
 */
using UnityEngine;
using UnityEngine.Video;
using UnityEngine.UI;
using Prime31;

public class Flaggers_Trigger : MonoBehaviour
{
    public Animator[] allFlaggerAnimators;

    VehicleControl vCar;
    float timer;

    public string reasonFollowed = "Flagger followed!";
    public string reasonNotFollowed = "Flagger not followed!";
    void Start()
    {
        vCar = GamePlayManager.gameManager.myCar;
    }
    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "Car")
        {
            for (int i = 0; i < allFlaggerAnimators.Length; i++)
            {
                allFlaggerAnimators[i].enabled = true;
            }
        }
    }
}
