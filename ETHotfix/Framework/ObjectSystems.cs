using System;

namespace ETHotfix
{
    /// <summary>
    /// What the event system needs from a system: the component type it serves.
    /// </summary>
    internal interface IObjectSystem
    {
        Type Type();
    }

    internal interface IAwake
    {
        void Run(object self);
    }

    internal interface IAwake<A>
    {
        void Run(object self, A a);
    }

    internal interface IAwake<A, B>
    {
        void Run(object self, A a, B b);
    }

    internal interface IUpdate
    {
        void Run(object self);
    }

    /// <summary>
    /// Runs once when a T is added or created. Subclasses need [ObjectSystem].
    /// </summary>
    public abstract class AwakeSystem<T> : IObjectSystem, IAwake
    {
        Type IObjectSystem.Type()
        {
            return typeof(T);
        }

        void IAwake.Run(object self)
        {
            this.Awake((T)self);
        }

        public abstract void Awake(T self);
    }

    public abstract class AwakeSystem<T, A> : IObjectSystem, IAwake<A>
    {
        Type IObjectSystem.Type()
        {
            return typeof(T);
        }

        void IAwake<A>.Run(object self, A a)
        {
            this.Awake((T)self, a);
        }

        public abstract void Awake(T self, A a);
    }

    public abstract class AwakeSystem<T, A, B> : IObjectSystem, IAwake<A, B>
    {
        Type IObjectSystem.Type()
        {
            return typeof(T);
        }

        void IAwake<A, B>.Run(object self, A a, B b)
        {
            this.Awake((T)self, a, b);
        }

        public abstract void Awake(T self, A a, B b);
    }

    /// <summary>
    /// Runs every frame for each live T, from Game.EventSystem.Update().
    /// </summary>
    public abstract class UpdateSystem<T> : IObjectSystem, IUpdate
    {
        Type IObjectSystem.Type()
        {
            return typeof(T);
        }

        void IUpdate.Run(object self)
        {
            this.Update((T)self);
        }

        public abstract void Update(T self);
    }
}
