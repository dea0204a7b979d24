/*
 * Keeps a blueprint pickup collected once per level. The key is the object's truncated x/z
 * position plus the selected level's name. CollectBluePrint saves the key, and Start hides the
 * object if it is already set.
 */
using GameFramework.GameObjects.Components;
using GameFramework.GameStructure;
using UnityEngine;

public class BlueprintCollector : MonoBehaviour
{
    private string id;
    private void Awake()
    {
        // Casting truncates toward zero: x 12.8 and z -4.3 give "12--4BPCollected".
        id = "" + (int)transform.position.x + "-" + (int)transform.position.z + "BPCollected";
    }
    void Start()
    {
        if (PlayerPrefsX.GetBool(GameManager.Instance.Levels.Selected.Name + id))
        {
            gameObject.SetActive(false);
        }
    }

    public void CollectBluePrint()
    {

        ScoreManager.UpdateBluePrintBalance (1);
        RALVENIXGameConstants.BluePrintsEarned += 1;
        RALVENIXGameConstants.TotalBlueprintsEarned += 1;
        GameEventsManager.instance.RegisterHourlyEvent(GameEventType.Blueprints, 1);
        PlayerPrefsX.SetBool(GameManager.Instance.Levels.Selected.Name + id, true);
    }


}
