// Stands in for Game Framework's ShowLevelInfo (GameFramework.GameStructure.Levels.Components): writes the selected level's details into the Text on its object, through a LocalisableText format ({0} number in its world, {1} name, {2} coin target, {3} value to unlock).
using GameFramework.GameStructure.Levels.ObjectModel;
using GameFramework.Localisation.ObjectModel;
using UnityEngine;
using UnityEngine.UI;

namespace GameFramework.GameStructure.Levels.Components
{
    public class ShowLevelInfo : MonoBehaviour
    {
        public LocalisableText Format = new LocalisableText(false, "{1}");

        void Start() { RunMethod(true); }

        public virtual void RunMethod(bool isStart = true)
        {
            var text = GetComponent<Text>();
            var gm = GameManager.Instance;
            Level level = gm != null ? gm.Levels.Selected : null;
            if (text == null || level == null) return;
            int w = gm.WorldNumberOfLevel(level.Number);
            int inWorld = w == 0 ? level.Number : level.Number - gm.WorldLevelNumbers[w - 1].Min + 1;
            text.text = Format.FormatValue(inWorld, level.Name, level.CoinTarget, level.ValueToUnlock);
        }
    }
}
