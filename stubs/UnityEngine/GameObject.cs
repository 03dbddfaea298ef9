// Stand-in for Unity's UnityEngine.GameObject: a named node of the scene tree holding components; its transform is a RectTransform.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        /// <summary>
        /// True for objects read from an asset bundle: they never become scene roots.
        /// </summary>
        internal bool isAsset;

        private bool active = true;

        /// <summary>
        /// A new object is a root of the scene.
        /// </summary>
        public GameObject(string name) : this(name, false)
        {
            EngineLoop.AddRoot(this);
        }

        /// <summary>
        /// Builds an object outside the scene (prefab assets and copies being made).
        /// </summary>
        internal GameObject(string name, bool isAsset)
        {
            this.name = name;
            this.isAsset = isAsset;
            RectTransform rectTransform = new RectTransform();
            rectTransform.gameObject = this;
            this.components.Add(rectTransform);
            this.transform = rectTransform;
        }

        public Transform transform { get; }

        public GameObject gameObject
        {
            get
            {
                return this;
            }
        }

        public bool activeSelf
        {
            get
            {
                return this.active;
            }
        }

        /// <summary>
        /// Active itself and every ancestor active.
        /// </summary>
        public bool activeInHierarchy
        {
            get
            {
                Transform parent = this.transform.parent;
                return this.active && (ReferenceEquals(parent, null) || parent.gameObject.activeInHierarchy);
            }
        }

        public void SetActive(bool value)
        {
            this.active = value;
        }

        /// <summary>
        /// First component assignable to T, or null.
        /// </summary>
        public T GetComponent<T>()
        {
            foreach (Component component in this.components)
            {
                if (component is T found && !component.destroyed)
                {
                    return found;
                }
            }
            return default(T);
        }

        internal Component GetComponent(Type type)
        {
            foreach (Component component in this.components)
            {
                if (type.IsInstanceOfType(component) && !component.destroyed)
                {
                    return component;
                }
            }
            return null;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)this.AddComponent(typeof(T));
        }

        /// <summary>
        /// Creates the component (field initialisers run) and attaches it; Awake follows on the next frame.
        /// </summary>
        public Component AddComponent(Type componentType)
        {
            Component component = (Component)Activator.CreateInstance(componentType, true);
            component.gameObject = this;
            this.components.Add(component);
            return component;
        }

        internal void RemoveComponent(Component component)
        {
            this.components.Remove(component);
        }

        /// <summary>
        /// Leaves the parent (or the scene) and marks this tree and its components destroyed.
        /// </summary>
        internal void Destroy()
        {
            Transform parent = this.transform.parent;
            if (ReferenceEquals(parent, null))
            {
                EngineLoop.RemoveRoot(this);
            }
            else
            {
                parent.RemoveChild(this.transform);
            }
            this.MarkDestroyed();
        }

        private void MarkDestroyed()
        {
            this.destroyed = true;
            foreach (Component component in this.components)
            {
                component.destroyed = true;
            }
            foreach (Transform child in this.transform)
            {
                child.gameObject.MarkDestroyed();
            }
        }
    }
}
