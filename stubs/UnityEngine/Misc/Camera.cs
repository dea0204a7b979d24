// Stand-in for UnityEngine.Camera: keeps its values, draws nothing; projects points with a simple pinhole model.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;

        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (var c in FindObjectsOfType<Camera>())
                {
                    if (!c.isActiveAndEnabled) continue;
                    if (c.CompareTag("MainCamera")) return c;
                    if (first == null) first = c;
                }
                return first;
            }
        }

        // Screen pixels from the bottom left; z is the distance along the camera's forward axis.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float w = Screen.width, h = Screen.height;
            float tan = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            float sy = p.y / (p.z * tan);
            float sx = p.x / (p.z * tan * (w / h));
            return new Vector3(w * 0.5f * (1f + sx), h * 0.5f * (1f + sy), p.z);
        }
    }
}
