// Scene "Loading".
namespace Host.Scenes
{
    public static class LoadingBuilder
    {
        public static void Build()
        {
        }
    }
}
