// Scene "Intro": the first scene of a run. It holds the objects that live through the whole run (DontDestroyOnLoad),
// the game's data loading and the consent popup.
using UnityEngine;

namespace Host.Scenes
{
    public static class IntroBuilder
    {
        public static void Build()
        {
            var globals = new GameObject("GameGlobals");
            globals.AddComponent<RALVENIXFirebaseInitialize>();
            globals.AddComponent<RALVENIXAdHelper>();
            globals.AddComponent<RALVENIXBackButtonHelper>();
            globals.AddComponent<GameConstants>();
            globals.AddComponent<DateMaster>();
            globals.AddComponent<AudioManager>();
            CarPrefabs.BuildCarData();
            GarageBuilder.BuildGlobals();
            StoreBuilder.BuildGlobals();
            new GameObject("PushNotifications").AddComponent<G2WPNSAndroid>();
            new GameObject("Loading").AddComponent<LoadingScene>();
            IntroDataBuilder.Build();
            IntroConsentBuilder.Build();
        }
    }
}
