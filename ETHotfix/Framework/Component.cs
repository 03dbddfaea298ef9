using UnityEngine;

namespace ETHotfix
{
    /// <summary>
    /// Base of every hotfix object. Disposing it unregisters it from the event system and, when it
    /// came from the pool, hands it back to Game.ObjectPool.
    /// </summary>
    public class Component
    {
        private bool isFromPool;
        private GameObject gameObject;

        public Component Parent { get; set; }

        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Setting true also revives a disposed (recycled) instance.
        /// </summary>
        public bool IsFromPool
        {
            get
            {
                return this.isFromPool;
            }
            set
            {
                this.isFromPool = value;
                if (value)
                {
                    this.IsDisposed = false;
                }
            }
        }

        /// <summary>
        /// Built on first read, named after the type, unless one was set (UI sets its prefab root).
        /// </summary>
        public GameObject GameObject
        {
            get
            {
                if (ReferenceEquals(this.gameObject, null))
                {
                    this.gameObject = new GameObject(this.GetType().Name);
                }
                return this.gameObject;
            }
            protected set
            {
                this.gameObject = value;
            }
        }

        public T GetParent<T>() where T : Component
        {
            return this.Parent as T;
        }

        public virtual void Dispose()
        {
            if (this.IsDisposed)
            {
                return;
            }
            this.IsDisposed = true;
            Game.EventSystem.Remove(this);
            if (this.IsFromPool)
            {
                Game.ObjectPool.Recycle(this);
            }
        }
    }
}
