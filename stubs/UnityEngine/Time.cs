// Stand-in for Unity's UnityEngine.Time: frame count and frame length, set by EngineLoop.RunFrame.
namespace UnityEngine
{
    public static class Time
    {
        public static int frameCount { get; internal set; }

        public static float deltaTime { get; internal set; }
    }
}
