namespace ETModel
{
    /// <summary>
    /// Return type of fire-and-forget async methods. The method starts synchronously; its
    /// exceptions are logged by the builder. Never awaited.
    /// </summary>
    [System.Runtime.CompilerServices.AsyncMethodBuilder(typeof(AsyncETVoidMethodBuilder))]
    public struct ETVoid
    {
        /// <summary>
        /// Marks a call as fire and forget; does nothing.
        /// </summary>
        public void Coroutine()
        {
        }
    }
}
