/*
 * Static helpers for the player's coin, blueprint and key balances. Each setter or updater first
 * changes the GameManager player's value, then writes that value to P31Prefs under the matching
 * key and saves PlayerPrefs. The getters read that saved copy, returning 0 if nothing was saved.
 * For the updaters, a positive or zero amount adds and a negative amount removes its magnitude.
 */
using GameFramework.GameObjects.Components;
using GameFramework.GameStructure;
using UnityEngine;

public class ScoreManager : MonoBehaviour
{
    /// <summary>
    /// Counter indices are looked up by name on every access.
    /// </summary>
    private static int hBluePrint  { get { return Singleton<GameManager>.Instance.Player.GetCounterIndex("BluePrints"); } }
    private static int hKeys { get { return Singleton<GameManager>.Instance.Player.GetCounterIndex("Keys"); } }

    private void Awake()
    {
    }

    public static int  GetCoinBalance()
    {
		return Prime31.P31Prefs.getInt(RALVENIXGameConstants.KEY_COINBALANCE, 0);
    }

    public static void SetCoinBalance(int value)
    {
        Singleton<GameManager>.Instance.Player.Coins = value;
        Prime31.P31Prefs.setInt(RALVENIXGameConstants.KEY_COINBALANCE, Singleton<GameManager>.Instance.Player.Coins);
        PlayerPrefs.Save();
    }

    public static void UpdateCoinBalance(int coins)
    {
        if (coins >= 0)
        {
            Singleton<GameManager>.Instance.Player.AddCoins(coins);
        }
        else
        {
            Singleton<GameManager>.Instance.Player.RemoveCoins(-coins);
        }
       
        // Writes whatever total the player holds after the change.
        Prime31.P31Prefs.setInt(RALVENIXGameConstants.KEY_COINBALANCE, Singleton<GameManager>.Instance.Player.Coins);
        Singleton<GameManager>.Instance.Player.UpdatePlayerPrefs();
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Purchased coins are only read here.
    /// </summary>
    public static int GetCoinBalancePurchased()
    {
        return Prime31.P31Prefs.getInt(RALVENIXGameConstants.KEY_COINSBALANCEPURCHASED, 0);
    }

    public static int GetBluePrintsBalance()
    {
        return Prime31.P31Prefs.getInt(RALVENIXGameConstants.KEY_BLUEPRINTBALANCE, 0);
    }

    public static void SetBluePrintsBalance(int value)
    {
        Singleton<GameManager>.Instance.Player.GetCounter(hBluePrint).IntAmount = value;
        Prime31.P31Prefs.setInt(RALVENIXGameConstants.KEY_BLUEPRINTBALANCE, Singleton<GameManager>.Instance.Player.GetCounter(hBluePrint).IntAmount);
        PlayerPrefs.Save();
    }

    public static void UpdateBluePrintBalance(int blueprints)
    {
        if (blueprints >= 0)
            Singleton<GameManager>.Instance.Player.GetCounter(hBluePrint).Increase(blueprints);
        else
            Singleton<GameManager>.Instance.Player.GetCounter(hBluePrint).Decrease(-blueprints);

        Prime31.P31Prefs.setInt(RALVENIXGameConstants.KEY_BLUEPRINTBALANCE, Singleton<GameManager>.Instance.Player.GetCounter(hBluePrint).IntAmount);
        Singleton<GameManager>.Instance.Player.UpdatePlayerPrefs();
        PlayerPrefs.Save();



        // Fires only when the saved balance equals exactly 20 after the update: going from 19 to
        // 20 triggers it, while going from 18 to 21 does not.
        if (GetBluePrintsBalance() == 20)
        {
            GameServicesHelper.UnlockAchievements("YOUR_ACHIEVEMENT_ID");   
        }

    }

    public static int GetKeysBalance()
    {
       return Prime31.P31Prefs.getInt(RALVENIXGameConstants.KEY_KEYSBALANCE, 0);
    }

    public static void SetKeysBalance(int value)
    {
        Singleton<GameManager>.Instance.Player.GetCounter(hKeys).IntAmount = value;
        Prime31.P31Prefs.setInt(RALVENIXGameConstants.KEY_KEYSBALANCE, Singleton<GameManager>.Instance.Player.GetCounter(hKeys).IntAmount);
        PlayerPrefs.Save();
    }

    public static void UpdateKeysBalance(int keys)
    {
        if (keys >= 0)
            Singleton<GameManager>.Instance.Player.GetCounter(hKeys).Increase(keys);
        else
            Singleton<GameManager>.Instance.Player.GetCounter(hKeys).Decrease(-keys);

        // Saves the player's key count as it stands after the increase or decrease.
        Prime31.P31Prefs.setInt(RALVENIXGameConstants.KEY_KEYSBALANCE, Singleton<GameManager>.Instance.Player.GetCounter(hKeys).IntAmount);
        Singleton<GameManager>.Instance.Player.UpdatePlayerPrefs();
        PlayerPrefs.Save();
    }

}
