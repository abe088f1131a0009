// Plain stand-in for the Unity engine (the host): Instantiate. It clones a whole GameObject tree with
// its components and their serialized field values, as Unity's serializer does: references to
// objects inside the cloned tree point at the clones, [Serializable] classes are copied deeply,
// persistent UnityEvent listeners are bound to the clones.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.Events;

namespace UnityEngine
{
    internal static class Cloner
    {
        static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();

        internal static Object Clone(Object original, Transform parent, bool worldPositionStays = false,
            Vector3? position = null, Quaternion? rotation = null)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                var copy = (Object)Activator.CreateInstance(original.GetType(), true);
                CopyFields(original, copy, new Dictionary<object, object>());
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            int building = Engine.BuildingAsset;
            Engine.BuildingAsset = 0;
            Engine.Loading++;
            GameObject clone;
            try
            {
                clone = CreateTree(source, map);
                foreach (var pair in map.ToList())
                    if (pair.Key is Component c) CopyFields(c, pair.Value, map);
                clone.name = source.name + "(Clone)";
                if (parent != null) clone.transform.SetParent(parent, worldPositionStays);
                if (position.HasValue) clone.transform.position = position.Value;
                if (rotation.HasValue) clone.transform.rotation = rotation.Value;
            }
            finally
            {
                Engine.Loading--;
                Engine.BuildingAsset = building;
            }
            Engine.Sync(clone);
            return original is GameObject ? clone : (Object)map[original];
        }

        static GameObject CreateTree(GameObject source, Dictionary<object, object> map)
        {
            var go = new GameObject(source.name, source.transform is RectTransform)
            {
                tag = source.tag,
                layer = source.layer,
                m_ActiveSelf = source.m_ActiveSelf
            };
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (Component c in source.m_Components.Skip(1))
            {
                var copy = (Component)RuntimeHelpers.GetUninitializedObject(c.GetType());
                ConstructorInfo ctor = c.GetType().GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                ctor?.Invoke(copy, null);
                copy.m_GameObject = go;
                go.m_Components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in source.transform.m_Children)
            {
                GameObject childCopy = CreateTree(child.gameObject, map);
                childCopy.transform.m_Parent = go.transform;
                go.transform.m_Children.Add(childCopy.transform);
            }
            foreach (Component c in go.m_Components.Skip(1)) Engine.Added(c);
            return go;
        }

        static FieldInfo[] Fields(Type type)
        {
            if (s_Fields.TryGetValue(type, out FieldInfo[] fields)) return fields;
            var list = new List<FieldInfo>();
            bool engineType = type.Assembly == typeof(Object).Assembly;
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || f.IsInitOnly && !engineType) continue;
                    if (typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    bool declaredByEngine = t.Assembly == typeof(Object).Assembly;
                    if (declaredByEngine || f.IsPublic || f.IsDefined(typeof(SerializeField), true)) list.Add(f);
                }
            return s_Fields[type] = list.ToArray();
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            foreach (FieldInfo f in Fields(from.GetType()))
            {
                if (!Serializable(f.FieldType, f.DeclaringType.Assembly == typeof(Object).Assembly)) continue;
                f.SetValue(to, CopyValue(f.GetValue(from), map));
            }
        }

        static bool Serializable(Type t, bool engine)
        {
            // Every struct counts as serializable here, so its fields are copied even without
            // [Serializable]. Unity copies a script's own struct only when it is marked
            // [Serializable], and otherwise does not carry that field over to the clone.
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || t.IsValueType) return true;
            // Arrays and lists whose elements are themselves arrays or lists pass this check
            // through recursion, so they are copied. Unity's serializer skips nested containers
            // such as jagged arrays or lists of lists.
            if (t.IsArray) return Serializable(t.GetElementType(), engine);
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0], engine);
            if (t.IsInterface || t.IsAbstract) return false;
            return t.IsSerializable || engine || typeof(UnityEventBase).IsAssignableFrom(t);
        }

        static object CopyValue(object value, Dictionary<object, object> map)
        {
            switch (value)
            {
                case null: return null;
                case string _: return value;
                case Object o: return map.TryGetValue(o, out object mapped) ? mapped : o;
                case UnityEventBase e: return e.CloneFor(map);
            }
            Type t = value.GetType();
            if (t.IsPrimitive || t.IsEnum) return value;
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && t.IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(t);
                foreach (object item in list) copy.Add(CopyValue(item, map));
                return copy;
            }
            // Dictionary types pass Serializable, so a dictionary reaches this point and comes out
            // null, leaving a dictionary field of the clone null. Unity does not serialize
            // dictionaries, so its clone keeps whatever the field initializer built.
            if (value is Delegate || value is IDictionary) return null;
            object clone = t.IsValueType ? value : RuntimeHelpers.GetUninitializedObject(t);
            if (t.IsValueType && Fields(t).Length == 0) return value;
            if (!t.IsValueType) map[value] = clone;
            CopyFields(value, clone, map);
            return clone;
        }

        /// <summary>Whether a listener's target is a closure made by the compiler (a call with an inspector argument).</summary>
        internal static bool IsClosure(object target)
        {
            return target != null && !(target is Object) && target.GetType().IsDefined(typeof(CompilerGeneratedAttribute), false);
        }

        /// <summary>A copy of a listener's closure (and of the closures it holds) whose captured references into the
        /// cloned tree point at the clones.</summary>
        internal static object CopyClosure(object closure, Dictionary<object, object> map)
        {
            if (map.TryGetValue(closure, out object done)) return done;
            object copy = map[closure] = RuntimeHelpers.GetUninitializedObject(closure.GetType());
            foreach (FieldInfo f in closure.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                object value = f.GetValue(closure);
                f.SetValue(copy, IsClosure(value) ? CopyClosure(value, map) : Map(value, map));
            }
            return copy;
        }

        internal static object Map(object target, Dictionary<object, object> map)
        {
            return target != null && map.TryGetValue(target, out object mapped) ? mapped : target;
        }
    }
}
