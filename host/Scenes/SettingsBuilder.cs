// Scene "Settings".
namespace Host.Scenes
{
    public static class SettingsBuilder
    {
        public static void Build()
        {
        }
    }
}
