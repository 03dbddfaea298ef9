using System;
using System.Reflection;

namespace ETModel
{
    /// <summary>
    /// Loads the hotfix assembly by reflection (mono mode) and holds the frame callbacks that the
    /// hotfix layer routes into itself.
    /// </summary>
    public sealed class Hotfix
    {
        private Assembly assembly;

        public Action Update;
        public Action LateUpdate;
        public Action OnApplicationQuit;

        public void LoadHotfixAssembly()
        {
            this.assembly = Assembly.Load("ETHotfix");
        }

        /// <summary>
        /// Calls the static ETHotfix.Init.Start(); its exceptions reach the caller unwrapped.
        /// </summary>
        public void GotoHotfix()
        {
            if (this.assembly == null)
            {
                this.LoadHotfixAssembly();
            }
            MethodInfo start = this.assembly.GetType("ETHotfix.Init", true).GetMethod("Start", BindingFlags.Public | BindingFlags.Static);
            start.Invoke(null, BindingFlags.DoNotWrapExceptions, null, null, null);
        }
    }
}
