// Stands in for Game Framework's Level (GameFramework.GameStructure.Levels.ObjectModel): a game item saved under "L<Number>." with a coin target; the game's AcademyLevel derives from it.
using GameFramework.GameStructure.GameItems.ObjectModel;

namespace GameFramework.GameStructure.Levels.ObjectModel
{
    public class Level : GameItem
    {
        public int CoinTarget { get; set; }
        protected override string IdentifierBase { get { return "L"; } }
    }
}
