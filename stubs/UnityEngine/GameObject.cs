// Stand-in for Unity's GameObject: Unity is the host and can't be had here. Only what the game's
// scripts, the example and the tests call; not Unity's code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        /// <summary>Set on a prefab held outside the running scene.</summary>
        internal bool asset;

        public GameObject(string name)
        {
            this.name = name;
            transform = (Transform)Attach(new Transform());
        }

        public Transform transform { get; }
        public bool activeSelf { get; internal set; } = true;
        public bool activeInHierarchy => activeSelf && !destroyed && !asset
            && (null == transform.parent || transform.parent.gameObject.activeInHierarchy);

        /// <summary>Activating wakes the behaviours not yet awake; deactivating stops their coroutines.</summary>
        public void SetActive(bool value)
        {
            activeSelf = value;
            if (value)
                Host.Wake(this);
            else
                Host.StopDeadCoroutines();
        }

        internal Component Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            if (component is MonoBehaviour behaviour)
                Host.behaviours.Add(behaviour);
            return component;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = (T)Attach(new T());
            Host.Wake(this);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        /// <summary>This object and its descendants, skipping inactive ones.</summary>
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
        public T[] GetComponentsInChildren<T>() =>
            Tree().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();

        internal IEnumerable<GameObject> Tree()
        {
            yield return this;
            foreach (Transform child in transform)
                foreach (var descendant in child.gameObject.Tree())
                    yield return descendant;
        }

        public void SendMessage(string methodName, object value = null)
        {
            foreach (var behaviour in GetComponents<MonoBehaviour>())
                Host.Call(behaviour, methodName, value);
        }
    }
}
