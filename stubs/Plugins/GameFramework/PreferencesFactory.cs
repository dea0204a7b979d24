// Stands in for Game Framework's PreferencesFactory (GameFramework.Preferences): preferences live in PlayerPrefs.
using UnityEngine;

namespace GameFramework.Preferences
{
    public static class PreferencesFactory
    {
        public static void Save() { PlayerPrefs.Save(); }
    }
}
