// Part of the UnityEngine stand-in: Object.Instantiate. Clones a GameObject tree with its components' serialized field
// values (an engine component's whole state), references into the cloned tree remapped, then wakes the clone.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    static class Cloner
    {
        public static Object Instantiate(Object original, Transform parent, bool worldSpace, Vector3 pos, Quaternion rot, bool setPosRot)
        {
            if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            if (!(original is GameObject) && !(original is Component))
            {
                var a = original.CloneAsset();
                a.name = original.name + "(Clone)";
                return a;
            }
            var src = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<KeyValuePair<Component, Component>>();
            GameObject clone;
            Engine.BeginClone();
            try
            {
                clone = CloneTree(src, map, pairs);
                clone.name = src.name + "(Clone)";
                foreach (var p in pairs) CopyFields(p.Key, p.Value, map);
                if (parent != null) clone.transform.SetParent(parent, worldSpace && !setPosRot);
                if (setPosRot) { clone.transform.position = pos; clone.transform.rotation = rot; }
            }
            finally { Engine.EndClone(); }
            if (!Engine.Suspended && clone.activeInHierarchy) Engine.Activate(clone);
            return original is GameObject ? clone : (Object)map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            var g = new GameObject(src.name);
            g.SetActiveRaw(src.activeSelf);
            g.tag = src.tag;
            g.layer = src.layer;
            if (src.transform.GetType() != typeof(Transform)) g.AddComponent(src.transform.GetType());
            map[src] = g;
            map[src.transform] = g.transform;
            g.transform.localPosition = src.transform.localPosition;
            g.transform.localRotation = src.transform.localRotation;
            g.transform.localScale = src.transform.localScale;
            pairs.Add(new KeyValuePair<Component, Component>(src.transform, g.transform));
            foreach (var c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                var d = (Component)Activator.CreateInstance(c.GetType(), true);
                d.go = g;
                g.components.Add(d);
                if (c is Behaviour cb) ((Behaviour)d).enabled = cb.enabled;
                map[c] = d;
                pairs.Add(new KeyValuePair<Component, Component>(c, d));
            }
            foreach (var child in src.transform.children.ToArray())
                CloneTree(child.gameObject, map, pairs).transform.SetParent(g.transform, false);
            return g;
        }

        static bool Stop(Type t)
        {
            return t == null || t == typeof(MonoBehaviour) || t == typeof(Behaviour) || t == typeof(Component) || t == typeof(Object) || t == typeof(Transform) || t == typeof(object);
        }

        static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            for (var t = src.GetType(); !Stop(t); t = t.BaseType)
            {
                bool engine = t.Assembly == Engine.EngineAssembly;
                foreach (var f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (f.IsLiteral || f.IsStatic || engine && f.IsNotSerialized) continue;
                    if (!engine && (!Engine.IsSerialized(f) || !UnitySerializable(f.FieldType))) continue;
                    f.SetValue(dst, CloneValue(f.GetValue(src), map));
                }
            }
        }

        static bool UnitySerializable(Type t)
        {
            // Any struct passes here, whereas Unity serializes only its built-in structs and those
            // marked [Serializable], so in Unity other struct fields keep their initial value in
            // the clone.
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType || typeof(Object).IsAssignableFrom(t)) return true;
            // Arrays and lists nested in each other, and arrays of more than one dimension, also
            // pass here, though Unity serializes none of them.
            if (t.IsArray) return UnitySerializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return UnitySerializable(t.GetGenericArguments()[0]);
            return Engine.IsPlainSerializable(t);
        }

        // A listener on a component of the cloned tree points at the clone's component, like a persistent listener.
        static Delegate RemapDelegate(Delegate d, Dictionary<object, object> map)
        {
            Delegate result = null;
            foreach (var part in d.GetInvocationList())
            {
                var target = part.Target is Object o && map.TryGetValue(o, out var m) ? m : null;
                result = Delegate.Combine(result, target == null ? part : Delegate.CreateDelegate(part.GetType(), target, part.Method));
            }
            return result;
        }

        static object CloneValue(object v, Dictionary<object, object> map)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out var r) ? r : o;
            var t = v.GetType();
            if (v is Delegate d) return RemapDelegate(d, map);
            if (t.IsValueType || v is string || v is Type) return v;
            // An object reached twice gives one shared copy, and cycles are kept; Unity's
            // serializer copies a plain class inline for each field, so there shared references
            // split unless they are marked [SerializeReference].
            if (map.TryGetValue(v, out var seen)) return seen;
            if (v is Array a)
            {
                var na = Array.CreateInstance(t.GetElementType(), a.Length);
                map[v] = na;
                for (int i = 0; i < a.Length; i++) na.SetValue(CloneValue(a.GetValue(i), map), i);
                return na;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(t);
                map[v] = nl;
                foreach (var e in (IList)v) nl.Add(CloneValue(e, map));
                return nl;
            }
            if (!Engine.IsPlainSerializable(t)) return v;
            var n = RuntimeHelpers.GetUninitializedObject(t);
            map[v] = n;
            // Every instance field is copied whatever its attributes, whereas Unity carries over
            // only the serialized fields of such a class.
            for (var bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
                foreach (var f in bt.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (!f.IsStatic) f.SetValue(n, CloneValue(f.GetValue(v), map));
            return n;
        }
    }
}
