using System;
using System.Collections.Generic;
using System.Linq;

namespace ETModel
{
    /// <summary>
    /// A component that holds other components, at most one of each type.
    /// </summary>
    public class Entity : Component
    {
        private readonly Dictionary<Type, Component> components = new Dictionary<Type, Component>();

        /// <summary>
        /// Creates and attaches a K. A K that is already there is disposed and replaced.
        /// </summary>
        public K AddComponent<K>() where K : Component, new()
        {
            if (this.components.TryGetValue(typeof(K), out Component old))
            {
                old.Dispose();
            }
            K component = new K();
            component.Parent = this;
            this.components[typeof(K)] = component;
            (component as IAwake)?.Awake();
            return component;
        }

        /// <summary>
        /// The component of exactly type K, or null.
        /// </summary>
        public K GetComponent<K>() where K : Component
        {
            return this.components.TryGetValue(typeof(K), out Component component) ? (K)component : null;
        }

        internal void RemoveComponent(Component component)
        {
            Type type = component.GetType();
            if (this.components.TryGetValue(type, out Component current) && current == component)
            {
                this.components.Remove(type);
            }
        }

        /// <summary>
        /// Disposes the children, last added first.
        /// </summary>
        public override void Dispose()
        {
            if (this.IsDisposed)
            {
                return;
            }
            Component[] children = this.components.Values.ToArray();
            base.Dispose();
            for (int i = children.Length - 1; i >= 0; i--)
            {
                children[i].Dispose();
            }
            this.components.Clear();
        }
    }
}
