/*
 * Builds the model layer, starts the hotfix layer, then drives timers, network and hotfix
 * callbacks each frame, and on quit lets the hotfix layer shut down before the scene is disposed.
 * Startup and frame work are logged on failure, so a throw ends only that call.
 */
using System;
using UnityEngine;

namespace ETModel
{
    /// <summary>
    /// The engine entry: builds the model layer, starts the hotfix layer and forwards the frame
    /// callbacks to it.
    /// </summary>
    public class Init : MonoBehaviour
    {
        private NetOuterComponent netOuter;

        private void Start()
        {
            try
            {
                Game.Scene.AddComponent<GlobalConfigComponent>();
                this.netOuter = Game.Scene.AddComponent<NetOuterComponent>();
                Game.Scene.AddComponent<ResourcesComponent>();
                Game.Scene.AddComponent<TimerComponent>();

                Game.Hotfix.LoadHotfixAssembly();
                Game.Hotfix.GotoHotfix();
            }
            catch (Exception e)
            {
                Log.Error(e);
            }
        }

        private void Update()
        {
            try
            {
                // Timers run before the hotfix update, so code resumed by a due timer runs ahead
                // of it this frame; a throw skips the later steps for this frame only.
                TimerComponent.Instance?.Update();
                this.netOuter?.Update();
                Game.Hotfix.Update?.Invoke();
            }
            catch (Exception e)
            {
                Log.Error(e);
            }
        }

        private void LateUpdate()
        {
            try
            {
                Game.Hotfix.LateUpdate?.Invoke();
            }
            catch (Exception e)
            {
                Log.Error(e);
            }
        }

        /// <summary>
        /// Lets the hotfix layer shut down, then closes the model layer.
        /// </summary>
        private void OnApplicationQuit()
        {
            try
            {
                // Kept in its own try so Game.Close still runs if the hotfix shutdown throws.
                Game.Hotfix.OnApplicationQuit?.Invoke();
            }
            catch (Exception e)
            {
                Log.Error(e);
            }
            Game.Close();
            // Game.Close disposed this NetOuterComponent with the scene.
            this.netOuter = null;
        }
    }
}
