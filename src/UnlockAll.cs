/*
 * On Start, unlocks every car through CarDynamicData and every level known to the GameManager.
 * Each level's state is written to PlayerPrefs, with a single save at the end.
 */
using GameFramework.GameObjects.Components;
using UnityEngine;
using GameFramework.GameStructure;
using GameFramework.GameStructure.Levels;
using Prime31;

public class UnlockAll : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        CarDynamicData.carDynamicData.UnlockAllCars();
        var gameManager = Singleton<GameManager>.Instance;
        foreach (var shopItem in gameManager.Levels.Items)
        {
            shopItem.IsUnlocked = true;
            shopItem.UpdatePlayerPrefs();
            
        }
        PlayerPrefs.Save();
    }

   
}
