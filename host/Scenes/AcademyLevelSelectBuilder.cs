// Scene "Academy_LevelSelect", the level select of the chapter being played (Academy or Extreme; no other level select is named
// by the code): the selected level's details, the chapter's levels on pages of three (LevelSelectionAnim), locked ones not
// interactable, each choosing its level through LevelDataManager; back goes to the menu.
using System.Linq;
using GameFramework.GameStructure;
using GameFramework.Localisation.ObjectModel;
using UnityEngine;
using UnityEngine.UI;

namespace Host.Scenes
{
    public static class AcademyLevelSelectBuilder
    {
        public static void Build()
        {
            BuildLevelSelect("Academy_LevelSelect", (int)RALVENIXGameConstants.gameMode + 1).AddComponent<AcademyLevelSelectBackButtonFunction>().SceneName = "Menu";
        }

        // The caller adds the back function.
        public static GameObject BuildLevelSelect(string name, int world)
        {
            var root = Ui.Canvas(name);
            Ui.Button(root, "Back").gameObject.AddComponent<BackButton>();
            new GameObject("CarAndLevelUnlockManager").AddComponent<CarAndLevelUnlockManager>();

            var selected = Ui.Panel(root, "SelectedLevel");
            Ui.Text(selected, "Number").gameObject.AddComponent<ShowSelectedLevelNumberForSelectedWorld>();
            Ui.Text(selected, "Info").gameObject.AddComponent<ShowLevelInfoMod>().Format = new LocalisableText(false, "LEVEL {0}");
            Ui.Text(selected, "Reward").gameObject.AddComponent<ShowLevelRewardValue>();

            var gm = GameManager.Instance;
            var range = gm.WorldLevelNumbers[world - 1];
            var levels = gm.Levels.Items.Where(l => l.Number >= range.Min && l.Number <= range.Max).ToList();
            var pages = Ui.Panel(root, "Pages");
            var anim = pages.AddComponent<LevelSelectionAnim>();
            anim.panels = new GameObject[(levels.Count + 2) / 3];
            for (int p = 0; p < anim.panels.Length; p++)
            {
                anim.panels[p] = Ui.Panel(pages, "Page" + (p + 1), p == 0);
                anim.panels[p].AddComponent<Animator>();
            }
            for (int i = 0; i < levels.Count; i++)
            {
                var level = levels[i];
                var button = Ui.Button(anim.panels[i / 3], "Level" + (i + 1), () => LevelDataManager.instance.PlayLevel(level.Number));
                button.interactable = level.IsUnlocked;
                Ui.Text(button.gameObject, "Text", "LEVEL " + (i + 1));
                if (level is AcademyLevel academy) Ui.Text(button.gameObject, "Difficulty", academy.Difficulty.ToString());
            }
            anim.left = Ui.Button(root, "Left", anim.Leftbutton);
            anim.right = Ui.Button(root, "Right", anim.RightBtn);
            return root;
        }
    }
}
