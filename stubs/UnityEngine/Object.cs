// Stand-in for the Unity engine's objects, components and transforms: Unity is the host and can't
// be had here. Only what the game's scripts, the example and the tests call; not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        /// <summary>Copies the object keeping its local position under the new parent.</summary>
        public static Object Instantiate(Object original, Transform parent)
        {
            // Only a GameObject can be copied here. A component throws InvalidCastException, while
            // Unity accepts any Object.
            return Clone((GameObject)original, parent, null, Quaternion.identity);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent)
        {
            return Clone((GameObject)original, parent, position, rotation);
        }

        /// <summary>Takes effect at the end of the frame that reaches the given time.</summary>
        public static void Destroy(Object obj, float t = 0f)
        {
            Host.destroys.Add((obj, Time.time + t));
        }

        static GameObject Clone(GameObject original, Transform parent, Vector3? position, Quaternion rotation)
        {
            var map = new Dictionary<Object, Object>();
            var copy = CopyTree(original, map);
            foreach (var pair in map)
            {
                if (pair.Key is Component)
                    foreach (var field in pair.Key.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                        field.SetValue(pair.Value, Remap(field.GetValue(pair.Key), map));
            }
            copy.transform.SetParent(parent);
            if (null != position)
            {
                copy.transform.position = position.Value;
                copy.transform.localRotation = rotation;
            }
            Host.Wake(copy);
            return copy;
        }

        static GameObject CopyTree(GameObject original, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(original.name);
            copy.activeSelf = original.activeSelf;
            map[original] = copy;
            map[original.transform] = copy.transform;
            foreach (var component in original.components.Skip(1))
                map[component] = copy.Attach((Component)Activator.CreateInstance(component.GetType()));
            foreach (Transform child in original.transform)
                CopyTree(child.gameObject, map).transform.SetParent(copy.transform);
            return copy;
        }

        /// <summary>References to objects inside the copied tree point at their copies.</summary>
        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object obj && map.TryGetValue(obj, out var copy))
                return copy;
            if (value is Object[] array)
            {
                var mapped = (Object[])Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                    mapped[i] = (Object)Remap(array[i], map);
                return mapped;
            }
            return value;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    /// <summary>Translation only: position is the parent's position plus localPosition.</summary>
    public class Transform : Component, IEnumerable
    {
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1f, 1f, 1f);
        readonly List<Transform> children = new List<Transform>();

        public Transform parent { get; private set; }
        public int childCount => children.Count;

        public Vector3 position
        {
            get => null == parent ? localPosition : parent.position + localPosition;
            set => localPosition = null == parent ? value : value - parent.position;
        }

        /// <summary>Keeps the local values under the new parent.</summary>
        public void SetParent(Transform newParent)
        {
            // Unity's SetParent(parent) keeps the world position. This stub keeps localPosition
            // instead.
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }

        public Transform GetChild(int index) => children[index];
        /// <summary>
        /// Only direct children are matched by exact name. Unity's Find also follows paths like
        /// "a/b".
        /// </summary>
        public Transform Find(string childName) => children.FirstOrDefault(c => c.gameObject.name == childName);
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
    }
}
