// Scene "Garage": the car on its stand with the garage camera, the category scroller, the car's name, stats and price, the
// select/buy/download buttons, the buy-or-loan and not-enough-currency popups. BuildGlobals: the bundle-car
// manager that lives through the run (Intro).
using System.Linq;
using GameFramework.Localisation.ObjectModel;
using GameFramework.UI.Dialogs.Components;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

namespace Host.Scenes
{
    /// <summary>
    /// Builds the garage scene's objects and wires them into BaseGarage and its popups;
    /// BuildGlobals is separate and makes only the LevelPackManager object.
    /// </summary>
    public static class GarageBuilder
    {
        public static void BuildGlobals()
        {
            new GameObject("LevelPackManager").AddComponent<LevelPackManager>();
        }

        public static void Build()
        {
            // The camera hangs under a pivot one metre up, turned 180 degrees and tilted 10
            // degrees down, toward the stand at the origin.
            var pivot = new GameObject("GarageCamera");
            pivot.transform.position = new Vector3(0, 1, 0);
            pivot.transform.rotation = Quaternion.Euler(10, 180, 0);
            var cam = Ui.Panel(pivot, "Camera");
            cam.AddComponent<Camera>();
            cam.AddComponent<AutoAdjustCamera>();
            var stand = new GameObject("CarPosition").transform;
            // The stand sits at the origin turned 150 degrees; BaseGarage gets it as CarPosition.
            stand.rotation = Quaternion.Euler(0, 150, 0);

            var canvas = Ui.Canvas("GarageCanvas");
            // BaseGarage lives on its own root object, not under the canvas, and the texts,
            // buttons and panels below are handed to it.
            var garage = new GameObject("Garage").AddComponent<BaseGarage>();
            garage.CarPosition = stand;
            var balances = Ui.Panel(canvas, "Balances");
            garage.CoinsText = Ui.Text(balances, "Coins");
            garage.KeysText = Ui.Text(balances, "Keys");
            garage.BlueprintsText = Ui.Text(balances, "Blueprints");
            garage.CarNameText = Ui.Text(canvas, "CarName");
            garage.StatsText = Ui.Text(canvas, "Stats");
            garage.PriceText = Ui.Text(canvas, "Price");
            garage.SpeedBars = Bars(canvas, "SpeedBars");
            garage.HealthBars = Bars(canvas, "HealthBars");
            var palette = Ui.Panel(canvas, "Palette").AddComponent<PaletteMananger>();
            // Four colour panels, Colour1 to Colour4, each with an Image, are the palette's
            // choices.
            palette.allPalettes = Enumerable.Range(1, 4).Select(i => { var p = Ui.Panel(palette.gameObject, "Colour" + i); p.AddComponent<Image>(); return p; }).ToArray();
            Categories(canvas);
            garage.PreviousButton = Ui.Button(canvas, "PreviousButton", garage.PreviousCar);
            garage.NextButton = Ui.Button(canvas, "NextButton", garage.NextCar);
            garage.SelectButton = Ui.Button(canvas, "SelectButton", garage.SelectCar);
            garage.SelectButtonText = Ui.Text(garage.SelectButton.gameObject, "Text");
            Ui.Label(Ui.Button(canvas, "BuyButton", garage.BuyCar), "BUY");
            // Looked up again by name under the canvas to get the buy button's Button component.
            garage.BuyButton = canvas.transform.Find("BuyButton").GetComponent<Button>();
            garage.DownloadButton = Ui.Button(canvas, "DownloadButton", garage.DownloadCar);
            Ui.Text(garage.DownloadButton.gameObject, "Text", "DOWNLOAD");
            Ui.Button(canvas, "BackButton").gameObject.AddComponent<BackButton>();
            // The loading and downloading panels start inactive.
            garage.GarageLoadingPopup = Ui.Panel(canvas, "GarageLoadingPopup", false);
            Ui.Text(garage.GarageLoadingPopup, "Text", "LOADING...");
            garage.DownloadingPanel = Ui.Panel(canvas, "DownloadingPanel", false);
            Ui.Text(garage.DownloadingPanel, "Title", "DOWNLOADING");
            garage.DownloadingPercentageText = Ui.Text(garage.DownloadingPanel, "Progress");
            // Back on the garage object leads to the Menu scene.
            garage.gameObject.AddComponent<BackButtonFunction>().SceneName = "Menu";

            // The listener is added after VehiclePopUp has created onVehicleGot, so
            // garage.VehicleGot runs whenever that event is invoked.
            VehiclePopUp(canvas).onVehicleGot.AddListener(garage.VehicleGot);
            NotEnoughCurrencyPopUp(canvas);
        }

