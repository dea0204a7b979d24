// Stand-in for UI Extensions' SegmentedControl: its segments are its child objects that carry a Selectable, in order; tapping
// a segment's Button selects it (tapping the selected one clears the selection when allowSwitchingOff), and every change of
// selectedSegmentIndex (-1 = none) raises onValueChanged with the new index.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI.Extensions
{
    public class SegmentedControl : UIBehaviour
    {
        [Serializable] public class SegmentSelectedEvent : UnityEvent<int> { }

        public SegmentSelectedEvent onValueChanged = new SegmentSelectedEvent();
        public bool allowSwitchingOff;
        [SerializeField] int m_selectedSegmentIndex = -1;

        public Selectable[] segments
        {
            get
            {
                var list = new List<Selectable>();
                for (int i = 0; i < transform.childCount; i++)
                {
                    var s = transform.GetChild(i).GetComponent<Selectable>();
                    if (s != null) list.Add(s);
                }
                return list.ToArray();
            }
        }

        public int selectedSegmentIndex
        {
            get { return m_selectedSegmentIndex; }
            set
            {
                int count = segments.Length;
                if (count > 0) value = Math.Min(value, count - 1);
                value = Math.Max(value, -1);
                if (value == m_selectedSegmentIndex) return;
                m_selectedSegmentIndex = value;
                onValueChanged.Invoke(value);
            }
        }

        void Start()
        {
            foreach (var s in segments)
                if (s is Button b) b.onClick.AddListener(() => Tapped(b));
        }

        void Tapped(Button b)
        {
            int index = Array.IndexOf(segments, b);
            if (index < 0 || !IsActive()) return;
            selectedSegmentIndex = index == m_selectedSegmentIndex && allowSwitchingOff ? -1 : index;
        }
    }
}
