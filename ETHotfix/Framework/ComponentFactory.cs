using System;

namespace ETHotfix
{
    /// <summary>
    /// Creates a component without a parent, registers it and runs its Awake with the arguments.
    /// </summary>
    public static class ComponentFactory
    {
        public static T Create<T, A>(A a, bool fromPool = false) where T : Component
        {
            T component = New<T>(fromPool);
            Game.EventSystem.Add(component);
            Game.EventSystem.Awake(component, a);
            return component;
        }

        public static T Create<T, A, B>(A a, B b, bool fromPool = false) where T : Component
        {
            T component = New<T>(fromPool);
            Game.EventSystem.Add(component);
            Game.EventSystem.Awake(component, a, b);
            return component;
        }

        private static T New<T>(bool fromPool) where T : Component
        {
            if (fromPool)
            {
                // A recycled instance is still parented to its pool queue.
                T component = Game.ObjectPool.Fetch<T>();
                component.Parent = null;
                return component;
            }
            return (T)Activator.CreateInstance(typeof(T));
        }
    }
}
