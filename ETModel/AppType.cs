using System;

namespace ETModel
{
    /// <summary>
    /// Which application a config table belongs to.
    /// </summary>
    [Flags]
    public enum AppType
    {
        ClientH = 1,
    }
}
