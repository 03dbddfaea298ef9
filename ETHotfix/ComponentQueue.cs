/*
 * Holds a first-in, first-out queue of recycled components of one type for ObjectPool. Enqueue
 * makes the queue each component's parent, and Dequeue and Peek hand components out in arrival
 * order. Dispose then disposes every component still waiting in the queue.
 */
using System.Collections.Generic;

namespace ETHotfix
{
    public class ComponentQueue : Component
    {
        public string TypeName { get; }
        private readonly Queue<Component> queue = new Queue<Component>();
        

        public ComponentQueue(string typeName)
        {
            this.TypeName = typeName;
        }

        public void Enqueue(Component component)
        {
            component.Parent = this;
            queue.Enqueue(component);
        }

        /// <summary>
        /// Queue&lt;T&gt;.Dequeue throws on an empty queue, so ObjectPool.Fetch checks Count before
        /// calling it.
        /// </summary>
        public Component Dequeue()
        {
            return queue.Dequeue();
        }

        public Component Peek()
        {
            return queue.Peek();
        }

        public int Count => queue.Count;

        public override void Dispose()
        {
            if (IsDisposed)
            {
                return;
            }

            base.Dispose();
            while (queue.Count > 0)
            {
                Component component = queue.Dequeue();
                // IsFromPool is cleared before each queued component is disposed.
                component.IsFromPool = false;
                component.Dispose();
            }
        }
    }
}
