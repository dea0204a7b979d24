// Stand-in for UnityEngine.Gizmos and GUI: editor and immediate-mode drawing, all no-ops.
namespace UnityEngine
{
    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static void DrawCube(Vector3 center, Vector3 size) { }
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }

    public class GUI
    {
        public static void Box(Rect position, string text) { }
    }
}
