// Stand-in for UnityEngine.UI.ScrollRect: a drag moves content along the enabled axes; no inertia, so velocity stays as set.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : UIBehaviour, IDragHandler
    {
        public RectTransform content;
        public bool horizontal = true;
        public bool vertical = true;
        public Vector2 velocity { get; set; }

        public virtual void OnDrag(PointerEventData eventData)
        {
            if (!IsActive() || content == null) return;
            var p = content.anchoredPosition;
            if (horizontal) p.x += eventData.delta.x;
            if (vertical) p.y += eventData.delta.y;
            content.anchoredPosition = p;
        }
    }
}
