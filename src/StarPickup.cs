/*
 * Sits on a child of a star object. On a car trigger it counts the star, removes the parent and
 * adds a random coin amount to the balance and the totals, then plays the coin animation. An
 * uncollected star's parent is destroyed after starSelfDestructTime.
 */
using UnityEngine;

public class StarPickup : MonoBehaviour
{
    void Start()
    {
        Destroy(transform.parent.gameObject, RALVENIXGameConstants.starSelfDestructTime);
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.tag == "Car")
        {
            if (GamePlayManager.gameManager != null)
                GamePlayManager.gameManager.starCollectedInFreeDrive++;
            
            print(col.gameObject.name);
            GameConstants.collectedStars++;
            // Destroy takes effect at the end of the frame, so the parent can still be reached
            // below and is hidden at once by SetActive(false).
            gameObject.transform.parent.GetComponent<StarObj>().DestroyThisStar();

            // The value drawn here is the same amount added to the balance, CoinsEarned and the
            // free-drive total.
            RALVENIXGameConstants.FreeDriveCoinValue = Random.Range(RALVENIXGameConstants.freeDriveStartCoins, RALVENIXGameConstants.freeDriveEndCoins);
            gameObject.transform.parent.gameObject.SetActive(false);
                       
                        
            ScoreManager.UpdateCoinBalance(RALVENIXGameConstants.FreeDriveCoinValue);
            RALVENIXGameConstants.CoinsEarned += RALVENIXGameConstants.FreeDriveCoinValue;


            FreeDriveCoin.instance.PlayCoinAnimation();
            if (GamePlayManager.gameManager != null)
                GamePlayManager.gameManager.totalFreeDriveCoinsEarned += RALVENIXGameConstants.FreeDriveCoinValue;
        }

    }
}