        static BarPanel Bars(GameObject parent, string name)
        {
            // Five Image bars sit under a "Bars" child, which BarPanel gets as BarsPanel.
            var panel = Ui.Panel(parent, name).AddComponent<BarPanel>();
            panel.BarsPanel = Ui.Panel(panel.gameObject, "Bars");
            for (int i = 1; i <= 5; i++) Ui.Panel(panel.BarsPanel, "Bar" + i).AddComponent<Image>();
            return panel;
        }

        // The magnify scroller of the categories that have cars; each is a toggle (tap it, or drag the scroller to it).
        static void Categories(GameObject canvas)
        {
            var go = Ui.Panel(canvas, "Categories");
            var scroll = go.AddComponent<ScrollRect>();
            // Scrolling is horizontal only, matching the toggles laid out along x.
            scroll.vertical = false;
            var content = Ui.Panel(go, "Content");
            var group = content.AddComponent<ToggleGroup>();
            var center = Ui.Panel(go, "Center");
            // Reads the static car list, so CarDynamicData.carDynamicData must already exist;
            // categories with no cars are left out, and the rest keep their sorted order.
            var cats = CarDynamicData.carDynamicData.SortedCategoryCars.Where(c => c._SortedCarsList.Count > 0).Select(c => c._Category).ToArray();
            var elements = cats.Select((c, i) =>
            {
                // Each category becomes an off toggle in one ToggleGroup, 200 px wide and 200 px
                // apart along x: the third sits at x = 400.
                var toggle = Ui.Toggle(content, c.ToString(), false, group);
                ((RectTransform)toggle.transform).sizeDelta = new Vector2(200, 100);
                ((RectTransform)toggle.transform).anchoredPosition = new Vector2(200 * i, 0);
                toggle.gameObject.AddComponent<CanvasGroup>();
                var button = toggle.gameObject.AddComponent<CategoryButton>();
                button._catButton = toggle;
                button.CarCategory = c;
                return toggle.gameObject;
            }).ToArray();
            // scroll.content must be set here, before the scroller takes it as its scrolling panel
            // below.
            scroll.content = (RectTransform)content.transform;
            // The scroller gets the toggles in category order and the Center panel as its centre.
            var scroller = go.AddComponent<UIMagnifyScroller>();
            scroller._arrayOfElements = elements;
            scroller._scrollingPanel = scroll.content;
            scroller._center = (RectTransform)center.transform;
            scroller.snapDistance = 10;
            scroller.centerInteractable = false;
        }

        // Custom1 buys, Custom2 loans; the car is shown beside the popup.
        static ShowVehiclePopUp VehiclePopUp(GameObject canvas)
        {
            var go = Ui.Panel(canvas, "VehiclePopUp");
            // Two custom buttons, named Custom1 and Custom2 below, which carry the buy and loan
            // texts.
            go.AddComponent<DialogInstance>().CustomButtonCount = 2;
            var dialog = Ui.Panel(go, "Dialog");
            Ui.Text(dialog, "Title", "GET THIS CAR");
            var popup = go.AddComponent<ShowVehiclePopUp>();
            popup.BuyButtonText = Ui.Button(dialog, "Custom1").gameObject.AddComponent<TextPic>();
            popup.LoanButtontext = Ui.Button(dialog, "Custom2").gameObject.AddComponent<TextPic>();
            Ui.Button(dialog, "CancelButton");
            var display = new GameObject("VehicleDisplay");
            // The car shown in the popup goes 20 m along x, away from the garage's stand at the
            // origin.
            display.transform.position = new Vector3(20, 0, 0);
            popup._vehicleDisplay = display.AddComponent<InstantiateVehicle>();
            // A fresh event, so Build can add its listener to it.
            popup.onVehicleGot = new UnityEvent();
            return popup;
        }

        // Yes goes to the store's tab of that currency.
        static void NotEnoughCurrencyPopUp(GameObject canvas)
        {
            var go = Ui.Panel(canvas, "NotEnoughPopUp");
            go.AddComponent<DialogInstance>();
            var dialog = Ui.Panel(go, "Dialog");
            Ui.Button(dialog, "YesButton");
            Ui.Button(dialog, "NoButton");
            var popup = go.AddComponent<ShowNotEnoughCurrencyPopUp>();
            // The title and message take the currency's name through {0}.
            popup.NotEnoughTitle = new LocalisableText(false, "NOT ENOUGH {0}");
            popup.MessageText = new LocalisableText(false, "GET MORE {0} IN THE STORE?");
        }
    }
}
