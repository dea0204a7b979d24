// A chapter of the game: a GameFramework world (world n is the GameMode n - 1) with the XP that unlocks it, set up from its ChapterConfig (Resources/Chapters/<GameMode>).
using GameFramework.GameStructure.Worlds.ObjectModel;
using UnityEngine;

public class DA2Chapter : World
{
    public int XPValueToUnlock { get; set; }
    public ChapterConfig Config { get; private set; }

    public override void LoadData()
    {
        Config = Resources.Load<ChapterConfig>("Chapters/" + (GameMode)(Number - 1));
        if (Config == null)
        {
            return;
        }
        ValueToUnlock = Config.UnlockCoins;
        XPValueToUnlock = Config.UnlockXP;
    }
}
