namespace ETModel
{
    /// <summary>
    /// Base of every model-layer object. Disposing a component detaches it from its parent.
    /// </summary>
    public class Component
    {
        public Component Parent { get; internal set; }

        public bool IsDisposed { get; private set; }

        public virtual void Dispose()
        {
            if (this.IsDisposed)
            {
                return;
            }
            this.IsDisposed = true;
            (this.Parent as Entity)?.RemoveComponent(this);
            this.Parent = null;
        }
    }

    /// <summary>
    /// Set-up that Entity.AddComponent runs right after a component is attached.
    /// </summary>
    internal interface IAwake
    {
        void Awake();
    }
}
