// Stand-in for UnityEngine.GameObject: components, activation, tags, Find, SendMessage by reflection.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal SceneData sceneData;
        internal bool isPrefab;
        bool activeSelfField = true;
        string tagField = "Untagged";

        public Transform transform { get; internal set; }
        public int layer { get; set; }
        /// <summary>
        /// The setter stores any string, so an undefined tag is accepted in this stub, unlike
        /// Unity, which throws a UnityException for a tag not defined in the Tag Manager.
        /// </summary>
        public string tag { get { return tagField; } set { tagField = value; } }
        public bool isStatic { get; set; }
        public GameObject gameObject { get { return this; } }
        public Scene scene { get { var r = transform.root.gameObject; return new Scene(r.sceneData); } }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, new Type[0]) { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            bool rect = components.Any(t => typeof(RectTransform).IsAssignableFrom(t));
            transform = rect ? new RectTransform() : new Transform();
            transform.go = this;
            this.components.Add(transform);
            Engine.Register(this);
            foreach (var t in components)
                if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
        }

        public bool activeSelf { get { return activeSelfField; } }
        public bool activeInHierarchy
        {
            get
            {
                if (destroyed || isPrefab || !activeSelfField) return false;
                var p = transform.parent;
                return p == null ? true : p.gameObject.activeInHierarchy;
            }
        }
        [Obsolete] public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

        public void SetActive(bool value)
        {
            if (activeSelfField == value) return;
            bool before = activeInHierarchy;
            activeSelfField = value;
            bool after = activeInHierarchy;
            if (before != after) Engine.ActivationChanged(this, after);
        }

        internal void SetActiveRaw(bool value) { activeSelfField = value; }
        public bool CompareTag(string tag) { return tagField == tag; }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type.IsInstanceOfType(transform)) return transform;
                var rt = (Transform)Activator.CreateInstance(type);
                transform.ReplaceWith(rt);
                components[0] = rt;
                transform = rt;
                return rt;
            }
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            components.Add(c);
            foreach (var req in type.GetCustomAttributes(true).Where(a => a.GetType().Name == "RequireComponent"))
                foreach (var f in req.GetType().GetFields().Where(f => f.FieldType == typeof(Type)))
                    if (f.GetValue(req) is Type rt && GetComponent(rt) == null) AddComponent(rt);
            if (c is Behaviour b && activeInHierarchy && !Engine.Suspended) Engine.EnableBehaviour(b);
            return c;
        }

        internal IEnumerable<Component> Live { get { return components.Where(c => !c.destroyed); } }

        public T GetComponent<T>() { return Live.OfType<T>().FirstOrDefault(); }
        public Component GetComponent(Type type) { return Live.FirstOrDefault(type.IsInstanceOfType); }
        public Component GetComponent(string type) { return Live.FirstOrDefault(c => c.GetType().Name == type); }
        public bool TryGetComponent<T>(out T component) { component = GetComponent<T>(); return component != null; }
        public T[] GetComponents<T>() { return Live.OfType<T>().ToArray(); }
        public void GetComponents<T>(List<T> results) { results.Clear(); results.AddRange(Live.OfType<T>()); }
        public Component[] GetComponents(Type type) { return Live.Where(type.IsInstanceOfType).ToArray(); }

        IEnumerable<GameObject> Descendants(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) yield break;
            yield return this;
            foreach (var child in transform.children.ToArray())
                foreach (var g in child.gameObject.Descendants(includeInactive)) yield return g;
        }
        IEnumerable<GameObject> Ancestors()
        {
            for (var t = transform; t != null; t = t.parent) yield return t.gameObject;
        }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive) { return AllIn(includeInactive).OfType<T>().FirstOrDefault(); }
        public Component GetComponentInChildren(Type type) { return GetComponentInChildren(type, false); }
        public Component GetComponentInChildren(Type type, bool includeInactive) { return AllIn(includeInactive).FirstOrDefault(type.IsInstanceOfType); }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return AllIn(includeInactive).OfType<T>().ToArray(); }
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results) { results.Clear(); results.AddRange(GetComponentsInChildren<T>(includeInactive)); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) { return AllIn(includeInactive).Where(type.IsInstanceOfType).ToArray(); }
        // Prefab templates and inactive roots are searched whole, like Unity does for a prefab asset.
        IEnumerable<Component> AllIn(bool includeInactive) { return Descendants(includeInactive || isPrefab).SelectMany(g => g.Live); }
        public T GetComponentInParent<T>() { return Ancestors().Where(g => g.activeInHierarchy || g.isPrefab).SelectMany(g => g.Live.OfType<T>()).FirstOrDefault(); }
        public T[] GetComponentsInParent<T>(bool includeInactive = false) { return Ancestors().Where(g => includeInactive || g.activeInHierarchy || g.isPrefab).SelectMany(g => g.Live.OfType<T>()).ToArray(); }

        public static GameObject Find(string name) { return Engine.Find(name); }
        public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
        /// <summary>
        /// An undefined tag gives null here and an empty array in FindGameObjectsWithTag below,
        /// because the tag is only compared as a string; Unity throws a UnityException for a tag
        /// that is not defined.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) { return Engine.ActiveObjects().FirstOrDefault(g => g.tag == tag); }
        public static GameObject[] FindGameObjectsWithTag(string tag) { return Engine.ActiveObjects().Where(g => g.tag == tag).ToArray(); }

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!activeInHierarchy) return;
            if (!Engine.SendMessage(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
        public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string methodName, object parameter) { BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
        {
            bool any = false;
            foreach (var g in Descendants(false).ToArray()) any |= Engine.SendMessage(g, methodName, parameter);
            if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
        }
        public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool any = false;
            foreach (var g in Ancestors().ToArray()) if (g.activeInHierarchy) any |= Engine.SendMessage(g, methodName, value);
            if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessageUpwards " + methodName + " has no receiver!");
        }
    }
}
