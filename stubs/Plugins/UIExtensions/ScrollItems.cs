// Stand-in for UI Extensions' UI_InfiniteScroll and UI_ScrollRectOcclusion, which work on the items of the ScrollRect beside
// them (its content's children) once Init has been called: the infinite scroll moves an item that leaves one end of the row to
// the other end, at the items' spacing; the occlusion hides items that lie wholly outside the ScrollRect's own rect.
using System.Collections.Generic;

namespace UnityEngine.UI.Extensions
{
    public abstract class ScrollItemsBehaviour : MonoBehaviour
    {
        protected ScrollRect scrollRect;
        protected readonly List<Transform> items = new List<Transform>();
        protected bool horizontal;
        protected bool ready;

        public virtual void Init()
        {
            scrollRect = GetComponent<ScrollRect>();
            items.Clear();
            ready = scrollRect != null && scrollRect.content != null;
            if (!ready) return;
            horizontal = scrollRect.horizontal || !scrollRect.vertical;
            for (int i = 0; i < scrollRect.content.childCount; i++) items.Add(scrollRect.content.GetChild(i));
        }

        protected float Along(Vector3 v) { return horizontal ? v.x : v.y; }
        protected float Along(Vector2 v) { return horizontal ? v.x : v.y; }
        protected float PositionInView(Transform item) { return Along(scrollRect.content.localPosition) + Along(item.localPosition); }
        protected float Size(Transform t) { return t is RectTransform r ? Along(r.sizeDelta) : 0f; }
    }

    public class UI_InfiniteScroll : ScrollItemsBehaviour
    {
        float spacing;

        public override void Init()
        {
            base.Init();
            if (!ready) return;
            spacing = items.Count > 1 ? Mathf.Abs(Along(items[1].localPosition) - Along(items[0].localPosition)) : items.Count == 1 ? Size(items[0]) : 0f;
            ready = spacing > 0f;
        }

        void LateUpdate()
        {
            if (!ready) return;
            float span = spacing * items.Count;
            foreach (var item in items)
            {
                if (item == null) continue;
                float p = PositionInView(item);
                float shift = p > span / 2f ? -span : p < -span / 2f ? span : 0f;
                if (shift == 0f) continue;
                var local = item.localPosition;
                if (horizontal) local.x += shift; else local.y += shift;
                item.localPosition = local;
            }
        }
    }

    public class UI_ScrollRectOcclusion : ScrollItemsBehaviour
    {
        void LateUpdate()
        {
            if (!ready) return;
            float view = Size(scrollRect.transform);
            if (view <= 0f) return;
            foreach (var item in items)
            {
                if (item == null) continue;
                bool visible = Mathf.Abs(PositionInView(item)) - Size(item) / 2f <= view / 2f;
                if (item.gameObject.activeSelf != visible) item.gameObject.SetActive(visible);
            }
        }
    }
}
