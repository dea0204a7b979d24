// The player car's parts that the level and the cameras read: the steering-wheel model, the body, the camera positions,
// the indicator and head lights, and what kind of vehicle it is; it places the camera for the view that CarCameras sets.
using UnityEngine;
using UnityEngine.Events;

public class Cars : MonoBehaviour
{
    public enum allCamPos { interior, bonet, normal }

    public static Cars instance;

    public VehicleControl myCar;
    public Transform steeringWheel;
    public Renderer body;
    public GameObject interior;
    public Transform interiorPoint;
    // Where the camera sits in the bonnet view.
    public Transform bonetPoint;
    public allCamPos currentCamPos = allCamPos.normal;
    // Raised by CarCameras once it has placed the camera for currentCamPos.
    public UnityEvent OnCamPosSet = new UnityEvent();
    // The indicator lamps of each side, and the headlights.
    public GameObject leftBlinkers, rightBlinkers, headlights;
    public bool isAutorizedVehicle;
    public bool isHeavyVehicle;

    void Awake()
    {
        instance = this;
        if (myCar == null)
        {
            myCar = GetComponent<VehicleControl>();
        }
        OnCamPosSet.AddListener(PlaceCamera);
    }

    // The driver's-seat view rides in the car and the bonnet view on the bonnet; behind the car, CarCameras follows it.
    void PlaceCamera()
    {
        CarCameras cameras = CarCameras.instance;
        if (cameras == null || cameras.Target == null)
        {
            return;
        }
        Cars driven = cameras.Target.GetComponent<Cars>();
        if (currentCamPos == allCamPos.interior && interior != null)
        {
            cameras.InteriorCam();
        }
        else if (currentCamPos == allCamPos.bonet && driven != null && driven.bonetPoint != null)
        {
            cameras.transform.parent = driven.bonetPoint;
            cameras.transform.localPosition = Vector3.zero;
            cameras.transform.localRotation = Quaternion.identity;
        }
        else
        {
            cameras.transform.parent = null;
        }
    }

    // Lights the lamps of the side that VehicleControl has on.
    public void StartBlinker()
    {
        leftBlinkers.SetActive(myCar.isLeftBlinkerOn);
        rightBlinkers.SetActive(myCar.isRightBlinkerOn);
    }

    public void StopBlinker()
    {
        leftBlinkers.SetActive(false);
        rightBlinkers.SetActive(false);
    }
}
