using System;

namespace ETModel
{
    /// <summary>
    /// Which application a config table belongs to.
    /// </summary>
    [Flags]
    public enum AppType
    {
        None = 0,
        ClientH = 1,
    }
}
