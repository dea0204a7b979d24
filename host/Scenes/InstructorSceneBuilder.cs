// Scene "InstructorScene".
namespace Host.Scenes
{
    public static class InstructorSceneBuilder
    {
        public static void Build()
        {
        }
    }
}
