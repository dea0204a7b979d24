// The player car's parts that the level and the cameras read: the steering-wheel model, the body, the camera positions,
// the indicator and head lights, and what kind of vehicle it is.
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
