/*
 * Formats Unix timestamps in seconds as local-time text.
 */
using System;

namespace Avabel
{
    public class DateUtil
    {
        private static readonly DateTime unixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        public static string DateTextFromSeconds(long seconds)
        {
            const string DEFAULT_FORMAT = "yy/MM/dd HH:mm";
            
            return DateTextFromSeconds(seconds, DEFAULT_FORMAT);
        }

        public static string DateTextFromSeconds(long seconds, string format)
        {
            // Seconds count from the Unix epoch in UTC and are then converted to device local
            // time, so the same value can print different hours in different time zones.
            DateTime dateTime = unixEpoch.AddSeconds(seconds).ToLocalTime();
            return dateTime.ToString(format);
        }
        
    }
}
