// Stand-in for the Unity engine (not Unity's code): objects, components and transforms of the one static scene.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum HideFlags { None, HideAndDontSave }

    public class Object
    {
        public virtual string name { get; set; }
        public HideFlags hideFlags;

        /// <summary>
        /// Only a null check in this stub; in Unity a destroyed object also converts to false.
        /// </summary>
        public static implicit operator bool(Object o) => o != null;
        public override string ToString() => $"{name} ({GetType().Name})";
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public int layer;
        public bool active = true;
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = Attach(new Transform());
            Engine.objects.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = Attach(new T());
            Engine.Send(component, "Awake");
            return component;
        }

        T Attach<T>(T component) where T : Component
        {
            component.gameObject = this;
            components.Add(component);
            Engine.components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : Component => (T)GetComponent(typeof(T));
        public Component GetComponent(Type type) => components.Find(type.IsInstanceOfType);
        public Renderer renderer => GetComponent<Renderer>();
        public Collider collider => GetComponent<Collider>();

        /// <summary>
        /// Matches the whole name only in this stub; Unity's GameObject.Find also accepts a path
        /// with '/' through the hierarchy.
        /// </summary>
        public static GameObject Find(string name) => Engine.objects.Find(o => o.active && o.name == name);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public Renderer renderer => gameObject.renderer;
        public Collider collider => gameObject.collider;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
        public Component GetComponent(Type type) => gameObject.GetComponent(type);
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
    }

    // World position and rotation; the parent is a link only (no script moves a parent of a moved child).
    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        public Transform parent;

        public Quaternion localRotation
        {
            get => parent == null ? rotation : Quaternion.Inverse(parent.rotation) * rotation;
            set => rotation = parent == null ? value : parent.rotation * value;
        }
    }
}
