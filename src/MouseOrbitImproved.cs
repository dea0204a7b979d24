/*
 * Orbits the camera, or turns a platform, around a target while the mouse is dragged. Update turns
 * the drag into a per-frame delta, clamps it, and adds it to the yaw x and pitch y. It builds a
 * rotation from them and places the transform at distance behind target. ResetPos restores the
 * starting local transform and reruns Start.
 */
using UnityEngine;

[AddComponentMenu("Camera-Control/Mouse Orbit with zoom")]
public class MouseOrbitImproved : MonoBehaviour
{
    public Transform target;
	public Transform garageBaseObject;
    public float distance = 5.0f;
    public float xSpeed = 120.0f;
    public float ySpeed = 120.0f;
    private Rigidbody rigidbody;
    public float yMinLimit = -20f;
    public float yMaxLimit = 80f;
    public float distanceMin = .5f;
    public float distanceMax = 15f;
    /// <summary>
    /// Accumulated yaw (x) and pitch (y) in degrees; pitch stays within yMinLimit..yMaxLimit.
    /// </summary>
    private float x = 0.0f;
    private float y = 0.0f;
    /// <summary>
    /// Per-frame drag, doubled from the raw mouse motion; it keeps its last value between drags.
    /// </summary>
    Vector3 delta = Vector3.zero;
    Vector3 lastPos = Vector3.zero;
    public bool canRotate;
    private Quaternion rotation;
    public Transform center;
    public Transform rotationCenter;
    public bool rotatePlatform;
    public Transform platform;
    /// <summary>
    /// Offset from the target, eased toward (0, 0, -distance) each frame so that changes to
    /// distance settle smoothly.
    /// </summary>
    Vector3 negDistance;
    Vector3 position;
    Vector3 originalPos;
    Vector3 originalRot;
    // Use this for initialization
    void Start()
    {
        negDistance = new Vector3(0.0f, 0.0f, -distance);
        rigidbody = GetComponent<Rigidbody>();

        // Make the rigid body not change rotation
        if ((rigidbody != null))
        {
            rigidbody.freezeRotation = true;
        }
        originalPos = transform.localPosition;
        originalRot = transform.localEulerAngles;
    }

    void Update()
    {
        // Nothing moves until a VehicleCharacterSettings instance exists.
        if(!VehicleCharacterSettings.instance)
        {
            return;
        }
        if (center != null)
            center.eulerAngles = new Vector3(0, rotationCenter.eulerAngles.y, 0);

        // canRotate is set on the first click and nothing here clears it, so from then on orbiting
        // runs every frame.
        if (!canRotate&& Input.GetMouseButtonDown(0))
        {
            canRotate = true;
        }
        if (canRotate)
        {

            if (Input.GetMouseButtonDown(0))
            {
                lastPos = Input.mousePosition;
            }
            else if (Input.GetMouseButton(0))
            {
                // Screen y counts up from the bottom, so drags in the lowest fifth of the screen
                // are ignored; at a height of 1000, only y above 200 counts.
                if (Input.mousePosition.y > Screen.height / 5)
                {
                    delta = (Input.mousePosition - lastPos) * 2.0f;
                    lastPos = Input.mousePosition;
                }
            }
            
            float tempdeltax = delta.x;
			// Horizontal speed is capped at ±30, so at a deltaTime of 0.02 yaw changes by at most
			// 30 × 0.02 × 6 = 3.6 degrees per frame.
			tempdeltax = Mathf.Clamp(delta.x,-30f,30f);
            delta = new Vector3(tempdeltax, delta.y, delta.z);

            // With no touches or on release, the delta is eased toward zero, so the orbit keeps
            // drifting after the drag ends.
            if (Input.touchCount == 0 || Input.GetMouseButtonUp(0))
            {
                delta.x = Mathf.Lerp(delta.x, 0, 0.1f  * Time.deltaTime);
                delta.y = Mathf.Lerp(delta.y, 0, 0.1f * Time.deltaTime);
            }

            x += delta.x * Time.deltaTime *6.0f;
            y -= delta.y * Time.deltaTime *3.0f;
            y = ClampAngle(y, yMinLimit, yMaxLimit);
            rotation = Quaternion.Euler(y, x, 0.0f);

            negDistance = Vector3.Lerp(negDistance, new Vector3(0, 0, -distance), 2f * Time.deltaTime);
            position = rotation * negDistance + target.position;
            
            if (!rotatePlatform)
            {
                transform.rotation = rotation;
                transform.position = position ;
            }
            else
            {
                // In platform mode only the yaw is used: the platform's rotation is replaced by a
                // pure Y rotation of the opposite sign, and the camera itself stays still.
                platform.rotation = rotation;
                platform.eulerAngles = new Vector3(0,-(platform.eulerAngles.y),0);
            }
        }
    }

    public void ResetPos()
    {
        transform.localPosition = originalPos;
        transform.localEulerAngles = originalRot;
        // Calling Start again resets negDistance to the full distance and fetches the Rigidbody
        // again.
        Start();
    }

    /// <summary>
    /// Wraps the angle by one turn at most, then clamps it. For example, 370 becomes 10 and stays
    /// within -20..80, while -400 becomes -40 and is clamped to -20.
    /// </summary>
    public static float ClampAngle(float angle, float min, float max)
    {
        if (angle < -360F)
            angle += 360F;
        if (angle > 360F)
            angle -= 360F;
        return Mathf.Clamp(angle, min, max);
    }
}
