using System;
using System.Collections.Generic;
using System.Linq;

namespace ETHotfix
{
    /// <summary>
    /// A component that holds child components, at most one per type.
    /// </summary>
    public class Entity : Component
    {
        private readonly Dictionary<Type, Component> components = new Dictionary<Type, Component>();

        public long Id { get; private set; }

        public Entity()
        {
        }

        public Entity(long id)
        {
            this.Id = id;
        }

        /// <summary>
        /// Creates K with this entity as parent, registers it for Update and runs its Awake before
        /// returning. A second K on the same entity throws.
        /// </summary>
        public K AddComponent<K>() where K : Component, new()
        {
            Type type = typeof(K);
            if (this.components.ContainsKey(type))
            {
                throw new Exception($"AddComponent, component already exists: {type.Name}");
            }
            K component = new K();
            component.Parent = this;
            this.components.Add(type, component);
            Game.EventSystem.Add(component);
            Game.EventSystem.Awake(component);
            return component;
        }

        /// <summary>
        /// Null when there is no K.
        /// </summary>
        public K GetComponent<K>() where K : Component
        {
            Component component;
            this.components.TryGetValue(typeof(K), out component);
            return component as K;
        }

        public override void Dispose()
        {
            if (this.IsDisposed)
            {
                return;
            }
            base.Dispose();
            foreach (Component component in this.components.Values.ToArray())
            {
                component.Dispose();
            }
            this.components.Clear();
        }
    }
}
