// Stand-in for UI Extensions' VRInputModule: a world-space cursor's input. The object under the cursor is kept; a submit
// clicks it as a tap does.
using UnityEngine.EventSystems;

namespace UnityEngine.UI.Extensions
{
    public class VRInputModule : MonoBehaviour
    {
        public static Vector3 cursorPosition;
        public static GameObject hovered;

        public static void PointerEnter(GameObject obj) { hovered = obj; }
        public static void PointerExit(GameObject obj) { if (hovered == obj) hovered = null; }
        public static void PointerSubmit(GameObject obj)
        {
            string refusal = HostPointer.Click(obj);
            if (refusal != null) Debug.Log("VR cursor submit on " + obj.name + " did nothing: " + refusal);
        }
    }
}
