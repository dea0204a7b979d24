/*
 * Enums naming the kinds of game event and the two reward currencies, coins and keys.
 */
using UnityEngine;

public enum GameEventType {
    RoadSigns, Blueprints, Distance, Keys, UnlockVehicles, MiniGamesPlayed
}

public enum GameEventRewardType {
    COINS, KEYS
}
