/*
 * Tests the shop by driving the Menu scene with a scripted Play helper. Each test opens a store
 * tab from the Academy menu, taps packs, then checks the text printed by "show" and the balances
 * or unlock flags held in game state. AtShop sets shared static constants before loading the
 * scene, and it can take an existing Play, such as the one returned by Restart, instead of making
 * a new one.
 */
using GameFramework.GameStructure;
using Prime31;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    public class StoreTests
    {
        static Play AtShop(StorePreference tab, Play play = null)
        {
            play = play ?? new Play();
            // Both statics are set before LoadScene, so the scene loads with this tab and menu
            // state in place.
            RALVENIXGameConstants._storepreference = tab;
            RALVENIXGameConstants.MainMenuState = MENUSTATE.Academy_Menu;
            SceneManager.LoadScene("Menu");
            play.Do("wait 0.1", "tap Shop", "wait 0.1");
            return play;
        }

        [Fact]
        public void ACoinPackRaisesTheBalanceWhichTheNextRunKeeps()
        {
            var play = AtShop(StorePreference.COINS);
            var screen = play.Do("show");
            Assert.Contains("ShopCanvas/Tabs: segmented 1 of", screen);
            Assert.Contains("COIN_PACK_1/Description: text \"1,000 COINS\"", screen);
            Assert.Contains("COIN_PACK_1/Price: text \"\"", screen);
            Assert.Contains("Balances/Coins: text \"1000\"", play.Do("tap COIN_PACK_1", "wait 0.1", "show"));

            // Reopening the shop after Restart shows that the 1000 coins are still there. The test
            // checks the balance both on screen and on the Player.
            play = AtShop(StorePreference.KEYS, play.Restart());
            Assert.Contains("Balances/Coins: text \"1000\"", play.Do("show"));
            Assert.Equal(1000, GameManager.Instance.Player.Coins);
        }

        [Fact]
        public void EachPackTapGivesItsRewardOnceToItsCurrency()
        {
            var play = AtShop(StorePreference.COINS);
            // Selecting a tab segment switches to the key packs and then to the blueprint packs.
            play.Do("tap COIN_PACK_1", "tap COIN_PACK_2", "select Tabs 2", "tap KEY_PACK_1", "select Tabs 3", "tap BLUEPRINT_PACK_1");
            // COIN_PACK_1 gives 1000, as the first test shows, so the total of 6000 means
            // COIN_PACK_2 adds 5000.
            Assert.Equal(6000, ScoreManager.GetCoinBalance());
            Assert.Equal(5, ScoreManager.GetKeysBalance());
            Assert.Equal(10, ScoreManager.GetBluePrintsBalance());
        }

        [Fact]
        public void UnlockPacksUnlockTheCarsAndChaptersAndBillingRestoresNothing()
        {
            var play = AtShop(StorePreference.CARPACKS);
            play.Do("tap ALL_CARS_NOADS", "wait 0.1");
            Assert.True(P31Prefs.getBool(RALVENIXGameConstants.KEY_ISCARUNLOCKED + "Roadster"));
            Assert.Contains("ALL_CARS_NOADS: button (not interactable)", play.Do("show"));
            // The cars-only pack leaves world 3 locked. The chapters pack that follows unlocks it.
            Assert.False(GameManager.Instance.Worlds.GetItem(3).IsUnlocked);

            play.Do("tap ALL_CARS_CHAPTERS_NOADS", "wait 0.1");
            Assert.True(GameManager.Instance.Worlds.GetItem(3).IsUnlocked);
            // These purchases add nothing to androidPurchasedItems, so billing has nothing to
            // restore.
            Assert.Empty(IAP.androidPurchasedItems);
        }

        [Fact]
        public void ACategoryPackUnlocksTheCarsItsDescriptionCountsAndNoOthers()
        {
            var play = AtShop(StorePreference.CARPACKS);
            Assert.Contains("SPORTS_PACK/Description: text \"ALL 2 SPORTS CARS\"", play.Do("show"));
            play.Do("tap SPORTS_PACK", "wait 0.1");
            bool Unlocked(string car) { return P31Prefs.getBool(RALVENIXGameConstants.KEY_ISCARUNLOCKED + car); }
            Assert.True(Unlocked("Coupe") && Unlocked("Roadster"));
            // Only the two cars counted in the description become unlocked.
            Assert.False(Unlocked("Supercar") || Unlocked("Jeep"));
        }
    }
}
