using System;

namespace Telretor
{
    public static class Times
    {
        /// <summary>
        /// Unix time in whole seconds.
        /// </summary>
        public static int Now()
        {
            return (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }
    }
}
