// Scene "Intro", its data part: the game's worlds and levels (GameManager) and the level data (LoadDynamicData).
namespace Host.Scenes
{
    public static class IntroDataBuilder
    {
        public static void Build()
        {
        }
    }
}
