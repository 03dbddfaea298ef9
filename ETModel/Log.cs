namespace ETModel
{
    /// <summary>
    /// Logging through the engine's console.
    /// </summary>
    public static class Log
    {
        public static void Error(object message)
        {
            UnityEngine.Debug.LogError(message);
        }

        public static void Debug(string message)
        {
            UnityEngine.Debug.Log(message);
        }
    }
}
