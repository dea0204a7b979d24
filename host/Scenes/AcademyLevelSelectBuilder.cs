// Scene "Academy_LevelSelect".
namespace Host.Scenes
{
    public static class AcademyLevelSelectBuilder
    {
        public static void Build()
        {
        }
    }
}
