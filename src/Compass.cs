/*
 * Turns this arrow about its vertical axis toward the current parking spot's CheckPoint child, or
 * toward the spot itself if it has none. Start fixes the arrow's local position and scale. Update
 * does nothing until GamePlayManager.gameManager exists.
 */
using UnityEngine;
using UnityEngine.UI;

public class Compass : MonoBehaviour {

    public Text distance;
    float _distance;
    public float arrowY = 0.47f;
	void Start () {
        transform.localPosition = new Vector3(0, arrowY, 1.885f);
        transform.localScale = Vector3.one * 1.5f;
    }
	void Update () {
        if(!GamePlayManager.gameManager)
        {
            return;
        }
        var target = GamePlayManager.gameManager.currentParkingspot.transform;
        if(GamePlayManager.gameManager.currentParkingspot.GetComponent<MainParker>().myCheckPoint != null)
        {
            target = GamePlayManager.gameManager.currentParkingspot.GetComponent<MainParker>().myCheckPoint.transform;
        }
        // Raised by a tenth of the last measured distance; 30 units gives 3 higher. The slerp
        // below starts from this raised look.
        Vector3 aimPoint = new Vector3(target.position.x,
                                        target.position.y + (_distance / 10),
                                        target.position.z);
        this.transform.LookAt(aimPoint);

        Vector3 levelTarget = target.position;
        levelTarget.y = this.transform.position.y;
        Quaternion levelRotation = Quaternion.LookRotation(levelTarget - this.transform.position);
        // Closes 5 × deltaTime of the gap each frame, about 0.083 at 60 fps.
        this.transform.rotation = Quaternion.Slerp(this.transform.rotation, levelRotation, 5 * Time.deltaTime);
        // Zeroes local pitch and roll so only the heading remains.
        this.transform.localEulerAngles = new Vector3(0, this.transform.localEulerAngles.y, 0);

        if (distance != null)
        {
            // Measured only when a distance Text is assigned, to the spot itself rather than its
            // CheckPoint. It is used on the next frame.
            _distance = Vector3.Distance(GamePlayManager.gameManager.myCar.transform.position, GamePlayManager.gameManager.currentParkingspot.transform.position);
        }
    }
}
