/*
 * Declares the attribute that binds a handler class to an event name, and abstract handler bases
 * for zero to three arguments; EventSystem creates one instance per attribute and calls its Run.
 */
using System;

namespace ETHotfix
{
    /// <summary>
    /// Marks an AEvent class as a handler of the named event.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class EventAttribute : Attribute
    {
        public string Type { get; }

        public EventAttribute(string type)
        {
            this.Type = type;
        }
    }

    public abstract class AEvent
    {
        public abstract void Run();
    }

    public abstract class AEvent<A>
    {
        public abstract void Run(A a);
    }

    public abstract class AEvent<A, B>
    {
        public abstract void Run(A a, B b);
    }

    public abstract class AEvent<A, B, C>
    {
        public abstract void Run(A a, B b, C c);
    }
}
