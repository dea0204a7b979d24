/*
 * Decides when the player's car has parked in this spot. It reports to GamePlayManager through
 * Parked after setting notificationTime and invoking VehicleParked. Start looks up the Game
 * Manager object, and Awake picks up a CheckPoint child. fullParked is a polling coroutine: it
 * reads the car's heading and the checks count, accepts when the heading is in the range chosen by
 * the direction flags, and restarts itself after 0.1 s. SingleColliderPark instead checks once,
 * comparing the car's heading with this spot's own rotation and requiring low speed. For
 * checkpoint spots, Update keeps the CheckPoint turned toward the camera.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using GameFramework.Localisation.ObjectModel;
using UnityEngine;
using UnityEngine.Events;

public class MainParker : MonoBehaviour
{
    private int checkpoints;

    /// <summary>
    /// fullParked treats 4 as fully in for ordinary spots and 1 for checkpoint spots. It reads this
    /// value but never changes it.
    /// </summary>
    public int checks;
    public int notificationTimer = 5;
    /// <summary>
    /// True arms a single report. The ordinary branches of fullParked set it false after reporting,
    /// so continued polling does not report again.
    /// </summary>
    public bool noVelo;

    public int myParkingNumber;

    public LocalisableText NotificationMessage;
    /// <summary>
    /// Only the first of CheckDirection, checkDirection2 and checkDirection3 that is true is used,
    /// in that order. minAngle and maxAngle apply only to CheckDirection.
    /// </summary>
    public bool CheckDirection;
    public bool checkDirection2;
    public bool checkDirection3;
    public int minAngle;
    public int maxAngle;
    public GameObject cameraBtn;
    public bool _checkpoint;
    public bool isEndSpot;
    public bool showReversePointer;
    public GameObject tickMark;
    public GameObject reversePoint;
    public GameObject refrence_for_compass;
    private Transform target;
    private GamePlayManager gm;
    public GameObject myCheckPoint;
    public bool hadBlinkAnimation;
    private bool changedCam;
    public GameObject[] ParkObj;
    public bool reverseDirection;

    /// <summary>
    /// The localised message, formatted and upper-cased, that every report passes to Parked.
    /// </summary>
    public string notificationText
    {
        get
        {
          return  NotificationMessage.FormatValue().ToUpper();
        }
    }
	
    public UnityEvent VehicleParked;

    private void Start()
    {
        if (GameObject.Find("Game Manager"))
        {

            gm = GameObject.Find("Game Manager").GetComponent<GamePlayManager>();

        } else
        {
            Debug.LogError("Main Parker cannot find the Game Manager.");
        }
    }

    private void ShowRevMark()
    {
        if (showReversePointer)
        {
            if (reversePoint != null)
            {
            }
        }
    }


    private void Awake()
    {
        // A camera button marks the spot as having the blink animation.
        if (cameraBtn != null)
        {
            hadBlinkAnimation = true;
        }
        if (transform
            .Find("CheckPoint") != null)
        {
            myCheckPoint = transform.Find("CheckPoint").gameObject;
        }
        // Checkpoint spots need a CheckPoint child with an Animator, because Awake disables it
        // here.
        if (_checkpoint && myCheckPoint != null)
        {
            myCheckPoint.GetComponent<Animator>().enabled = false;
        }
    }

    public IEnumerator fullParked()
    {
        float carHeading = 0;
        if (GamePlayManager.gameManager.myCarRigidbody != null)
        {
            carHeading = GamePlayManager.gameManager.myCarRigidbody.gameObject.transform.eulerAngles.y;
        }
        
        if (CheckDirection)
        {
            // && binds tighter than ||, and the heading is in [0, 360). With min 300 and max 60
            // this accepts 1–59 or 301–359, while exactly 0 fails both tests.
            if (carHeading > 0 && carHeading < maxAngle ||
                carHeading < 360 && carHeading > minAngle)
            {
                // If checks is not 4 here, nothing restarts the coroutine, so polling ends until
                // fullParked is started again.
                if (checks == 4)
                {
                    if (noVelo)
                    {
                        gm.notificationTime = notificationTimer;
                        VehicleParked.Invoke();
                        RALVENIXGameConstants.SelectedInstructorMood = "Happy";
                        gm.Parked(myParkingNumber, notificationText, false);

                        noVelo = false;
                    }
                    yield return new WaitForSeconds(0.1f);
                    // Each restart is a fresh coroutine, so polling continues only while the
                    // heading stays in range and checks stays 4.
                    StartCoroutine(fullParked());
                }
            } else if (checks == 4 && noVelo)
            {
                gm.notificationTime = notificationTimer;
                UIManager.ui.ShowNotificationPanel(
                    "HEY! YOU NEED TO PARK IN REVERSE ONLY.", true);

                
            }
        }
        else if (checkDirection2)
        {
            // This is within 30 degrees of 180, excluding the bounds.
            if (carHeading > 150 && carHeading < 210)
            {
                if (checks == 4)
                {
                    if (noVelo)
                    {
                        gm.notificationTime = notificationTimer;
                        VehicleParked.Invoke();
                        RALVENIXGameConstants.SelectedInstructorMood = "Happy";
                        gm.Parked(myParkingNumber, notificationText, false);
                        noVelo = false;
                    }
                    yield return new WaitForSeconds(0.1f);
                    StartCoroutine(fullParked());
                }
            }else if (checks == 4 && noVelo)
            {
                gm.notificationTime = notificationTimer;
                UIManager.ui.ShowNotificationPanel(
                    "HEY! YOU NEED TO PARK IN REVERSE ONLY.", true);

                
            }
        }
        else if (checkDirection3)
        {
            // This is within 80 degrees of 180, excluding the bounds.
            if (carHeading > 100 && carHeading < 280)
            {
                if (checks == 4)
                {
                    if (noVelo)
                    {
                        gm.notificationTime = notificationTimer;
                        VehicleParked.Invoke();
                        RALVENIXGameConstants.SelectedInstructorMood = "Happy";
                        gm.Parked(myParkingNumber, notificationText, false);
                        noVelo = false;
                    }
                    yield return new WaitForSeconds(0.1f);
                    StartCoroutine(fullParked());
                }
            }else if (checks == 4 && noVelo)
            {
                gm.notificationTime = notificationTimer;
                UIManager.ui.ShowNotificationPanel(
                    "HEY! YOU NEED TO PARK IN REVERSE ONLY.", true);

                
            }
        }
        else if (checks == 4 && !_checkpoint)
        {
            if (noVelo)
            {
                gm.notificationTime = notificationTimer;
                VehicleParked.Invoke();
                RALVENIXGameConstants.SelectedInstructorMood = "Happy";
                gm.Parked(myParkingNumber, notificationText, false);
                


                if (cameraBtn != null)
                {
                	print("forced back cam from here");
                    // changedCam lets NormalCam be forced only once per spot, across both
                    // fullParked and SingleColliderPark.
                    if (!changedCam)
                    {
                        Camera.main.GetComponent<CarCameras>().NormalCam();
                        changedCam = true;
                    }
                    cameraBtn.GetComponent<Animator>().enabled = true;
                    cameraBtn.GetComponent<Animator>().Play("reverse cam anim");
                    cameraBtn.SendMessage("StartIenumeratoe");
                }
                noVelo = false;

            }
            yield return new WaitForSeconds(0.1f);
            StartCoroutine(fullParked());
            
        }
        else if (_checkpoint && checks == 1)
        {
            if (isEndSpot)
            {
                // The end spot completes only below 0.4 speed and keeps polling until the car is
                // that slow; once it has completed, the polling ends.
                if (gm.myCarRigidbody.velocity.magnitude < 0.4f)
                {
                    Debug.Log("touch down");

                    gm.notificationTime = notificationTimer;
                    VehicleParked.Invoke();
                    // Checkpoint spots pass true as the last argument to Parked; ordinary spots
                    // pass false.
                    gm.Parked(myParkingNumber,notificationText, true);
                    yield break;
                }
                yield return new WaitForSeconds(0.1f);
                StartCoroutine(fullParked());
            }
            else if (!isEndSpot)
            {
                // A non-end checkpoint reports as soon as checks is 1, with no speed, heading or
                // noVelo test. It does not repeat.
                if (tickMark != null)
                {
                    tickMark.SetActive(true);
                    tickMark.SendMessage("showTickMark");
                }
                
                if (cameraBtn != null)
                {
                	print("forced back cam from here");
                    if (!changedCam)
                    {
                        Camera.main.GetComponent<CarCameras>().NormalCam();
                        changedCam = true;
                    }
                    cameraBtn.GetComponent<Animator>().Play("pingpong2");
                    cameraBtn.SendMessage("StartIenumeratoe");
                }
                gm.notificationTime = notificationTimer;
                VehicleParked.Invoke();
                gm.Parked(myParkingNumber, notificationText, true);
                yield return null;
            }
        }
    }

    public void SingleColliderPark()
    {
        if (reverseDirection)
        {
            float carHeading = GamePlayManager.gameManager.myCarRigidbody.transform.eulerAngles.y;
            float spotHeading = transform.eulerAngles.y;
            Debug.Log("a " + carHeading + " b " + spotHeading);
            // The car's heading must be 60 to 120 degrees above the spot's; a spot at 90 accepts a
            // car at 151 to 209, and one at 300 a car at 1 to 59 (the headings wrap at 360).
            if (Mathf.DeltaAngle(spotHeading, carHeading) > 60 && Mathf.DeltaAngle(spotHeading, carHeading) < 120)
            {
                // A car that is too fast gets no report and no retry from this call.
                if (gm.myCarRigidbody.velocity.magnitude < 0.4f)
                {
                    gm.notificationTime = notificationTimer;
                    VehicleParked.Invoke();
                    gm.Parked(myParkingNumber, notificationText, false);	
                }
            }
            else
            {
                // A wrong heading shows the notice whatever the speed.
                UIManager.ui.ShowNotificationPanel(
                "Hey! You need to park in reverse only.", true);
            }
        }
        else
        {
            if (gm.myCarRigidbody.velocity.magnitude < 0.4f)
            {
                Debug.Log("touch down");

                gm.notificationTime = notificationTimer;
                VehicleParked.Invoke();
                gm.Parked(myParkingNumber, notificationText, false);
            }
        }
        // The camera handling runs on every call, whether or not the park was accepted.
        if (cameraBtn != null)
        {
        	print("forced back cam from here");
            if (!changedCam)
            {
                Camera.main.GetComponent<CarCameras>().NormalCam();
                changedCam = true;
            }
            cameraBtn.GetComponent<Animator>().enabled = true;
            cameraBtn.GetComponent<Animator>().Play("reverse cam anim");
            cameraBtn.SendMessage("StartIenumeratoe");
        }
    }


    private IEnumerator stopanim()
    {
        yield return new WaitForSeconds(5f);
        cameraBtn.GetComponent<Animator>().StopPlayback();
    }

    public void AIwin()
    {
        // Once levelEnd is set, a late AI win cannot turn the result into a loss.
        if (!GamePlayManager.levelEnd)
        { 
            gm.currentGameState = GamePlayManager.AllGameStates.GAMELOSE;
        }
    }

    private void Update()
    {
        if (target == null)
        {
            if (GamePlayManager.gameManager.myCar)
            {
                target = GamePlayManager.gameManager.myCar.transform;
            
            }
        }
        if (_checkpoint)
        {
            Vector3 targetPostition = Camera.main.transform.position;
            targetPostition.y = transform.position.y;
            Quaternion _rotation = Quaternion.LookRotation(targetPostition - transform.position);
            // Slerp clamps its fraction to 1, and at 60 fps 500 × deltaTime is about 8.3, so the
            // CheckPoint faces the camera at once.
            myCheckPoint.transform.rotation = Quaternion.Slerp(transform.rotation, _rotation, 500 * Time.deltaTime);
        }
    }
}
