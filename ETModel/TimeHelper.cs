using System;

namespace ETModel
{
    public static class TimeHelper
    {
        /// <summary>
        /// Milliseconds since the Unix epoch, from the real clock.
        /// </summary>
        public static long ClientNow()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        }
    }
}
