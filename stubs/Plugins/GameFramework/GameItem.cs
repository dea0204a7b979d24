// Stands in for Game Framework's GameItem (GameFramework.GameStructure.GameItems.ObjectModel): a numbered item (world, level) whose unlocked state, completion and stars are kept in PlayerPrefs under "<prefix><Number>.<field>".
using UnityEngine;

namespace GameFramework.GameStructure.GameItems.ObjectModel
{
    public class GameItem
    {
        public enum LocalisableSpriteType { UnlockWindow }

        public int Number { get; set; }
        public string Name { get; set; }
        public bool IsUnlocked { get; set; }
        public bool IsCompleted { get; set; }
        public int ValueToUnlock { get; set; }
        public int StarsWon { get; set; } // bit (star - 1) set when that star is won

        // "W" for worlds, "L" for levels: the PlayerPrefs keys are e.g. "W2.IsUnlocked", "L7.StarsWon".
        protected virtual string IdentifierBase { get { return "I"; } }
        string Key(string field) { return IdentifierBase + Number + "." + field; }

        // Called by GameManager once Number, Name and ValueToUnlock are set, before the saved state is read; a game subclass fills its own data here.
        public virtual void LoadData() { }

        public void LoadPlayerPrefs(bool unlockedByDefault)
        {
            IsUnlocked = PlayerPrefs.GetInt(Key("IsUnlocked"), unlockedByDefault ? 1 : 0) == 1;
            IsCompleted = PlayerPrefs.GetInt(Key("IsCompleted"), 0) == 1;
            StarsWon = PlayerPrefs.GetInt(Key("StarsWon"), 0);
        }

        public virtual void UpdatePlayerPrefs()
        {
            PlayerPrefs.SetInt(Key("IsUnlocked"), IsUnlocked ? 1 : 0);
            PlayerPrefs.SetInt(Key("IsCompleted"), IsCompleted ? 1 : 0);
            PlayerPrefs.SetInt(Key("StarsWon"), StarsWon);
        }

        public bool IsStarWon(int star) { return (StarsWon & (1 << (star - 1))) != 0; }
        public void StarWon(int star, bool won) { StarsWon = won ? StarsWon | (1 << (star - 1)) : StarsWon & ~(1 << (star - 1)); }

        // No art ships headless: a blank sprite named after the item and the use.
        public Sprite GetSpriteByType(LocalisableSpriteType type) { return new Sprite { name = IdentifierBase + Number + "." + type }; }
    }
}
