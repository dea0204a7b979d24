/*
 * Pulls the main camera's CarCameras rig in and down while this trigger overlaps Obstacle-tagged
 * objects, and restores the normal rig once none remain. Start and OnEnable queue OnStart, which
 * eases distance, height and pitch to the normal values. Entering snaps distance to the duck value
 * and eases height and pitch down. Leaving the last obstacle reverses this. Each new target stops
 * the running height and pitch coroutines before starting its own.
 */
using System.Collections;
using UnityEngine;

public class CameraDuck : MonoBehaviour
{
    CarCameras cam;
    /// <summary>
    /// Counts Obstacle colliders currently inside the trigger, so leaving one of two overlapping
    /// obstacles keeps the ducked view.
    /// </summary>
    int obstructors;
    //target rig camera values
    float duckDistance;
    float duckHeight;
    float duckPitch;
    //normal rig camera values
    float normDistance;
    float normHeight;
    float normPitch;

    /// <summary>
    /// Cleared for 1.5 s after a duck. Entries during that time only add to the count.
    /// </summary>
    bool canChangeCam = true;
    // The running height and pitch lerps, so a new duck or restore can stop them.
    Coroutine heightLerp, pitchLerp;


	public void Start ()
    {
        // Camera.main must carry CarCameras, because every lerp writes its fields.
        cam = Camera.main.GetComponent<CarCameras>();
        normDistance = 13.33f;
        normHeight = 6.5f;
        normPitch = -4.93f;
        duckDistance = 6f;
        duckHeight = 2.5f;
        duckPitch = -1f;

        StartCoroutine(OnStart());
    }

    IEnumerator OnStart()
    {
        // Unity runs OnEnable before Start, so this wait lets Start assign cam before OnStart
        // reads it.
        yield return new WaitForSeconds(0.05f);
        StartCoroutine(LerpDistance(cam.distance, normDistance));
        heightLerp = StartCoroutine(LerpHeight(cam.height, normHeight));
        pitchLerp = StartCoroutine(LerpPitch(cam.pitchAngle, normPitch));
    }

    void OnEnable()
    {
        StartCoroutine(OnStart());
    }

    IEnumerator OnTriggerEnter(Collider c)
    {
        if (c.gameObject.tag == "Obstacle")
        {
            obstructors++;
            if (canChangeCam == true)
            {
                canChangeCam = false;
                cam.distance = duckDistance;
                if (heightLerp != null) StopCoroutine(heightLerp);
                if (pitchLerp != null) StopCoroutine(pitchLerp);
                heightLerp = StartCoroutine(LerpHeight(cam.height, duckHeight));
                pitchLerp = StartCoroutine(LerpPitch(cam.pitchAngle, duckPitch));

                yield return new WaitForSeconds(1.5f);
                canChangeCam = true;
            }

        }

    }

    private void OnTriggerExit(Collider c)
    {
        if (c.gameObject.tag == "Obstacle")
        {
            if (obstructors > 0)
            {
                obstructors--;
            }

            if (obstructors < 1)
            {
                cam.distance = normDistance;
                if (heightLerp != null) StopCoroutine(heightLerp);
                if (pitchLerp != null) StopCoroutine(pitchLerp);
                heightLerp = StartCoroutine(LerpHeight(cam.height, normHeight));
                pitchLerp = StartCoroutine(LerpPitch(cam.pitchAngle, normPitch));
            }
        }
    }





    public IEnumerator LerpHeight(float from, float to)
    {
        // Steps a tenth of the gap every 0.025 s until the value passes the target. For example,
        // 6.5 to 2.5 gives steps of 0.4, about 0.25 s in all, and the last step can overshoot by
        // under one step. If the two values are equal, nothing happens.
        float difference = Mathf.Abs(from - to);
        float step = difference / 10;


        if (to > from)
        {
            while (cam.height < to)
            {
                cam.height += step;
                yield return new WaitForSeconds(0.025f);
            }
        }
        else if (to < from)
        {
            while (cam.height > to)
            {
                cam.height -= step;
                yield return new WaitForSeconds(0.025f);
            }
        }
    }

    public IEnumerator LerpDistance(float from, float to)
    {
        // Uses the same stepping as LerpHeight. Only OnStart runs it, because the trigger handlers
        // set distance directly.
        float difference = Mathf.Abs(from - to);
        float step = difference / 10;

        if (to > from)
        {
            while (cam.distance < to)
            {
                cam.distance += step;
                yield return new WaitForSeconds(0.025f);
            }
        }
        else if (to < from)
        {
            while (cam.distance > to)
            {
                cam.distance -= step;
                yield return new WaitForSeconds(0.025f);
            }
        }
    }

    public IEnumerator LerpPitch(float from, float to)
    {
        float difference = Mathf.Abs(from - to);
        // For example, from -4.93 to the duck value of -1 the step is 0.393.
        float step = difference / 10;

        if (to > from)
        {
            while (cam.pitchAngle < to)
            {
                cam.pitchAngle += step;
                yield return new WaitForSeconds(0.025f);
            }
        }
        else if (to < from)
        {
            while (cam.pitchAngle > to)
            {
                cam.pitchAngle -= step;
                yield return new WaitForSeconds(0.025f);
            }
        }
    }
}
