// Scene "Loader".
namespace Host.Scenes
{
    public static class LoaderBuilder
    {
        public static void Build()
        {
        }
    }
}
