// Stand-in for the Unity engine (a host that cannot run here): it keeps the scene's state and draws nothing.
// Scenes are not written, so Find creates what the scene would hold: a root object starts inactive
// (the scene's panels start hidden until the game shows them), a child starts active.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }
    }

    public class GameObject : Object
    {
        public static readonly List<GameObject> Roots = new List<GameObject>();
        private readonly List<Component> Components = new List<Component>();
        public readonly Transform transform;
        internal bool InScene;

        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name) : this(name, null)
        {
        }

        internal GameObject(string name, Transform parent)
        {
            this.name = name;
            transform = AddComponent<RectTransform>();
            transform.parent = parent;
            if (parent == null)
                Roots.Add(this);
            else
                parent.Children.Add(transform);
        }

        /// <summary>
        /// Unity's Find gives null for a missing or inactive object; this stub returns a same-named
        /// root, making an inactive one if none exists.
        /// </summary>
        public static GameObject Find(string name)
        {
            var found = Roots.FirstOrDefault(root => root.name == name);
            if (found != null)
                return found;
            found = new GameObject(name) { InScene = true };
            found.SetActive(false);
            return found;
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            return (T) Add(new T());
        }

        /// <summary>
        /// Unity gives null without such a component; this stub adds one unless T is abstract.
        /// </summary>
        public T GetComponent<T>()
        {
            var found = GetComponents<T>().FirstOrDefault();
            if (found != null || typeof(T).IsAbstract)
                return found;
            return (T) (object) Add((Component) Activator.CreateInstance(typeof(T)));
        }

        private Component Add(Component component)
        {
            component.gameObject = this;
            component.name = name;
            Components.Add(component);
            return component;
        }

        public T[] GetComponents<T>()
        {
            return Components.OfType<T>().ToArray();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
    }

    public class Behaviour : Component
    {
    }

    public class MonoBehaviour : Behaviour
    {
    }

    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> Children = new List<Transform>();
        public Transform parent { get; internal set; }
        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);

        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        public Transform Find(string name)
        {
            // Unity gives null for a missing child; this stub creates an active child of that
            // name.
            return Children.FirstOrDefault(child => child.name == name) ?? new GameObject(name, this).transform;
        }

        public IEnumerator GetEnumerator()
        {
            return Children.GetEnumerator();
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; }
    }
}
