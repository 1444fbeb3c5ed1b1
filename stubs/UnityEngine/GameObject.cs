// Part of the stand-in for the Unity engine, which can't be had here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class GameObject : Object
    {
        /// <summary>
        /// Every object of the scene that is not destroyed; prefabs added to Resources are not in it.
        /// </summary>
        internal static readonly List<GameObject> live = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = (Transform)AddComponent(typeof(RectTransform));
            live.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (ReferenceEquals(transform.parent, null) || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        internal Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            component.name = name;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        internal void DestroyTree()
        {
            destroyed = true;
            live.Remove(this);
            foreach (Component c in components) c.destroyed = true;
            foreach (Transform child in transform.children) child.gameObject.DestroyTree();
        }

        /// <summary>
        /// Takes the object and its children out of the scene, as a prefab asset.
        /// </summary>
        internal void MakeAsset()
        {
            live.Remove(this);
            foreach (Transform child in transform.children) child.gameObject.MakeAsset();
        }
    }

    public class Component : Object
    {
        [field: NonSerialized] public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        [NonSerialized] internal Transform parent;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform newParent)
        {
            if (!ReferenceEquals(parent, null)) parent.children.Remove(this);
            parent = newParent;
            if (!ReferenceEquals(parent, null)) parent.children.Add(this);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        public Vector2 anchoredPosition;
    }

    public class MonoBehaviour : Component
    {
        [NonSerialized] internal bool awoken;
        [NonSerialized] internal bool started;

        /// <summary>
        /// Runs the routine at once up to its first yield; the player loop goes on with it.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) => PlayerLoop.Step(this, routine);
    }
}
