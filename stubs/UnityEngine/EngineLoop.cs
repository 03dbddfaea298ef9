// Stand-in for Unity's player loop: the host (Example, tests) runs frames; scene roots and quitting live here.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Host entry: runs frames over the scene and calls the Unity messages of MonoBehaviours by reflection.
    /// </summary>
    public static class EngineLoop
    {
        private static readonly List<GameObject> roots = new List<GameObject>();
        private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        public static bool QuitRequested { get; private set; }

        public static bool HasQuit { get; private set; }

        /// <summary>
        /// One frame: Awake (once), Start (once), Update, LateUpdate on MonoBehaviours of active objects,
        /// in tree order; objects added during the frame join next frame. A quit request ends the loop
        /// with OnApplicationQuit, at the end of this frame or, when asked for between frames, at once.
        /// Does nothing after the quit.
        /// </summary>
        public static void RunFrame(float deltaTime)
        {
            if (HasQuit)
            {
                return;
            }
            if (QuitRequested)
            {
                // A quit asked for between frames (a tap) ends the loop before any more updates.
                Quit();
                return;
            }
            Time.frameCount++;
            Time.deltaTime = deltaTime;
            List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
            foreach (GameObject root in roots.ToArray())
            {
                Collect(root, behaviours, true);
            }
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (!behaviour.awoken && IsRunning(behaviour))
                {
                    behaviour.awoken = true;
                    Send(behaviour, "Awake");
                }
            }
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (!behaviour.started && IsRunning(behaviour))
                {
                    behaviour.started = true;
                    Send(behaviour, "Start");
                }
            }
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (IsRunning(behaviour))
                {
                    Send(behaviour, "Update");
                }
            }
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (IsRunning(behaviour))
                {
                    Send(behaviour, "LateUpdate");
                }
            }
            if (QuitRequested)
            {
                Quit();
            }
        }

        private static void Quit()
        {
            List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
            foreach (GameObject root in roots.ToArray())
            {
                Collect(root, behaviours, false);
            }
            foreach (MonoBehaviour behaviour in behaviours)
            {
                Send(behaviour, "OnApplicationQuit");
            }
            HasQuit = true;
        }

        /// <summary>
        /// Scene roots, active or not, in creation order.
        /// </summary>
        public static List<GameObject> GetRootObjects()
        {
            return new List<GameObject>(roots);
        }

        /// <summary>
        /// Destroys every scene object and clears the frame count and the quit flags.
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject root in roots.ToArray())
            {
                Object.DestroyImmediate(root);
            }
            roots.Clear();
            Time.frameCount = 0;
            Time.deltaTime = 0;
            QuitRequested = false;
            HasQuit = false;
        }

        internal static void RequestQuit()
        {
            QuitRequested = true;
        }

        internal static void AddRoot(GameObject go)
        {
            if (!roots.Exists(root => ReferenceEquals(root, go)))
            {
                roots.Add(go);
            }
        }

        internal static void RemoveRoot(GameObject go)
        {
            roots.RemoveAll(root => ReferenceEquals(root, go));
        }

        private static void Collect(GameObject go, List<MonoBehaviour> behaviours, bool activeOnly)
        {
            if (activeOnly && !go.activeSelf)
            {
                return;
            }
            foreach (Component component in go.components)
            {
                MonoBehaviour behaviour = component as MonoBehaviour;
                if (!ReferenceEquals(behaviour, null))
                {
                    behaviours.Add(behaviour);
                }
            }
            foreach (Transform child in go.transform)
            {
                Collect(child.gameObject, behaviours, activeOnly);
            }
        }

        private static bool IsRunning(MonoBehaviour behaviour)
        {
            return behaviour && behaviour.gameObject && behaviour.gameObject.activeInHierarchy;
        }

        /// <summary>
        /// Calls the parameterless method of that name if the script declares one; an exception is
        /// logged with Debug.LogError and the frame goes on.
        /// </summary>
        private static void Send(MonoBehaviour behaviour, string message)
        {
            Type type = behaviour.GetType();
            MethodInfo method;
            if (!messages.TryGetValue((type, message), out method))
            {
                method = FindMessage(type, message);
                messages[(type, message)] = method;
            }
            if (method == null)
            {
                return;
            }
            try
            {
                method.Invoke(behaviour, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException ?? e);
            }
        }

        private static MethodInfo FindMessage(Type type, string message)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo method = t.GetMethod(message, flags, null, Type.EmptyTypes, null);
                if (method != null)
                {
                    return method;
                }
            }
            return null;
        }
    }
}
