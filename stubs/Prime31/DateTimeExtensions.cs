// Stand-in for Prime31's DateTime helpers (namespace Prime31): a date as whole seconds since the Unix epoch.
using System;

namespace Prime31
{
    public static class DateTimeExtensions
    {
        static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        public static long toEpochTime(this DateTime self)
        {
            return (self.ToUniversalTime().Ticks - Epoch.Ticks) / TimeSpan.TicksPerSecond;
        }
    }
}
