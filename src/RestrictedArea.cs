/*
 * Reacts to the player's car entering a restricted area or running into it. A solid collision
 * always shows the fixed restricted-area notice. A trigger either shows msg once and hides
 * relatedObj, or, when signalDodge is set, counts a signal hit on every entry and can end the
 * game.
 */
using UnityEngine;

public class RestrictedArea : MonoBehaviour {

    public string msg;
    public GameObject[] relatedObj;
    public bool msgDisplayed;
    public bool signalDodge;


	void OnCollisionEnter(Collision other)
	{
		if (other.gameObject.tag == "Car") 
		{
			RALVENIXGameConstants.SelectedInstructorMood = "Happy";
			UIManager.ui.ShowNotificationPanel ("That Area Is Restricted.Sorry",false);
		}
	}
    void OnTriggerEnter(Collider col)
    {
        if (!signalDodge)
        {
            // msgDisplayed limits this warning to the first entry; the signalDodge branch has no
            // such guard.
            if (col.tag == "Car"&&!msgDisplayed)
            {
                msgDisplayed = true;
                for (int i = 0; i < relatedObj.Length;i++ )
                {
                    relatedObj[i].SetActive(false);
                }
                GamePlayManager.gameManager.notificationTime = 5;
                RALVENIXGameConstants.SelectedInstructorMood = "Stern";
                UIManager.ui.ShowNotificationPanel(msg,false);
            }
        }
        else
        {
            
            if (col.tag == "Car")
            {
                print("other Object Name " + col.gameObject.name);
                GameConstants.signaldemage++;

                GamePlayManager.gameManager.notificationTime = 1;
                UIManager.ui.UpdateDamage();
                // A damage of zero or less ends the game, unless revive is on.
                if (GamePlayManager.gameManager.currentDamage <= 0 && !GameConstants.isReviveOn)
                {
                    GamePlayManager.gameManager.currentGameState = GamePlayManager.AllGameStates.GAMELOSE;
                }
            }
        }
    }
    
}
