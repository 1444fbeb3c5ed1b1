// Part of the stand-in for the Unity engine, which can't be had here.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The base of every engine object. A destroyed object compares equal to null, as in Unity.
    /// </summary>
    public class Object
    {
        public string name;
        [NonSerialized] internal bool destroyed;

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name;

        /// <summary>
        /// A GameObject goes with its components and children, and leaves its parent.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject go)
            {
                go.transform.SetParent(null);
                go.DestroyTree();
            }
            else if (obj is Component c)
            {
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else if (!ReferenceEquals(obj, null))
            {
                obj.destroyed = true;
            }
        }

        /// <summary>
        /// Copies a GameObject with its children and components. Field values are copied, and a
        /// field that points at an object inside the original points at its copy.
        /// </summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(object)original).gameObject;
            var copies = new Dictionary<Object, Object>();
            GameObject copy = Clone(source, copies);
            copy.transform.SetParent(parent);
            foreach (var pair in copies.Where(p => p.Key is Component))
            {
                for (Type type = pair.Key.GetType(); type != typeof(Object); type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if ((field.Attributes & FieldAttributes.NotSerialized) != 0) continue;
                        object value = field.GetValue(pair.Key);
                        if (value is Object inner && copies.TryGetValue(inner, out Object innerCopy)) value = innerCopy;
                        field.SetValue(pair.Value, value);
                    }
                }
            }
            return (T)copies[original];
        }

        static GameObject Clone(GameObject source, Dictionary<Object, Object> copies)
        {
            var copy = new GameObject(source.name);
            copy.SetActive(source.activeSelf);
            copies[source] = copy;
            copies[source.transform] = copy.transform;
            foreach (Component c in source.components.Where(c => !(c is Transform)))
                copies[c] = copy.AddComponent(c.GetType());
            foreach (Transform child in source.transform.children)
                Clone(child.gameObject, copies).transform.SetParent(copy.transform);
            return copy;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return GameObject.live.SelectMany(go => go.components).OfType<T>().FirstOrDefault();
        }
    }
}
