// Scene "LevelSelect_FreeMode": the level select of the free drive chapter (Open_World), built as the academy one.
namespace Host.Scenes
{
    public static class LevelSelectFreeModeBuilder
    {
        public static void Build()
        {
            AcademyLevelSelectBuilder.BuildLevelSelect("LevelSelect_FreeMode", (int)GameMode.Open_World + 1).AddComponent<BackButtonFunction>().SceneName = "Menu";
        }
    }
}
