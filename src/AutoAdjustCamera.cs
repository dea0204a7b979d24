/*
 * Keeps a camera framing a vehicle by sliding the camera along its local back axis and by moving
 * and pitching its parent pivot. Each Update works out a frame height from vehicle length, margin
 * and aspect. It turns that height into a viewing distance through the field of view. It then
 * applies the result smoothly when a BaseGarage instance exists, or at once from built-in fallback
 * values when none does. Start needs a parent transform, because the parent's rotation becomes the
 * base that every pitch is added to.
 */
using UnityEngine;

public class AutoAdjustCamera : MonoBehaviour {

    /// <summary>
    /// Set in Awake, so the most recently awakened instance wins.
    /// </summary>
    public static AutoAdjustCamera instance;

    float distance;
    float height;
    Camera cam;

    public float rotationFactor;

    Vector3 InitialCamRot;

    Vector3 distdir;

    Vector3[] pts = new Vector3[8];

    [SerializeField]
    float CamAspect = 0;
    [SerializeField]
    public float distanceMultiplier = 1;

    [SerializeField]
    public float minAspect = 2f;

    public float maxAspect = 2.5f;

    public float margin;
    public float heightFactor;

    /// <summary>
    /// The 3.3 fallback is returned as is; only the garage's value is clamped to
    /// minAspect..maxAspect.
    /// </summary>
    public float _targetVehicleAspect
    {

        get
        {
            var aspectValue = 3.3f;

            if (BaseGarage._inst != null)
            {

                aspectValue = Mathf.Clamp(BaseGarage._inst.GetCurrentVehicleAspect(), minAspect, maxAspect);
            }

            return aspectValue;
        }
    }

    public Bounds _targetVehicleBounds
    {

        get
        {

            var vehicleBound = new Bounds(new Vector3(0f, 2.2f, -0.3f), new Vector3(1.1f, 1.0f, 4.5f));

            if (BaseGarage._inst != null)
            {

                vehicleBound = BaseGarage._inst.GetCurrentCarBounds();
            }

            return vehicleBound;
        }
    }

    public float _targetVehicleLength
    {

        get
        {

            var vehicleLength = 8.8f;

            if (BaseGarage._inst != null)
            {

                vehicleLength = BaseGarage._inst.GetCurrentCarLength();
            }

            return vehicleLength;
        }
    }

    /// <summary>
    /// Distance is computed from this value, even though the camera's own fieldOfView is never
    /// changed here.
    /// </summary>
    public float FOV
    {

        get
        {
            if (BaseGarage._inst != null)
            {

                return BaseGarage._inst.newFOV;
            }

            return cam.fieldOfView;
        }
    }

    /// <summary>
    /// When a garage exists the getter ignores the field, so the setter only has an effect without
    /// one.
    /// </summary>
    public float Margin
    {
      
        get{

            if (BaseGarage._inst != null)
            {
              
                return BaseGarage._inst.GarageCamMargin;
            }

            return margin;
        }

        set{

            margin = value;
        }
    }

    /// <summary>
    /// Same rule as Margin: the stored field is read only when there is no garage.
    /// </summary>
    public float HeightFactor
    {
      
        get{

            if (BaseGarage._inst != null)
            {
              
                return BaseGarage._inst.HeightOffset;
            }

            return heightFactor;
        }

        set{

            heightFactor = value;
        }
    }

    void Awake()
    {
        cam = GetComponent<Camera>();
        instance = this;
    }

    void Start()
    {
        // Captured once. Each later pitch is set as an absolute rotation from this base, so
        // pitches do not pile up frame after frame.
        InitialCamRot = this.transform.parent.transform.rotation.eulerAngles;
        CamAspect = (float)Screen.width / Screen.height;

        // Wider screens force the multiplier to 1 and discard the inspector value; narrower
        // screens keep it.
        if(CamAspect > 1.4f){

            distanceMultiplier = 1f;

        }
    }

    void Update()
    {

        CamAspect = (float)Screen.width / Screen.height;

        // Without a garage and with margin 1.5, the height is 8.8 * 1.5 / 3.3 = 4.0. With FOV 60
        // the distance is 4 * 0.5 / tan 30° ≈ 3.46.
        height = (_targetVehicleLength * Margin) / _targetVehicleAspect;


        distance = (height * 0.5f * distanceMultiplier) / Mathf.Tan(FOV * 0.5f * Mathf.Deg2Rad);

        if (BaseGarage._inst != null)
        {
            CalculateCamTargetPosDamped();
        }else{
          
            CalculateCamPositions();
        }
    }

    void CalculateCamTargetPosDamped()
    {

        // Using Time.deltaTime as the lerp factor closes that fraction of the remaining gap each
        // frame, so the camera eases in instead of moving at a fixed speed.
        this.transform.localPosition = Vector3.Lerp(this.transform.localPosition,-Vector3.forward * distance, Time.deltaTime);

        // Here HeightFactor is subtracted directly, whereas CalculateCamPositions multiplies it by
        // the vehicle length.
        Vector3 myPos = new Vector3(
            this.transform.parent.transform.position.x
          , _targetVehicleBounds.extents.y - HeightFactor
          , this.transform.parent.position.z);

        this.transform.parent.transform.position = Vector3.Lerp(this.transform.parent.transform.position, myPos, Time.deltaTime);

        // Gives the degrees spanned by an arc of height * rotationFactor on a circle of radius
        // distance. For example, height 4, factor 0.1 and distance 3.46 give about 6.6°. A zero or
        // negative factor leaves the pivot rotation as it was, and the rotation is never damped.
        float theta = (360f * height * rotationFactor) / (Mathf.PI * 2 * distance);
        if (theta > 0)
        {
            Quaternion rot = Quaternion.Euler(InitialCamRot.x + theta, InitialCamRot.y, InitialCamRot.z);
            this.transform.parent.transform.rotation = rot;
        }

    }

    void CalculateCamPositions()
    {

        // Unlike the damped path, position and pivot snap straight to their targets each frame.
        this.transform.localPosition = -Vector3.forward * distance;

        Vector3 myPos = new Vector3(
          this.transform.parent.transform.position.x
        , _targetVehicleBounds.extents.y - (_targetVehicleLength * HeightFactor)
        , this.transform.parent.position.z);

        this.transform.parent.transform.position = myPos;

        float theta = (360f * height * rotationFactor) / (Mathf.PI * 2 * distance);

        if (theta > 0)
        {
            Quaternion rot = Quaternion.Euler(InitialCamRot.x + theta, InitialCamRot.y, InitialCamRot.z);
            this.transform.parent.transform.rotation = rot;
        }
    }

    void OnGUI()
    {
    }

    void DrawGUIBox()
    {

        // A negative z means the bounds center lies behind the camera, so no box is drawn.
        if (cam.WorldToScreenPoint(_targetVehicleBounds.center).z < 0)
        {
            return;
        };
        var screenPos = (Vector2)cam.WorldToScreenPoint(_targetVehicleBounds.center);
        float size = height;

        // Screen points start at the bottom-left but GUI rects start at the top-left, so y is
        // flipped against Screen.height; height serves as the half-size in pixels.
        var rect = Rect.MinMaxRect(screenPos.x - size, Screen.height - (screenPos.y + size), screenPos.x + size, Screen.height - (screenPos.y - size));

        rect.xMin -= Margin;
        rect.xMax += Margin;
        rect.yMin -= Margin;
        rect.yMax += Margin;

        GUI.Box(rect, string.Empty);
    }
}
