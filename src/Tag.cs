/*
 * Moves this object, a camera proxy, from where it is onto a vehicle. The CarCameras follows the
 * proxy during the glide and is handed the vehicle when the glide ends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Tag : MonoBehaviour {

    public CarCameras cam;
    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public IEnumerator LerpToVehicle(Transform to)
    {
        cam.Target = transform;
        StartCoroutine(LerpHeight(cam.height, 10f));
        float speed = 1;
        // Glides until the proxy is within 0.25 of the vehicle.
        while (Vector3.Distance(transform.position, to.position) >= 0.25f)
        {
            // The Lerp factor grows by 0.2 every step, so the glide speeds up as it nears the
            // vehicle.
            transform.position = Vector3.Lerp(transform.position, to.position, speed * Time.deltaTime);
            transform.rotation = Quaternion.Lerp(transform.rotation, to.rotation, speed * Time.deltaTime);
            speed += 0.2f;
            yield return new WaitForSeconds(0.01f);
        }
        cam.Target = to;

    }

    /// <summary>
    /// Moves cam.height toward to in ten equal steps, 0.025 seconds apart; from 4 to 10 each step
    /// is 0.6. The loop stops at the first value at or past to, so with an uneven step the height
    /// can end slightly beyond it.
    /// </summary>
    public IEnumerator LerpHeight(float from,float to)
    {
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
}
