// Stand-in for the Unity engine (not the engine): objects, components and behaviours, holding only
// what the project's scripts call. Frames, messages and coroutines are driven by Host (Host.cs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        private string _name;

        public virtual string name
        {
            get { return _name; }
            set { _name = value; }
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var source = original as GameObject;
            var copy = new GameObject(source.name + "(Clone)");
            copy.transform.position = position;
            // Only a GameObject original works here, and only its own components are copied,
            // shallowly: children are not cloned and fields keep pointing at the original's
            // objects. Unity also accepts components and clones the whole hierarchy, remapping
            // references inside it.
            foreach (var component in source.Components.Where(c => !(c is Transform)))
            {
                copy.Attach((Component)component.MemberwiseClone());
            }
            return copy as T;
        }

        public static void Destroy(Object obj, float t = 0f)
        {
            Host.DestroyAfter(obj, t);
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Host.Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.Components).OfType<T>().ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> Components = new List<Component>();
        private bool _active = true;

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            Attach(new Transform());
            Host.Objects.Add(this);
        }

        public Transform transform { get; private set; }

        public bool activeSelf
        {
            get { return _active; }
        }

        public bool activeInHierarchy
        {
            get { return _active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>Activating an object wakes the components that were added while it was inactive, as Unity does.</summary>
        public void SetActive(bool value)
        {
            // Only Awake is sent here; Unity also sends OnEnable or OnDisable when an object's
            // active state changes.
            _active = value;
            foreach (var component in GetComponentsInChildren<Component>().Where(c => !c.Awoken))
            {
                component.gameObject.Wake(component);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (!Components.Any(required.Type.IsInstanceOfType))
                {
                    AddComponent(required.Type);
                }
            }
            var component = (Component)Activator.CreateInstance(type, true);
            Attach(component);
            return component;
        }

        internal void Attach(Component component)
        {
            component.gameObject = this;
            component.Awoken = component.Started = false;
            var newTransform = component as Transform;
            if (newTransform != null)
            {
                if (transform != null)
                {
                    newTransform.CopyFrom(transform);
                    Components.Remove(transform);
                }
                transform = newTransform;
            }
            Components.Add(component);
            Wake(component);
        }

        private void Wake(Component component)
        {
            if (activeInHierarchy)
            {
                component.Awoken = true;
                Host.Send(component, "Awake");
            }
        }

        public T GetComponent<T>()
        {
            return Components.OfType<T>().FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return Components.OfType<T>()
                .Concat(transform.Children.Where(c => c.gameObject.activeSelf).SelectMany(c => c.gameObject.GetComponentsInChildren<T>()))
                .ToArray();
        }
    }

    public class Component : Object
    {
        internal bool Awoken;
        internal bool Started;

        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return gameObject.GetComponentsInChildren<T>();
        }
    }

    public class Behaviour : Component
    {
        private bool _enabled = true;

        public bool enabled
        {
            get { return _enabled; }
            // Setting enabled sends no OnEnable or OnDisable here, unlike Unity, which sends them.
            set { _enabled = value; }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine(this, routine);
            Host.Coroutines.Add(coroutine);
            coroutine.Resume();
            return coroutine;
        }

        /// <summary>Stops every routine started on this behaviour, the calling one too.</summary>
        public void StopAllCoroutines()
        {
            foreach (var coroutine in Host.Coroutines.Where(c => c.Owner == this))
            {
                coroutine.Done = true;
            }
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public RequireComponent(Type type)
        {
            Type = type;
        }

        public Type Type { get; private set; }
    }
}
