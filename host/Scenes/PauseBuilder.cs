// Scene "Pause".
namespace Host.Scenes
{
    public static class PauseBuilder
    {
        public static void Build()
        {
        }
    }
}
