// Stand-in for UnityEngine.JsonUtility: Unity's rules (public and [SerializeField] fields of serializable types, no properties) over System.Text.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;

namespace UnityEngine
{
    public static class JsonUtility
    {
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
        static readonly JsonDocumentOptions options = new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip };

        public static T FromJson<T>(string json)
        {
            if (string.IsNullOrEmpty(json)) return default(T);
            Type type = typeof(T);
            if (typeof(Object).IsAssignableFrom(type))
                throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");
            object obj = New(type);
            Populate(obj, json);
            return (T)obj;
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (objectToOverwrite == null) throw new ArgumentNullException("objectToOverwrite");
            if (string.IsNullOrEmpty(json)) return;
            Populate(objectToOverwrite, json);
        }

        static void Populate(object target, string json)
        {
            try
            {
                using (var doc = JsonDocument.Parse(json, options))
                {
                    if (doc.RootElement.ValueKind != JsonValueKind.Object) throw new ArgumentException("JSON must represent an object type.");
                    Populate(target, doc.RootElement);
                }
            }
            catch (JsonException e)
            {
                throw new ArgumentException("JSON parse error: " + e.Message);
            }
        }

        static void Populate(object target, JsonElement json)
        {
            foreach (FieldInfo f in Fields(target.GetType()))
                if (json.TryGetProperty(f.Name, out JsonElement v) && TryRead(f.FieldType, v, f.GetValue(target), out object value))
                    f.SetValue(target, value);
        }

        static FieldInfo[] Fields(Type type)
        {
            lock (fieldCache)
            {
                if (fieldCache.TryGetValue(type, out FieldInfo[] cached)) return cached;
                var list = new List<FieldInfo>();
                for (Type t = type; t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
                {
                    // Fields declared on the engine's own UnityEngine base types are skipped, so
                    // only the script's own fields are read.
                    if (t.Assembly == typeof(Object).Assembly && typeof(Object).IsAssignableFrom(t) && (t.Namespace ?? "").StartsWith("UnityEngine")) break;
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false))
                            list.Add(f);
                }
                return fieldCache[type] = list.ToArray();
            }
        }

        static bool IsNested(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t.IsAbstract || t.IsInterface || t.IsPointer || t.IsGenericType || t == typeof(decimal)) return false;
            return t.IsValueType || t.IsDefined(typeof(SerializableAttribute), false);
        }

        static object New(Type t)
        {
            if (t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                return Activator.CreateInstance(t, true);
            return RuntimeHelpers.GetUninitializedObject(t);
        }

        static bool TryRead(Type t, JsonElement v, object existing, out object value)
        {
            value = null;
            JsonValueKind k = v.ValueKind;
            if (t == typeof(string))
            {
                if (k == JsonValueKind.String) value = v.GetString();
                return k == JsonValueKind.String || k == JsonValueKind.Null;
            }
            if (t == typeof(bool))
            {
                if (k != JsonValueKind.True && k != JsonValueKind.False) return false;
                value = k == JsonValueKind.True;
                return true;
            }
            if (t.IsEnum)
            {
                if (k == JsonValueKind.Number && v.TryGetInt64(out long n)) { value = Enum.ToObject(t, n); return true; }
                if (k == JsonValueKind.String && Enum.TryParse(t, v.GetString(), true, out object e)) { value = e; return true; }
                return false;
            }
            if (t.IsPrimitive || t == typeof(decimal))
            {
                if (k != JsonValueKind.Number) return false;
                try
                {
                    if (t == typeof(float) || t == typeof(double) || t == typeof(decimal)) value = Convert.ChangeType(v.GetDouble(), t);
                    else if (v.TryGetInt64(out long l)) value = Convert.ChangeType(l, t);
                    else value = Convert.ChangeType(Math.Truncate(v.GetDouble()), t);
                    return true;
                }
                catch (OverflowException) { return false; }
                catch (InvalidCastException) { return false; }
            }
            // Fields that reference a UnityEngine.Object are never filled here, while Unity's
            // JsonUtility reads and writes such references as an instance ID.
            if (typeof(Object).IsAssignableFrom(t)) return false;
            if (t.IsArray || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)))
            {
                if (k != JsonValueKind.Array) return false;
                Type elem = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(elem));
                foreach (JsonElement e in v.EnumerateArray())
                    list.Add(TryRead(elem, e, null, out object item) ? item : (elem.IsValueType ? Activator.CreateInstance(elem) : null));
                if (t.IsArray)
                {
                    Array arr = Array.CreateInstance(elem, list.Count);
                    list.CopyTo(arr, 0);
                    value = arr;
                }
                else value = list;
                return true;
            }
            if (IsNested(t))
            {
                if (k != JsonValueKind.Object) return false;
                object obj = existing ?? New(t);
                Populate(obj, v);
                value = obj;
                return true;
            }
            return false;
        }
    }
}
