/*
 * Measures elapsed seconds since Start, using UTC seconds counted from 1970-01-01. Stop clears the
 * start point, so elapsed queries give null or "null" until Start is called again.
 */
namespace GalsaVan
{
    public class TbrTimestamp
    {
        double? timestamp;
        public static double GetUtcNowSeconds()
        {
            // Subtracting the epoch's ticks from UtcNow's ticks gives seconds since 1970. One day
            // after the epoch, this would be 86400.0.
            TimeSpan epochTimeSpan = new TimeSpan(new DateTime(1970, 1, 1).Ticks);
            TimeSpan currTimeSpan = new TimeSpan(DateTime.UtcNow.Ticks);
            TimeSpan span1970 = currTimeSpan - epochTimeSpan;
            return span1970.TotalSeconds;
        }
        public string ToStringSecNoThrow()
        {
            if (!timestamp.HasValue)
                return "null";
            var now = GetUtcNowSeconds();
            double sec = now - timestamp.Value;
            // The result is rounded to milliseconds, so 12.34567 becomes "12.346". The decimal
            // separator follows the current culture.
            sec = Math.Round(sec, 3);
            return sec.ToString();
        }
        /// <summary>
        /// Returns the seconds elapsed since Start, or null if not started.
        /// </summary>
        public double? GetTimeoutSeconds()
        {
            if(!timestamp.HasValue)
                return null;
            var now = GetUtcNowSeconds();
            if(!timestamp.HasValue)
                return null;
            return now - timestamp.Value;
        }
        public void Start()
        {
            timestamp = GetUtcNowSeconds();
        }
        public void Stop()
        {
            timestamp = null;
        }
    }
}
