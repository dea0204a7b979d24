// Scenes "Store" and "Shop_Menu" (both loaded additively): the store's tabs of packs (car packs, coins, keys, blueprints) and the
// balances. BuildGlobals: the IAP helper that lives through the run (Intro), its packs read from Resources/IAPConfig with the
// helper's own loader, and each pack's reward handed on as the scene wires it (coins, keys and blueprints to the balance, the
// unlock packs to the cars and chapters, a category pack to its category's cars).
using System.Reflection;
using GameFramework.Localisation.ObjectModel;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Host.Scenes
{
    public static class StoreBuilder
    {
        /// <summary>
        /// The config asset and two empty lists are set before the two load calls. Wiring runs only
        /// after both loads, so every pack found in the lists at that point gets its events.
        /// </summary>
        public static void BuildGlobals()
        {
            var go = new GameObject("G2WIAPHelper");
            var helper = go.AddComponent<G2WIAPHelper>();
            helper.IAPConfig = Resources.Load<TextAsset>("IAPConfig");
            helper.Store_IAPPacks = new System.Collections.Generic.List<IAPPack>();
            helper.Category_IAPPacks = new System.Collections.Generic.List<IAPCategoryPack>();
            helper.LoadIAPConfigFile();
            helper.LoadIAPData();
            // The UnlockAll panel is a child of the helper's object and starts hidden; the
            // all-cars-and-chapters pack switches it on.
            var unlockAll = Ui.Panel(go, "UnlockAll", false);
            unlockAll.AddComponent<UnlockAll>();
            foreach (var pack in helper.Store_IAPPacks) Wire(pack, helper, unlockAll);
            // Category packs go through the same Wire as IAPPack. Its final type check gives them
            // their category unlock.
            foreach (var pack in helper.Category_IAPPacks) Wire(pack, helper, unlockAll);
        }

        /// <summary>
        /// The display name is IAPName with underscores turned to spaces, so ALL_CARS_NOADS shows
        /// as "ALL CARS NOADS". Both events are replaced with new ones. StoreType is checked before
        /// any name or type, so a coin, key or blueprint pack never reaches the unlock branches. A
        /// pack that matches no branch gets no listener at all.
        /// </summary>
        static void Wire(IAPPack pack, G2WIAPHelper helper, GameObject unlockAll)
        {
            pack.IAPDisplayName = new LocalisableText(false, pack.IAPName.Replace('_', ' '));
            pack.OnPurchase = new IntEvent();
            pack.OnUnlock = new UnityEvent();
            if (pack.StoreType == StorePreference.COINS) pack.OnPurchase.AddListener(helper.GiveCoins);
            else if (pack.StoreType == StorePreference.KEYS) pack.OnPurchase.AddListener(helper.GiveKeys);
            else if (pack.StoreType == StorePreference.BLUEPRINTS) pack.OnPurchase.AddListener(helper.GiveBlueprints);
            else if (pack.IAPName == IAP_StorePacks.ALL_CARS_CHAPTERS_NOADS.ToString())
            {
                // The unlock-all pack runs two listeners in order: the helper's unlock, then
                // showing the UnlockAll panel.
                pack.OnUnlock.AddListener(helper.UnlockAllCarsandChapters);
                pack.OnUnlock.AddListener(() => unlockAll.SetActive(true));
            }
            else if (pack.IAPName == IAP_StorePacks.ALL_CARS_NOADS.ToString()) pack.OnUnlock.AddListener(() => CarDynamicData.carDynamicData.UnlockAllCars());
            else if (pack is IAPCategoryPack category) pack.OnUnlock.AddListener(() => CarDynamicData.carDynamicData.UnlockCategoryCars(category._vehicleCategory));
        }

        /// <summary>
        /// Reads G2WIAPHelper.instance for the category packs, so the IAP helper from BuildGlobals
        /// must already exist when this scene loads.
        /// </summary>
        public static void Build()
        {
            var canvas = Ui.Canvas("ShopCanvas");
            var shop = canvas.AddComponent<ShopMenu>();
            var balances = Ui.Panel(canvas, "Balances");
            shop.CoinsText = Ui.Text(balances, "Coins");
            shop.KeysText = Ui.Text(balances, "Keys");
            shop.BlueprintsText = Ui.Text(balances, "Blueprints");
            // The segments are listed in the same order as ShopPanels below: car packs, coins,
            // keys, blueprints.
            shop.Tabs = Ui.Segmented(canvas, "Tabs", "CarPacks", "Coins", "Keys", "Blueprints");
            shop.Tabs.onValueChanged.AddListener(shop.ShowShop);

            var carPacks = Ui.Panel(canvas, "CarPacksPanel");
            Pack(carPacks, IAP_StorePacks.ALL_CARS_CHAPTERS_NOADS, "ALL {1} CARS, ALL CHAPTERS, NO ADS");
            Pack(carPacks, IAP_StorePacks.ALL_CARS_NOADS, "ALL {1} CARS, NO ADS");
            Pack(carPacks, IAP_StorePacks.NO_ADS, "NO ADS");
            foreach (var pack in G2WIAPHelper.instance.Category_IAPPacks) CategoryPack(carPacks, pack._vehicleCategory);
            var coins = Ui.Panel(canvas, "CoinsPanel");
            var keys = Ui.Panel(canvas, "KeysPanel");
            var blueprints = Ui.Panel(canvas, "BlueprintsPanel");
            // Adding i to COIN_PACK_1, KEY_PACK_1 and BLUEPRINT_PACK_1 reaches the next two enum
            // values. For example, i = 2 gives COIN_PACK_1 + 2, so each kind's three packs must be
            // consecutive in IAP_StorePacks.
            for (int i = 0; i < 3; i++)
            {
                Pack(coins, IAP_StorePacks.COIN_PACK_1 + i, "{0} COINS");
                Pack(keys, IAP_StorePacks.KEY_PACK_1 + i, "{0} KEYS");
                Pack(blueprints, IAP_StorePacks.BLUEPRINT_PACK_1 + i, "{0} BLUEPRINTS");
            }
            shop.ShopPanels = new[] { carPacks, coins, keys, blueprints };
        }

        static void Pack(GameObject panel, IAP_StorePacks pack, string description)
        {
            var button = PackButton<IAPStorePackButton>(panel, pack.ToString());
            Set(button, "_packToPurchase", pack);
            button._descriptionText = Ui.Text(button.gameObject, "Description");
            button.DescriptionFormat = new LocalisableText(false, description);
        }

        static void CategoryPack(GameObject panel, VehicleCategory category)
        {
            // The button is named after the category plus "_PACK".
            var button = PackButton<IAPCategoryPackButton>(panel, category + "_PACK");
            Set(button, "_vehicleCategorytoPurchase", category);
            button._descriptionText = Ui.Text(button.gameObject, "Description");
            button.DescriptionFormat = new LocalisableText(false, "ALL {0} {1} CARS");
        }

        /// <summary>
        /// Shared setup for both button kinds: a Button object with the IAP component added, plus
        /// Name, Price and BuyText children, tagged with the source "store".
        /// </summary>
        static T PackButton<T>(GameObject panel, string name) where T : IAPButton
        {
            var go = Ui.Button(panel, name).gameObject;
            var button = go.AddComponent<T>();
            button._DisplayText = Ui.Text(go, "Name");
            button._IAPValue = Ui.Text(go, "Price");
            button._buttonText = Ui.Text(go, "BuyText", "BUY");
            button.SourceForGA = "store";
            return button;
        }

        // A private serialized field, as the scene file sets it.
        static void Set(object target, string field, object value)
        {
            // GetType().GetField with NonPublic finds private fields declared on the runtime type
            // itself, not private ones of a base class. A missing field gives null and a
            // NullReferenceException, and a value of the wrong type makes SetValue throw.
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
        }
    }
}
