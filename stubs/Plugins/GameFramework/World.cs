// Stands in for Game Framework's World (GameFramework.GameStructure.Worlds.ObjectModel): a game item saved under "W<Number>."; the game's DA2Chapter derives from it.
using GameFramework.GameStructure.GameItems.ObjectModel;

namespace GameFramework.GameStructure.Worlds.ObjectModel
{
    public class World : GameItem
    {
        protected override string IdentifierBase { get { return "W"; } }
    }
}
