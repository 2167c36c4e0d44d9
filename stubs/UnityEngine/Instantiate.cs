// Part of the engine stand-in: Object.Instantiate's copy of a hierarchy. New GameObjects and components; the fields
// that the engine serializes are copied (public or [SerializeField], of serializable types) and references inside
// the copied hierarchy point at the copies, as the engine does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static Object Instantiate(Object original, Tuple<Vector3, Quaternion> placement)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject;
            if (ReferenceEquals(source, null) && original is Component oc) source = oc.gameObject;
            if (ReferenceEquals(source, null))
            {
                var copy = original.ShallowCopy();
                copy.name = original.name + "(Clone)";
                return copy;
            }

            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var root = CloneTree(source.transform, map);
            root.name = source.name + "(Clone)";
            foreach (var pair in new List<KeyValuePair<object, object>>(map))
                if (pair.Key is Component && !(pair.Key is Transform && pair.Key.GetType() == typeof(Transform)))
                    CopyFields(pair.Key, pair.Value, map, 0);

            var t = root.transform;
            if (placement != null) { t.position = placement.Item1; t.rotation = placement.Item2; }
            else { t.position = source.transform.position; t.rotation = source.transform.rotation; }

            foreach (var node in t.SelfAndDescendants())
            {
                node.gameObject.isAsset = false;
                World.Register(node.gameObject);
            }
            if (root.activeInHierarchy) World.ActivationChanged(root, true);
            return (Object)map[original];
        }

        static GameObject CloneTree(Transform src, Dictionary<object, object> map)
        {
            var go = new GameObject(src.name, true) { tag = src.gameObject.tag, layer = src.gameObject.layer };
            go.activeFlag = src.gameObject.activeSelf;
            if (src is RectTransform) World.AddComponent(go, typeof(RectTransform));
            var t = go.transform;
            t.localPos = src.localPos; t.localRot = src.localRot; t.localScl = src.localScl;
            map[src.gameObject] = go;
            map[src] = t;
            foreach (var c in src.gameObject.components.ToArray())
            {
                if (c is Transform || c.isDestroyed) continue;
                Component copy;
                try { copy = (Component)Activator.CreateInstance(c.GetType(), true); }
                catch (TargetInvocationException e) { Debug.LogException(e.InnerException); continue; }
                if (c is Behaviour b) ((Behaviour)copy).isEnabled = b.isEnabled;
                map[c] = copy;
                World.Attach(go, copy);
            }
            foreach (var child in src.children)
            {
                var cc = CloneTree(child, map).transform;
                cc.parentTransform = t;
                t.children.Add(cc);
            }
            return go;
        }

        // Copies the fields the engine would serialize; for the engine's own parts, all their fields but [NonSerialized].
        static void CopyFields(object src, object dst, Dictionary<object, object> map, int depth)
        {
            for (var type = src.GetType(); type != null && type != typeof(Object) && type != typeof(Component)
                 && type != typeof(Behaviour) && type != typeof(MonoBehaviour) && type != typeof(Transform); type = type.BaseType)
            {
                bool engineType = type.Assembly == typeof(Object).Assembly && typeof(Component).IsAssignableFrom(type);
                foreach (var f in type.GetFields(Fields))
                {
                    if (f.IsNotSerialized || f.IsInitOnly || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    if (!engineType && !(IsSerialized(f) && IsSerializableType(f.FieldType))) continue;
                    f.SetValue(dst, CopyValue(f.GetValue(src), map, depth));
                }
            }
        }

        internal static bool IsSerialized(FieldInfo f)
        {
            return !f.IsStatic && !f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), true));
        }

        internal static bool IsSerializableType(Type t)
        {
            if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializableElement(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializableElement(t.GetGenericArguments()[0]);
            return IsSerializableElement(t);
        }
        internal static bool IsSerializableElement(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.Namespace != null && t.Namespace.StartsWith("System")) return false;
            if (t.IsValueType) return t.Assembly == typeof(Object).Assembly || t.IsSerializable;
            return t.IsSerializable && !t.IsAbstract && !t.IsInterface && !typeof(Delegate).IsAssignableFrom(t);
        }

        static object CopyValue(object value, Dictionary<object, object> map, int depth)
        {
            if (value == null) return null;
            if (value is Object o) { object mapped; return map.TryGetValue(o, out mapped) ? mapped : o; }
            var type = value.GetType();
            // Value types are returned as they are, so an object reference inside a struct field
            // still points at the original object, even when that object was copied; Unity remaps
            // such references to the copies too.
            if (type.IsValueType || value is string) return value;
            if (value is Array array)
            {
                var copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map, depth), i);
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(type);
                foreach (var item in (IList)value) copy.Add(CopyValue(item, map, depth));
                return copy;
            }
            if (type.IsSerializable && !(value is Delegate) && depth < 10 && IsSerializableElement(type))
            {
                var copy = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                    ? Activator.CreateInstance(type, true) : RuntimeHelpers.GetUninitializedObject(type);
                for (var t = type; t != null && t != typeof(object); t = t.BaseType)
                    foreach (var f in t.GetFields(Fields))
                        if (IsSerialized(f) && IsSerializableType(f.FieldType)) f.SetValue(copy, CopyValue(f.GetValue(value), map, depth + 1));
                return copy;
            }
            return value;
        }
    }
}
