/*
 * Runs a time-trial relay over the cars array. carchanging(i) makes car i the driven car and
 * points the game manager and camera at it. It adds timers[i] to the remaining time, and the
 * camera proxy glides over to the new car. Every other car is frozen, and the one before it is
 * hidden two seconds later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TimeTrail : MonoBehaviour {

    public GameObject[] cars;
    public CarCameras cam;
    public float time = 5f;
    public int[] timers;
    public Tag tag;
    int timetoadd;
    GameObject carobj;
    // Use this for initialization
    void Start () {
        // The trial always begins with the first car.
        carchanging(0);
    }
	
    public void carchanging(int i)
    {
        for (int j = 0; j < cars.Length; j++)
        {
            if (j == i)
            {
                // The time limit becomes time left plus this car's bonus; with 30 seconds left and
                // timers[1] = 20, maxTimeInSeconds becomes 50.
                timetoadd = 0;
                cars[j].SetActive(true);
                cars[j].GetComponent<Rigidbody>().isKinematic = false;
                cars[j].GetComponent<VehicleControl>().enabled = true;

                GamePlayManager.gameManager.myCar = cars[j].GetComponent<VehicleControl>();
                GamePlayManager.gameManager.myCarRigidbody = cars[j].GetComponent<Rigidbody>();

                GamePlayManager.gameManager.chagecarfortimetrial(cars[j]);
                GamePlayManager.gameManager.timer = 0;
                GamePlayManager.gameManager.maxTimeInSeconds = GamePlayManager.gameManager.timeRemaining + timers[j];
                
                cam.startUpdatingCamera = true;

                StartCoroutine(tag.LerpToVehicle(cars[i].transform));
            }
            else
            {
                // Cars other than the active one become kinematic with their control disabled;
                // only car i - 1 is also hidden, and the rest stay visible.
                cars[j].GetComponent<Rigidbody>().isKinematic = true;
                cars[j].GetComponent<VehicleControl>().enabled = false;
                if (j == i - 1)
                {
                    carobj = cars[j];
                    // The camera leaves the car that is hidden and follows the next one, as SwitchCar's cars do.
                    cam.ResetCamPos();
                    // Each switch hides its own car, so a second switch within two seconds hides both.
                    StartCoroutine(carDisapear(carobj));
                }
            }
        }


    }
    
    /// <summary>
    /// Hides the given car after two seconds.
    /// </summary>
    IEnumerator carDisapear(GameObject carobj)
    {
        yield return new WaitForSeconds(2f);
        carobj.SetActive(false);
        StopCoroutine("carDisapear");
    }

    /// <summary>
    /// Sets startUpdatingCamera after waiting time seconds.
    /// </summary>
    IEnumerator startupdatingin()
    {
        Debug.Log("in the coroutine");
        yield return new WaitForSeconds(time);
        cam.startUpdatingCamera = true;
        StopCoroutine("startupdatingin");
    }
}
