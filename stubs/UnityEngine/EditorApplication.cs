// Stand-in for Unity's UnityEditor.EditorApplication: setting isPlaying to false asks the engine loop to quit.
using UnityEngine;

namespace UnityEditor
{
    public static class EditorApplication
    {
        public static bool isPlaying
        {
            get
            {
                return !EngineLoop.QuitRequested;
            }
            set
            {
                if (!value)
                {
                    EngineLoop.RequestQuit();
                }
            }
        }
    }
}
