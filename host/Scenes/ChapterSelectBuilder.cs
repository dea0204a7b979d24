// Scene "ChapterSelect".
namespace Host.Scenes
{
    public static class ChapterSelectBuilder
    {
        public static void Build()
        {
        }
    }
}
