namespace ETModel
{
    /// <summary>
    /// Holds the current gate session. The session belongs to NetOuterComponent, which closes it.
    /// </summary>
    public sealed class SessionComponent : Component
    {
        public Session Session { get; set; }
    }
}
