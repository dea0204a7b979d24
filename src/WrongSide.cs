/*
 * Warns once when a car enters this trigger facing the wrong way. It checks the sign of the Y
 * component of the car's rotation quaternion, which is not the Euler angle. A negative value
 * counts as the right side, and any other value shows msg in a stern notification.
 */
using UnityEngine;

public class WrongSide : MonoBehaviour {
    public string msg;
    bool isMsgShowed;

    void OnTriggerEnter(Collider col)
    {
        if(col.tag == "Car" && !isMsgShowed)
        {
            Debug.Log("local angle of the vehicle" + col.transform.rotation.y);
            if(col.transform.rotation.y<0)
            {
                Debug.Log("right side");
            }
            else
            {
                Debug.Log("wrong side");
                isMsgShowed = true;
                GamePlayManager.gameManager.notificationTime = 2;
                RALVENIXGameConstants.SelectedInstructorMood = "Stern";
                UIManager.ui.ShowNotificationPanel(msg,false);
            }
        }
    }

    /// <summary>
    /// Removes one point of damage and ends the game at zero or less, unless revive is on.
    /// </summary>
    void causeDamage()
    {
        print("Wrong Side");
        GamePlayManager.gameManager.currentDamage--;
        UIManager.ui.UpdateDamage();
        if (GamePlayManager.gameManager.currentDamage <= 0 && !GameConstants.isReviveOn)
        {
            GamePlayManager.gameManager.currentGameState = GamePlayManager.AllGameStates.GAMELOSE;
        }
    }
}
