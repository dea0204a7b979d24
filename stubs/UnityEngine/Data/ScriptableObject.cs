// Stand-in for UnityEngine.ScriptableObject: a plain data asset; CreateInstance calls its Awake and OnEnable as Unity does.
using System;
using System.Reflection;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }

        public static ScriptableObject CreateInstance(Type type)
        {
            ScriptableObject so = Create(type);
            if (so != null) Init(so);
            return so;
        }

        internal static ScriptableObject Create(Type type)
        {
            if (type == null || type.IsAbstract || !typeof(ScriptableObject).IsAssignableFrom(type)) return null;
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.name = "";
            return so;
        }

        internal static void Init(ScriptableObject so)
        {
            Call(so, "Awake");
            Call(so, "OnEnable");
        }

        static void Call(ScriptableObject so, string message)
        {
            for (Type t = so.GetType(); t != null && t != typeof(ScriptableObject); t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (m != null)
                {
                    try { m.Invoke(so, null); }
                    catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
                    return;
                }
            }
        }
    }
}
