using UnityEngine;

public class SwitchCar : MonoBehaviour 
{
	public GameObject[] cars;
	CarCameras cam;
	AllCarsContainer carsContainer;
	int counter=0;
	// Use this for initialization
	void Start () 
	{
		carsContainer=FindObjectOfType<AllCarsContainer>();
        cam = Camera.main.GetComponent<CarCameras>();

		Switch();
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(Input.GetKeyDown(KeyCode.H))
		{
		Switch();

		}
		if(Input.GetKeyDown(KeyCode.J))
        {
            // Puts the slot 0 car into slot 4 as well, so both slots refer to one object; needs at
            // least five cars.
            cars[4] = cars [0];
        }
    }

	/// <summary>
	/// Every car is first reset to kinematic with VehicleControl and Cars disabled, so only the car
	/// at counter can drive. The call from Start selects index 0; each later call the next car,
	/// back to 0 after the last.
	/// </summary>
	public void Switch ()
    {
        int i;
        for (i = 0; i < cars.Length; i++)
        {
            GameObject g = cars [i];
            g.transform.parent = carsContainer.gameObject.transform;
            g.SetActive(true);
            g.transform.localScale = Vector3.one;
            g.GetComponent<Rigidbody>().isKinematic = true;
            g.GetComponent<VehicleControl>().enabled = false;
            g.GetComponent<Cars>().enabled = false;
            g.GetComponent<Cars>().currentCamPos = Cars.allCamPos.normal;

            if (i == counter)
            {
                GameObject car = cars [counter];
                car.transform.parent = carsContainer.gameObject.transform;
                car.SetActive(true);
                car.transform.localScale = Vector3.one;
                GamePlayManager.gameManager.myCar = car.GetComponent<VehicleControl>();
                GamePlayManager.gameManager.myCarRigidbody = car.GetComponent<Rigidbody>();
                GamePlayManager.gameManager.myCarRigidbody.isKinematic = false;


				cam.Target = car.transform;
                car.GetComponent<VehicleControl>().enabled = true;

                car.GetComponent<Cars>().enabled = true;
            }
        }
        print("Counter  " + counter);
        counter = (counter + 1) % cars.Length;
    }
}
