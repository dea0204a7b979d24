using UnityEngine;

public class Blinkers : MonoBehaviour
{
    public enum BlinkerType { Left, Right }
    public BlinkerType myType;
    [HideInInspector]
    public bool blinkerOn = false;
    public Blinkers otherBlinker;

    public GameObject myChild;
    // Use this for initialization
    void Start()
    {
        
    }

    /// <summary>
    /// Toggles this indicator. Turning it on switches the other off and schedules StopBlinker after
    /// 4 seconds.
    /// </summary>
    public void StartBlinker()
    {

    	RALVENIXFirebaseHelper.LogFireBaseEvent("screen_button_tap", "indicator", myType.ToString().ToLower(), false);


        VehicleControl car = GamePlayManager.gameManager.myCar.GetComponent<VehicleControl>();

        print(car.name);

        Cars c = GamePlayManager.gameManager.myCar.GetComponent<Cars>();

		// An active myChild means this indicator is already on, so this branch turns it on.
		if(!myChild.activeSelf)        
		{

			myChild.SetActive (true);
			otherBlinker.StopBlinker ();
		    otherBlinker.blinkerOn = false;
			blinkerOn = false;
			CancelInvoke ("StopBlinker");
			Invoke ("StopBlinker", 4f);
		    if (myType == BlinkerType.Right)
            {
		        car.StartRightBlinker(true);
                c.StartBlinker();
		    }
		    else if (myType == BlinkerType.Left)
            {
		        car.StartLeftBlinker(true);
                c.StartBlinker();
		    }
		    print("Blinker On if");
		}
		else
        {
			print("Blinker On else");
			myChild.SetActive (false);
			blinkerOn = true;
			if (myType == BlinkerType.Right)
                car.StartRightBlinker(false);
			else if (myType == BlinkerType.Left)
                car.StartLeftBlinker(false);
			c.StopBlinker();
		}
    }

    public void StopBlinker()
    {
        VehicleControl car = GamePlayManager.gameManager.myCar.GetComponent<VehicleControl>();
        // Hides child 0, while StartBlinker reads myChild to decide on or off.
        transform.GetChild(0).gameObject.SetActive (false);

        Cars c = GamePlayManager.gameManager.myCar.GetComponent<Cars>();

        if (myType == BlinkerType.Right)
        {
            c.StopBlinker();
            car.StartRightBlinker(false);
        }
        else if (myType == BlinkerType.Left)
        {
            c.StopBlinker();
            car.StartLeftBlinker(false);
        }
    }

    void UpdateBlinker()
    {

    }

}
