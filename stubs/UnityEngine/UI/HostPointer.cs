// Stand-in for the input module: the host's tap/hold/release/drag/slide commands, sent to handlers as Unity's EventSystem sends them,
// each press also a touch (Input.touchCount, mouse button 0) as on a phone.
using System;
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public static class HostPointer
    {
        class Press { public PointerEventData data; public GameObject drag; }

        // Objects held down by Down until Up; a Drag on one of them stays open until its Up.
        static readonly Dictionary<GameObject, Press> held = new Dictionary<GameObject, Press>();

        public static string Click(GameObject go)
        {
            var target = Handler<IPointerClickHandler>(go, EventTriggerType.PointerClick);
            string refusal = Refuse(go, target, "nothing to tap");
            if (refusal != null) return refusal;
            var e = NewEvent(go);
            Input.HostTouch(e.position, TouchPhase.Began);
            Input.HostTouch(e.position, TouchPhase.Ended);
            Send<IPointerClickHandler>(target, h => h.OnPointerClick(e));
            return null;
        }

        public static string Down(GameObject go)
        {
            var down = Handler<IPointerDownHandler>(go, EventTriggerType.PointerDown);
            var any = down ?? Handler<IPointerUpHandler>(go, EventTriggerType.PointerUp) ?? Handler<IDragHandler>(go, EventTriggerType.Drag);
            string refusal = Refuse(go, any, "nothing to hold");
            if (refusal != null) return refusal;
            foreach (var k in new List<GameObject>(held.Keys)) if (k == null) held.Remove(k);
            var p = new Press { data = NewEvent(go) };
            held[go] = p;
            Input.HostTouch(p.data.position, TouchPhase.Began);
            if (down != null) Send<IPointerDownHandler>(down, h => h.OnPointerDown(p.data));
            return null;
        }

        public static string Up(GameObject go)
        {
            Press p = null;
            if (!ReferenceEquals(go, null) && held.TryGetValue(go, out p)) held.Remove(go);
            var up = Handler<IPointerUpHandler>(go, EventTriggerType.PointerUp);
            if (p == null)
            {
                string refusal = Refuse(go, up, "nothing to release");
                if (refusal != null) return refusal;
            }
            // A pointer that was pressed is released wherever it is, as in Unity: no raycast or interactable check.
            else if (go == null || !go.activeInHierarchy) return "hidden";
            var e = p != null ? p.data : NewEvent(go);
            Input.HostTouch(e.position, TouchPhase.Ended);
            if (up != null) Send<IPointerUpHandler>(up, h => h.OnPointerUp(e));
            if (p != null && p.drag != null) Send<IEndDragHandler>(p.drag, h => h.OnEndDrag(e));
            return null;
        }

        // On a held object the drag stays open until Up; otherwise it is a whole gesture: down, begin, drag, up, end.
        public static string Drag(GameObject go, float dx, float dy)
        {
            var target = Handler<IDragHandler>(go, EventTriggerType.Drag);
            Press p = null;
            if (!ReferenceEquals(go, null) && held.TryGetValue(go, out p))
            {
                if (go == null || !go.activeInHierarchy) return "hidden";
                if (target == null) return "nothing to drag";
                DragBy(p, target, dx, dy);
                return null;
            }
            string refusal = Refuse(go, target, "nothing to drag");
            if (refusal != null) return refusal;
            Down(go);
            DragBy(held[go], target, dx, dy);
            Up(go);
            return null;
        }

        public static string Slide(GameObject go, float value)
        {
            if (go == null) return "not found";
            if (!go.activeInHierarchy) return "hidden";
            var slider = go.GetComponent<Slider>();
            if (slider == null) return "no slider";
            if (!slider.isActiveAndEnabled) return "disabled";
            string refusal = Refuse(go, go, null);
            if (refusal != null) return refusal;
            slider.value = value;
            return null;
        }

        static void DragBy(Press p, GameObject target, float dx, float dy)
        {
            var e = p.data;
            if (p.drag == null)
            {
                p.drag = target;
                e.delta = Vector2.zero;
                Send<IBeginDragHandler>(target, h => h.OnBeginDrag(e));
            }
            e.delta = new Vector2(dx, dy);
            e.position = e.position + e.delta;
            Send<IDragHandler>(target, h => h.OnDrag(e));
        }

        static string Refuse(GameObject go, GameObject target, string nothing)
        {
            if (go == null) return "not found";
            if (!go.activeInHierarchy) return "hidden";
            if (target == null) return nothing;
            foreach (var s in target.GetComponents<Selectable>())
                if (s.isActiveAndEnabled && !s.IsInteractable()) return "not interactable";
            for (var t = go.transform; t != null; t = t.parent)
                foreach (var g in t.GetComponents<CanvasGroup>())
                {
                    if (!g.enabled) continue;
                    if (!g.interactable) return "not interactable";
                    if (!g.blocksRaycasts) return "not reachable (raycasts blocked)";
                }
            // A pointer reaches an object through its own or its children's graphics; a blank object with none is reachable.
            var graphics = go.GetComponentsInChildren<Graphic>();
            if (graphics.Length > 0 && !Array.Exists(graphics, g => g.isActiveAndEnabled && g.raycastTarget))
                return "not reachable (no raycast target)";
            return null;
        }

        // As ExecuteEvents.GetEventHandler: the object itself or its nearest parent with an enabled handler. An
        // EventTrigger counts only when it has an entry for this event, so a tap on a pedal says there is nothing to tap.
        static GameObject Handler<T>(GameObject go, EventTriggerType id)
        {
            if (go == null) return null;
            for (var t = go.transform; t != null; t = t.parent)
                foreach (var c in t.GetComponents<Component>())
                    if (c is T && ShouldSend(c) && (!(c is EventTrigger et) || et.Has(id))) return t.gameObject;
            return null;
        }

        static bool ShouldSend(Component c) { return c != null && (!(c is Behaviour b) || b.isActiveAndEnabled); }

        static void Send<T>(GameObject target, Action<T> call)
        {
            foreach (var c in target.GetComponents<Component>())
            {
                if (!(c is T h) || !ShouldSend(c)) continue;
                try { call(h); }
                catch (Exception ex) { Debug.LogException(ex); }
            }
        }

        static PointerEventData NewEvent(GameObject go)
        {
            var p = go.transform.position;
            var at = new Vector2(p.x, p.y);
            return new PointerEventData(EventSystem.current) { position = at, pressPosition = at };
        }
    }
}
