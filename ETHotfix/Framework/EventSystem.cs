/*
 * Builds its tables once, in the constructor, by scanning the hotfix assembly: object systems are
 * filed by the component type they serve and split into awake and update lists, and event handlers
 * are filed by name. ComponentFactory and Entity call Add and then Awake on new components, and
 * Component.Dispose calls Remove, so the update list holds only registered components. Update
 * walks that list and calls each matching system. Run dispatches a named event to handlers whose
 * generic argument types match the call exactly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// Finds the [ObjectSystem] systems and [Event] handlers of this assembly (nested classes
    /// included) and dispatches Awake, Update and named events, all synchronously.
    /// </summary>
    public class EventSystem
    {
        private readonly Dictionary<Type, List<object>> awakeSystems = new Dictionary<Type, List<object>>();
        private readonly Dictionary<Type, List<IUpdate>> updateSystems = new Dictionary<Type, List<IUpdate>>();
        private readonly Dictionary<string, List<object>> events = new Dictionary<string, List<object>>();
        private readonly List<Component> updates = new List<Component>();

        public EventSystem()
        {
            foreach (Type type in GetTypes())
            {
                // Abstract bases such as AwakeSystem<T> and open generic types cannot be created
                // by Activator.CreateInstance, so they are skipped before any attribute check.
                if (type.IsAbstract || type.ContainsGenericParameters)
                {
                    continue;
                }
                try
                {
                    // A system needs both the attribute and the interface; a class with only one
                    // of them is ignored without a log.
                    if (type.IsDefined(typeof(ETModel.ObjectSystemAttribute), false) && typeof(IObjectSystem).IsAssignableFrom(type))
                    {
                        this.AddSystem((IObjectSystem)Activator.CreateInstance(type));
                    }
                    // A class may carry several [Event] attributes, and each one gets its own
                    // instance, so a class handling two names exists as two separate objects.
                    foreach (EventAttribute attribute in type.GetCustomAttributes(typeof(EventAttribute), false))
                    {
                        if (!this.events.TryGetValue(attribute.Type, out List<object> list))
                        {
                            list = new List<object>();
                            this.events.Add(attribute.Type, list);
                        }
                        list.Add(Activator.CreateInstance(type));
                    }
                }
                catch (Exception e)
                {
                    // A type that fails here is logged and left out, and the scan goes on with the
                    // remaining types.
                    Log.Error($"EventSystem: cannot load {type.FullName}: {e}");
                }
            }
        }

        /// <summary>
        /// Every type of the hotfix assembly, nested ones included.
        /// </summary>
        internal static Type[] GetTypes()
        {
            try
            {
                return typeof(EventSystem).Assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                // When some types fail to load, Types holds null in their slots; the loadable ones
                // are kept so the scan still runs.
                return e.Types.Where(t => t != null).ToArray();
            }
        }

        private void AddSystem(IObjectSystem system)
        {
            // The component type the system was declared for, e.g. typeof(AudiosComponent) for
            // AudiosComponentAwakeSystem.
            Type type = system.Type();
            if (system is IUpdate update)
            {
                if (!this.updateSystems.TryGetValue(type, out List<IUpdate> list))
                {
                    list = new List<IUpdate>();
                    this.updateSystems.Add(type, list);
                }
                list.Add(update);
                // An update system is filed only under updateSystems; returning here keeps it out
                // of the awake lists.
                return;
            }
            if (!this.awakeSystems.TryGetValue(type, out List<object> awakes))
            {
                awakes = new List<object>();
                this.awakeSystems.Add(type, awakes);
            }
            awakes.Add(system);
        }

        /// <summary>
        /// Registers the component for Update if its type has an UpdateSystem.
        /// </summary>
        public void Add(Component component)
        {
            // Keyed by the exact runtime type, so a subclass of a component with an UpdateSystem
            // is not registered; the Contains check keeps a component from being updated twice in
            // one pass.
            if (this.updateSystems.ContainsKey(component.GetType()) && !this.updates.Contains(component))
            {
                this.updates.Add(component);
            }
        }

        public void Remove(Component component)
        {
            // Mirrors Add: only types with an update system can be in the list, so other types
            // skip the search.
            if (this.updateSystems.ContainsKey(component.GetType()))
            {
                this.updates.Remove(component);
            }
        }

        public void Awake(Component component)
        {
            // Lookup is by exact runtime type. Exceptions from an awake system are not caught and
            // reach the caller, such as ComponentFactory.Create.
            if (!this.awakeSystems.TryGetValue(component.GetType(), out List<object> list))
            {
                return;
            }
            // Only systems of matching arity run: an AwakeSystem<T, A> is not IAwake and is
            // skipped here.
            foreach (object system in list)
            {
                (system as IAwake)?.Run(component);
            }
        }

        /// <summary>
        /// A must equal the system's declared argument type; Awake&lt;int&gt; does not reach an
        /// AwakeSystem&lt;T, long&gt;, and that mismatch is skipped without a log.
        /// </summary>
        public void Awake<A>(Component component, A a)
        {
            if (!this.awakeSystems.TryGetValue(component.GetType(), out List<object> list))
            {
                return;
            }
            foreach (object system in list)
            {
                (system as IAwake<A>)?.Run(component, a);
            }
        }

        public void Awake<A, B>(Component component, A a, B b)
        {
            if (!this.awakeSystems.TryGetValue(component.GetType(), out List<object> list))
            {
                return;
            }
            foreach (object system in list)
            {
                (system as IAwake<A, B>)?.Run(component, a, b);
            }
        }

        /// <summary>
        /// Runs the UpdateSystems of the components registered at the start of the pass that are
        /// still live; components added during the pass start next frame.
        /// </summary>
        public void Update()
        {
            // The snapshot lets a system dispose or add components during the pass without
            // breaking the loop.
            foreach (Component component in this.updates.ToArray())
            {
                // A component disposed earlier in this pass is still in the snapshot, so it is
                // checked here.
                if (component.IsDisposed)
                {
                    continue;
                }
                // The indexer cannot miss, because Add only accepts types present in
                // updateSystems.
                foreach (IUpdate system in this.updateSystems[component.GetType()])
                {
                    // Each call is guarded on its own, so one failing system does not stop the
                    // others this frame.
                    try
                    {
                        system.Run(component);
                    }
                    catch (Exception e)
                    {
                        Log.Error(e);
                    }
                }
            }
        }

        /// <summary>
        /// No LateUpdateSystem exists, so there is nothing to run.
        /// </summary>
        public void LateUpdate()
        {
        }

        /// <summary>
        /// Handlers run in the order their types were scanned; one that throws is logged and the
        /// next still runs.
        /// </summary>
        public void Run(string type)
        {
            foreach (object handler in this.Handlers(type))
            {
                try
                {
                    if (handler is AEvent aEvent)
                    {
                        aEvent.Run();
                    }
                    else
                    {
                        Log.Error($"event {type}: {handler.GetType().Name} does not take 0 arguments");
                    }
                }
                catch (Exception e)
                {
                    Log.Error(e);
                }
            }
        }

        public void Run<A>(string type, A a)
        {
            foreach (object handler in this.Handlers(type))
            {
                try
                {
                    // The match is on the exact generic type: Run<int>("E", 5) reaches an
                    // AEvent<int> handler but logs an error for an AEvent<long> one.
                    if (handler is AEvent<A> aEvent)
                    {
                        aEvent.Run(a);
                    }
                    else
                    {
                        Log.Error($"event {type}: {handler.GetType().Name} does not take ({typeof(A).Name})");
                    }
                }
                catch (Exception e)
                {
                    Log.Error(e);
                }
            }
        }

        public void Run<A, B>(string type, A a, B b)
        {
            foreach (object handler in this.Handlers(type))
            {
                try
                {
                    if (handler is AEvent<A, B> aEvent)
                    {
                        aEvent.Run(a, b);
                    }
                    else
                    {
                        Log.Error($"event {type}: {handler.GetType().Name} does not take ({typeof(A).Name}, {typeof(B).Name})");
                    }
                }
                catch (Exception e)
                {
                    Log.Error(e);
                }
            }
        }

        public void Run<A, B, C>(string type, A a, B b, C c)
        {
            foreach (object handler in this.Handlers(type))
            {
                try
                {
                    if (handler is AEvent<A, B, C> aEvent)
                    {
                        aEvent.Run(a, b, c);
                    }
                    else
                    {
                        Log.Error($"event {type}: {handler.GetType().Name} does not take ({typeof(A).Name}, {typeof(B).Name}, {typeof(C).Name})");
                    }
                }
                catch (Exception e)
                {
                    Log.Error(e);
                }
            }
        }

        /// <summary>
        /// The handlers of the name; empty for an unknown or null name.
        /// </summary>
        private List<object> Handlers(string type)
        {
            // A null key would make TryGetValue throw, hence the check before the lookup.
            if (type == null || !this.events.TryGetValue(type, out List<object> list))
            {
                return NoHandlers;
            }
            return list;
        }

        /// <summary>
        /// Shared by every miss; callers only iterate it, and anything added to it would become a
        /// handler for every unknown name.
        /// </summary>
        private static readonly List<object> NoHandlers = new List<object>();
    }
}
