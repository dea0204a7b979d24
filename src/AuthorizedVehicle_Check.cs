using UnityEngine;

public class AuthorizedVehicle_Check : MonoBehaviour
{
    Cars car;

    public GameObject parkingSpot;

    public Vector3 parkingSpotPosition;
    public Vector3 parkingSpotRotation;

    // Use this for initialization
    void Start()
    {
        // Read once at Start, so a car swapped in later is not seen here.
        car = GamePlayManager.gameManager.curCar;
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "Car")
        {
            if (car.isAutorizedVehicle)
            {
                // Local coordinates and Euler degrees, so the spot moves relative to its parent.
                parkingSpot.transform.localPosition = parkingSpotPosition;
                parkingSpot.transform.localRotation = Quaternion.Euler(parkingSpotRotation);
            }
        }
    }
}
