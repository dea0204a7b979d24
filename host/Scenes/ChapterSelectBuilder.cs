// Scene "ChapterSelect" (also "Chapter_sel_itouch"): a tile for each chapter (Academy, Extreme, Free Drive) with its lock and stars
// (ChapterStatus), the chapter unlock popup that a locked tile opens, the update popup and the back button.
using GameFramework.Localisation.ObjectModel;
using GameFramework.UI.Dialogs.Components;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Host.Scenes
{
    public static class ChapterSelectBuilder
    {
        public static void Build()
        {
            var root = Ui.Canvas("ChapterSelect");
            var select = root.AddComponent<ChapterSelect>();
            root.AddComponent<BackButtonFunction>().SceneName = "Menu";
            Ui.Button(root, "Back").gameObject.AddComponent<BackButton>();

            var chapters = Ui.Panel(root, "Chapters");
            Tile(chapters, "Academy", "ACADEMY", 1, 18, select.OpenAcademy);
            Tile(chapters, "Extreme", "EXTREME", 2, 12, select.OpenExtreme);
            Tile(chapters, "FreeDrive", "FREE DRIVE", 3, 6, select.OpenFreeDrive);
            var stars = Ui.Panel(root, "StarsRequired");
            Ui.Text(stars, "Count");
            stars.AddComponent<StarsRequired>();

            select.unlockChapterPopUp = UnlockPopUp(root);

            var update = Ui.Panel(root, "UpdatePopUp");
            var updateDialog = Ui.Panel(update, "Dialog");
            Ui.Text(updateDialog, "Title", "UPDATE AVAILABLE");
            Ui.Text(updateDialog, "Text", "A NEW VERSION OF THE GAME IS AVAILABLE.");
            Ui.Label(Ui.Button(updateDialog, "YesButton"), "UPDATE");
            Ui.Label(Ui.Button(updateDialog, "CancelButton"), "LATER");
            update.AddComponent<DialogInstance>();
            update.AddComponent<ShowUpdatePopUp>();
        }

        // A chapter tile: its ChapterStatus reads the world's saved unlocked state ("W<n>.IsUnlocked").
        static void Tile(GameObject parent, string name, string title, int world, int totalStars, UnityAction open)
        {
            var tile = Ui.Button(parent, name, open).gameObject;
            Ui.Text(tile, "Name", title);
            var status = tile.AddComponent<ChapterStatus>();
            status.playerprefs_name = "W" + world + ".IsUnlocked";
            status.totalStarsForThisChapter = totalStars;
            status.lockImage = Ui.Panel(tile, "Lock");
            status.starImage = Ui.Panel(tile, "StarIcon");
            status.lockcondition = new[] { Ui.Text(tile, "Stars"), Ui.Text(status.lockImage, "Need") };
        }

        // The unlock popup (kept inactive; ChapterSelect shows a copy): buy coins is the dialog's Yes, unlock with coins its Cancel, close its No.
        static ShowUnlockChapterPopUp UnlockPopUp(GameObject root)
        {
            var go = Ui.Panel(root, "UnlockChapterPopUp", false);
            var dialog = Ui.Panel(go, "Dialog");
            Ui.Text(dialog, "Title");
            Ui.Text(dialog, "Text");
            go.AddComponent<DialogInstance>();
            var popUp = go.AddComponent<ShowUnlockChapterPopUp>();
            popUp.Title = new LocalisableText(false, "UNLOCK {0}");
            popUp.Message = new LocalisableText(false, "{0}: unlock for {1} coins, or reach {2} XP.");
            popUp.WatchVideoButtonText = new LocalisableText(false, "WATCH {0} ADS TO UNLOCK OPEN WORLD");
            popUp.BuyCoinButton = Ui.Label(Ui.Button(dialog, "YesButton"), "BUY COINS");
            popUp.UnlockButton = Ui.Label(Ui.Button(dialog, "CancelButton"), "UNLOCK");
            Ui.Label(Ui.Button(dialog, "NoButton"), "CLOSE");
            popUp.WatchVideoButton = Ui.Label(Ui.Button(dialog, "WatchVideoButton"), "");
            return popUp;
        }

    }
}
