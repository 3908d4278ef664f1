// Stand-in for Unity's UnityEngine (not the engine): Instantiate. Clones a hierarchy with its components and
// serialized fields (public or [SerializeField], as Unity copies them); references inside the clone point at the clones.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    internal static class Cloner
    {
        static readonly Assembly engine = typeof(Object).Assembly;
        const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<Type, FieldInfo[]> componentFields = new Dictionary<Type, FieldInfo[]>();
        static readonly Dictionary<Type, FieldInfo[]> classFields = new Dictionary<Type, FieldInfo[]>();
        static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        internal static Object Instantiate(Object original)
        {
            if (!Object.Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null)
            {
                Object copy = original.CloneAsset();
                copy.destroyed = false;
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>();
            GameObject clone = PlayerLoop.Detached(() => CloneTree(src, map));
            CopyAll(map);
            clone.name = src.name + "(Clone)";
            SceneManager.TargetSceneForNewObjects().AddRoot(clone);
            Activate(clone);
            return map[original];
        }

        /// <summary>Copies of a scene's root hierarchies, still assets (no scene, no lifecycle), keeping their names;
        /// references from one root to another point at the copies.</summary>
        internal static List<GameObject> CloneDetached(List<GameObject> roots)
        {
            var map = new Dictionary<Object, Object>();
            List<GameObject> clones = PlayerLoop.Detached(() => roots.Select(r => CloneTree(r, map)).ToList());
            CopyAll(map);
            return clones;
        }

        internal static void Activate(GameObject root)
        {
            foreach (Transform x in root.transform.SelfAndDescendants().ToList())
                if (x.go.activeInHierarchy) PlayerLoop.ActiveChanged(x.go, true);
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = src.transform is RectTransform ? new GameObject(src.name, typeof(RectTransform)) : new GameObject(src.name);
            go.layer = src.layer;
            go.tag = src.tag;
            go.activeFlag = src.activeFlag;
            map[src] = go;
            map[src.transform] = go.transform;
            foreach (Component c in src.components.Skip(1))
            {
                if (c.destroyed) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType());
                copy.go = go;
                go.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in src.transform.children)
            {
                GameObject cc = CloneTree(child.go, map);
                cc.transform.parentTr = go.transform;
                go.transform.children.Add(cc.transform);
            }
            return go;
        }

        static void CopyAll(Dictionary<Object, Object> map)
        {
            foreach (var pair in map.ToList())
                if (pair.Key is Component)
                    foreach (FieldInfo f in Cached(componentFields, pair.Key.GetType(), ComponentFields)) f.SetValue(pair.Value, CloneValue(f.GetValue(pair.Key), map));
        }

        /// <summary>A type's copied fields, found once per type.</summary>
        static FieldInfo[] Cached(Dictionary<Type, FieldInfo[]> cache, Type type, Func<Type, IEnumerable<FieldInfo>> find)
        {
            lock (cache)
            {
                if (!cache.TryGetValue(type, out FieldInfo[] fields)) cache[type] = fields = find(type).ToArray();
                return fields;
            }
        }

        /// <summary>The fields Instantiate copies of a component: all of the engine's own, and a script's serialized ones.</summary>
        static IEnumerable<FieldInfo> ComponentFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
            {
                bool isEngine = t.Assembly == engine;
                foreach (FieldInfo f in t.GetFields(Declared))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute), false) || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    if (!isEngine && (f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField), true)) || !Serializable(f.FieldType))) continue;
                    yield return f;
                }
            }
        }

        /// <summary>The fields copied of a serializable class or struct.</summary>
        static IEnumerable<FieldInfo> ClassFields(Type type)
        {
            for (Type x = type; x != null && x != typeof(object) && x != typeof(ValueType); x = x.BaseType)
                foreach (FieldInfo f in x.GetFields(Declared))
                    if (!f.IsDefined(typeof(NonSerializedAttribute), false)) yield return f;
        }

        /// <summary>The field types Unity serializes (and so copies on Instantiate).</summary>
        internal static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || typeof(UnityEventBase).IsAssignableFrom(t)) return true;
            // Jagged arrays pass this check, and nested lists pass the List check below, but Unity
            // serializes neither, so this stub copies such fields while Unity's Instantiate does
            // not.
            if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            if (t.IsValueType && t.Assembly == engine) return true;
            return !t.IsAbstract && !t.IsInterface && !t.IsGenericType && t.IsDefined(typeof(SerializableAttribute), false)
                && !t.Assembly.GetName().Name.StartsWith("System") && t.Assembly != typeof(object).Assembly;
        }

        internal static object CloneValue(object v, Dictionary<Object, Object> map)
        {
            if (v == null) return null;
            Type t = v.GetType();
            if (v is Object o) return map.TryGetValue(o, out Object m) ? m : o;
            if (t.IsPrimitive || t.IsEnum || v is string || v is decimal) return v;
            if (v is Array a)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(CloneValue(a.GetValue(i), map), i);
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(t);
                foreach (object e in (IList)v) list.Add(CloneValue(e, map));
                return list;
            }
            if (v is UnityEventBase ev) return ev.CloneFor(map);
            if (t.Assembly == engine && t.IsValueType) return v;
            if (Serializable(t))
            {
                // Every field of the class is carried over, private ones included. Unity copies
                // only the public and [SerializeField] fields of a serializable class, so a
                // private unmarked field keeps its value in this stub's clone but not in a Unity
                // clone.
                object copy = memberwiseClone.Invoke(v, null);
                foreach (FieldInfo f in Cached(classFields, t, ClassFields)) f.SetValue(copy, CloneValue(f.GetValue(v), map));
                return copy;
            }
            return v;
        }
    }
}
