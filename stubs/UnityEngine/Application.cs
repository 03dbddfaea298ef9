// Stand-in for Unity's UnityEngine.Application: data folders, Quit and OpenURL.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        /// <summary>
        /// The StreamingAssets folder beside the program.
        /// </summary>
        public static string streamingAssetsPath
        {
            get
            {
                return Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
            }
        }

        /// <summary>
        /// UNITY_PERSISTENT_DATA_PATH when set, else PersistentData in the working directory; created on demand.
        /// </summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                {
                    path = Path.Combine(Directory.GetCurrentDirectory(), "PersistentData");
                }
                Directory.CreateDirectory(path);
                return path;
            }
        }

        /// <summary>
        /// Asks the engine loop to quit at the end of the frame.
        /// </summary>
        public static void Quit()
        {
            EngineLoop.RequestQuit();
        }

        public static void OpenURL(string url)
        {
            Debug.Log("Application.OpenURL: " + url);
        }
    }
}
