/*
 * Pools components by runtime type. Fetch takes the oldest recycled instance from that type's
 * ComponentQueue, or creates a new one through Activator when there is none, and marks it
 * IsFromPool. Recycle makes the pool the object's parent and queues it, creating and naming that
 * type's queue on first use. Clear disposes every queue, which also disposes the components
 * waiting in it, and then empties the map.
 */
using System;
using System.Collections.Generic;

namespace ETHotfix
{
    public class ObjectPool : Component
    {
        private readonly Dictionary<Type, ComponentQueue> dictionary = new Dictionary<Type, ComponentQueue>();

        public string Name { get; set; }

        public Component Fetch(Type type)
        {
            Component component;
            ComponentQueue queue;
            //如果没有该类型的池子
            if (!dictionary.TryGetValue(type, out queue))
            {
                // Activator.CreateInstance needs a public parameterless constructor on the type.
                component = (Component)Activator.CreateInstance(type);
            }
            else
            {
                //如果池子是空的,则创建一个新的
                if (queue.Count == 0)
                {
                    component = (Component)Activator.CreateInstance(type);
                }
                else
                {
                    //如果有,就拿出第一个
                    component = queue.Dequeue();
                }
            }
            component.IsFromPool = true;
            return component;
        }

        public T Fetch<T>() where T : Component
        {
            return (T)Fetch(typeof(T));
        }

        //回收对象
        public void Recycle(Component obj)
        {
            // The pool becomes the parent first, and Enqueue below then reparents the object to
            // its type's queue.
            obj.Parent = this;
            Type type = obj.GetType();
            ComponentQueue queue;
            //如果没有备用类型,则创建
            if (!dictionary.TryGetValue(type, out queue))
            {
                queue = new ComponentQueue(type.Name);
                queue.Parent = this;
                //改名
                queue.GameObject.name = type.Name + "s";
                //添加到池子中
                dictionary.Add(type, queue);
            }
            //加入到备用队列
            queue.Enqueue(obj);
        }

        public void Clear()
        {
            foreach (var kv in dictionary)
            {
                // IsFromPool is cleared before each queue is disposed.
                kv.Value.IsFromPool = false;
                kv.Value.Dispose();
            }
            dictionary.Clear();
        }
    }
}
