// Stand-in for the Unity engine: objects, components and the scene they live in.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copy = original.Copy(null);
            copy.name = original.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        public static void Destroy(Object obj)
        {
            // Destroy accepts only GameObjects here, since the cast throws for a component, unlike
            // Unity, which can also destroy a component.
            Engine.Destroyed.Add((GameObject)obj);
        }
    }

    public class GameObject : Object
    {
        private List<Component> _components = new List<Component>();
        internal bool active = true;

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            foreach (var type in components.Prepend(typeof(Transform)))
            {
                var component = (Component)Activator.CreateInstance(type);
                component.gameObject = this;
                _components.Add(component);
            }
            transform.parent = null;
        }

        public Transform transform
        {
            get { return GetComponent<Transform>(); }
        }

        public bool activeInHierarchy
        {
            get { return active && (this == Engine.Scene || transform._parent != null && transform._parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            active = value;
        }

        public T GetComponent<T>()
        {
            return _components.OfType<T>().FirstOrDefault();
        }

        public T[] GetComponents<T>()
        {
            return _components.OfType<T>().ToArray();
        }

        public T[] GetComponentsInChildren<T>()
        {
            var found = new List<T>();
            Collect(found);
            return found.ToArray();
        }

        private void Collect<T>(List<T> found)
        {
            if (!active)
            {
                return;
            }
            found.AddRange(_components.OfType<T>());
            foreach (var child in transform.children)
            {
                child.gameObject.Collect(found);
            }
        }

        public static GameObject Find(string name)
        {
            // Find compares whole names only, so a name containing '/' is not read as a hierarchy
            // path, unlike Unity.
            return Engine.Scene.GetComponentsInChildren<Transform>().Select(t => t.gameObject).FirstOrDefault(g => g.name == name);
        }

        internal GameObject Copy(Transform parent)
        {
            var copy = (GameObject)MemberwiseClone();
            copy._components = _components.Select(c => c.CopyTo(copy)).ToList();
            copy.transform.children = new List<Transform>();
            copy.transform._parent = parent ?? Engine.Scene.transform;
            copy.transform._parent.children.Add(copy.transform);
            foreach (var child in transform.children)
            {
                child.gameObject.Copy(copy.transform);
            }
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        internal bool started;

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return gameObject.GetComponentsInChildren<T>();
        }

        internal Component CopyTo(GameObject owner)
        {
            var copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            copy.started = false;
            return copy;
        }
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Quaternion rotation;
        public Vector3 localScale = new Vector3(1, 1, 1);
        internal Transform _parent;
        internal List<Transform> children = new List<Transform>();

        public Vector3 position
        {
            // World position here is just the sum of local positions up the tree, ignoring
            // rotation and scale, unlike Unity.
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        public Transform parent
        {
            get { return _parent == Engine.Scene?.transform ? null : _parent; }
            set
            {
                var at = position;
                _parent?.children.Remove(this);
                _parent = value ?? Engine.Scene?.transform;
                _parent?.children.Add(this);
                position = at;
            }
        }

        public int childCount
        {
            get { return children.Count; }
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
    }
}
