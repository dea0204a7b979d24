// Scene "Menu".
namespace Host.Scenes
{
    public static class MenuBuilder
    {
        public static void Build()
        {
        }
    }
}
