// Scene "LevelSelect_FreeMode".
namespace Host.Scenes
{
    public static class LevelSelectFreeModeBuilder
    {
        public static void Build()
        {
        }
    }
}
