// Part of the stand-in for Unity's UnityEngine.Object.Instantiate, written for this project: clones objects by the rule
// of Unity's serialization.
// - Each component gets a new instance (its constructor and field initializers run), then only serialized fields are
//   copied: public non-readonly non-static fields without [NonSerialized], and non-public ones with [SerializeField],
//   declared anywhere in the class chain; their type must be one Unity serializes (primitive, enum, string, Unity Object
//   reference, the engine's value types and data classes, [Serializable] classes and structs, arrays and List<T> of
//   these). Classes and structs are copied field by field by the same rule; object references into the cloned hierarchy
//   point at the clones, all others stay.
// - Fields declared by the engine stand-ins themselves (Image, Button, ...) hold what Unity would serialize for them, so
//   all of them are copied except [NonSerialized] ones; the core state of Object/Component/Transform is copied here by hand.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.StandIn;

#pragma warning disable SYSLIB0050 // the NonSerialized/Serializable flags are what Unity's serialization reads

namespace UnityEngine
{
    internal static class Cloner
    {
        const int MaxDepth = 10;
        static readonly Assembly s_Engine = typeof(Object).Assembly;
        static readonly HashSet<Type> s_Core = new HashSet<Type>
        {
            typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(ScriptableObject),
            typeof(Transform), typeof(RectTransform), typeof(GameObject),
        };
        static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();
        static readonly Dictionary<Type, bool> s_Plain = new Dictionary<Type, bool>();

        public static Object Clone(Object original, Transform parent)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            GameObject root;
            Engine.s_Cloning++;
            try
            {
                root = CloneTree(source, map);
                foreach (KeyValuePair<Object, Object> pair in map)
                    if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, map, 0);
                root.m_Name = source.m_Name + "(Clone)";
                Transform t = root.transform;
                if (parent != null)
                    t.SetParent(parent, false);
                else
                {
                    t.m_LocalPosition = source.transform.position;
                    t.m_LocalRotation = source.transform.rotation;
                }
            }
            finally
            {
                Engine.s_Cloning--;
            }
            Engine.Refresh(root);
            return map[original];
        }

        /// <summary>New GameObjects and component instances for the hierarchy, with names, active flags and transforms.</summary>
        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.m_Name);
            go.m_ActiveSelf = source.m_ActiveSelf;
            map[source] = go;
            foreach (Component c in source.m_Components)
            {
                if (c.m_Destroyed) continue;
                Component copy = go.AddComponent(c.GetType());
                if (c is Behaviour b) ((Behaviour)copy).m_Enabled = b.m_Enabled;
                map[c] = copy;
            }
            go.transform.CopyFrom(source.transform);
            foreach (Transform child in source.transform.m_Children)
            {
                if (child.m_Destroyed) continue;
                GameObject childCopy = CloneTree(child.gameObject, map);
                childCopy.transform.m_Parent = go.transform;
                go.transform.m_Children.Add(childCopy.transform);
            }
            return go;
        }

        static void CopyFields(object source, object target, Dictionary<Object, Object> map, int depth)
        {
            foreach (FieldInfo f in SerializedFields(source.GetType()))
                f.SetValue(target, CopyValue(f.GetValue(source), f.FieldType, map, depth));
        }

        static object CopyValue(object value, Type type, Dictionary<Object, Object> map, int depth)
        {
            if (value == null) return null;
            if (value is Object o) return map.TryGetValue(o, out Object clone) ? clone : o;
            if (type.IsPrimitive || type.IsEnum || value is string) return value;
            if (depth >= MaxDepth) return null;
            if (value is Array array)
            {
                Type element = type.GetElementType();
                Array copy = Array.CreateInstance(element, array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), element, map, depth + 1), i);
                return copy;
            }
            if (value is IList list && type.IsGenericType)
            {
                Type element = type.GetGenericArguments()[0];
                var copy = (IList)Activator.CreateInstance(type);
                foreach (object item in list) copy.Add(CopyValue(item, element, map, depth + 1));
                return copy;
            }
            if (type.IsValueType && IsPlain(type)) return value;
            object target = type.IsValueType || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) == null
                ? RuntimeHelpers.GetUninitializedObject(type)
                : Activator.CreateInstance(type, true);
            CopyFields(value, target, map, depth + 1);
            return target;
        }

        /// <summary>A struct of numbers only (Vector3, Color, ...): copied as it is.</summary>
        static bool IsPlain(Type type)
        {
            if (s_Plain.TryGetValue(type, out bool plain)) return plain;
            plain = true;
            foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                plain &= f.FieldType.IsPrimitive || f.FieldType.IsEnum || (f.FieldType.IsValueType && f.FieldType != type && IsPlain(f.FieldType));
            return s_Plain[type] = plain;
        }

        /// <summary>The fields Unity serializes for the type, base classes included (cached).</summary>
        static FieldInfo[] SerializedFields(Type type)
        {
            if (s_Fields.TryGetValue(type, out FieldInfo[] cached)) return cached;
            var fields = new List<FieldInfo>();
            for (Type t = type; t != null && !s_Core.Contains(t) && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsNotSerialized || !IsSerializable(f.FieldType, true)) continue;
                    if (f.IsPublic || t.Assembly == s_Engine || f.IsDefined(typeof(SerializeField), true)) fields.Add(f);
                }
            }
            return s_Fields[type] = fields.ToArray();
        }

        static bool IsSerializable(Type t, bool allowCollection)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract || t.IsPointer || t.IsByRef) return false;
            if (t.IsArray)
                return allowCollection && t.GetArrayRank() == 1 && IsSerializable(t.GetElementType(), false);
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                return allowCollection && IsSerializable(t.GetGenericArguments()[0], false);
            if (t.Assembly == s_Engine) return !typeof(YieldInstruction).IsAssignableFrom(t) && (t.IsPublic || t.IsNestedPublic);
            if (t.Namespace != null && t.Namespace.StartsWith("System")) return false;
            return (t.Attributes & TypeAttributes.Serializable) != 0;
        }
    }
}
