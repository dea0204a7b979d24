// Scene "Menu": the main menu, its mode and more-games tabs, the bottom bar (MenuBottomToggle) and the back key's handler.
// Its buttons load the scenes they open (Settings over the Menu, as SettingsManager expects).
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Host.Scenes
{
    public static class MenuBuilder
    {
        public static void Build()
        {
            var canvas = Ui.Canvas("MenuCanvas");
            canvas.AddComponent<BackButtonFunction>();
            var bar = Ui.Panel(canvas, "BottomBar");
            bar.AddComponent<CanvasGroup>();
            var toggleGo = Ui.Panel(bar, "MenuBottomToggle");
            var group = toggleGo.AddComponent<ToggleGroup>();
            var bottom = toggleGo.AddComponent<MenuBottomToggle>();

            var top = Ui.Panel(canvas, "TopBar");
            Ui.Button(top, "SettingsButton", () => SceneManager.LoadScene("Settings", LoadSceneMode.Additive));
            Ui.Button(top, "GarageButton", () => SceneManager.LoadScene("Garage"));

            // In MENUSTATE's order of values; Rewards and Shop_Menu have no panel.
            string[] toggles = { "Academy", "Extreme", "FreeDrive", "Rewards", "Shop", "MoreGames" };
            string[] titles = { "ACADEMY", "EXTREME", "FREE DRIVE", null, null, "MORE GAMES" };
            bottom.Toggles = new Toggle[toggles.Length];
            bottom.Tabs = new GameObject[toggles.Length];
            for (int i = 0; i < toggles.Length; i++)
            {
                bottom.Toggles[i] = Ui.Toggle(toggleGo, toggles[i], false, group);
                if (titles[i] == null) continue;
                var tab = Ui.Panel(canvas, ((MENUSTATE)i).ToString(), false);
                Ui.Text(tab, "Title", titles[i]);
                bottom.Tabs[i] = tab;
            }
            Ui.Button(bottom.Tabs[0], "ChaptersButton", () => SceneManager.LoadScene("ChapterSelect"));
            Ui.Button(bottom.Tabs[1], "ChaptersButton", () => SceneManager.LoadScene("ChapterSelect"));
            Ui.Button(bottom.Tabs[2], "PlayButton", () => SceneManager.LoadScene("LevelSelect_FreeMode"));
            RewardsBuilder.AddToMenu(canvas, top, bottom);
        }
    }
}
