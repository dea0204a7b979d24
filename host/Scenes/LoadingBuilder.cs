// Scene "Loading": the loading screen (a tip, a progress bar and its percentage) that loads the chosen level and stays over it for a while.
using UnityEngine;
using UnityEngine.UI;

namespace Host.Scenes
{
    public static class LoadingBuilder
    {
        public static void Build()
        {
            var root = Ui.Canvas("LoadingScreen");
            root.AddComponent<LoadingScene>();
            var tips = root.AddComponent<LoadingTips>();
            Ui.Text(root, "Tip", "TIP: USE YOUR INDICATORS BEFORE YOU TURN.");
            tips.LoadingBarFill = Ui.Panel(root, "LoadingBar").AddComponent<Image>();
            tips.LoadingBarFill.type = Image.Type.Filled;
            tips.LoadingBarFill.fillAmount = 0;
            tips.loadingPercentage = Ui.Text(root, "Percentage", "0%");
        }
    }
}
