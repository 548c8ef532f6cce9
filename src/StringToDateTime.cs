/*
 * Converts between a DateTime and a string holding its UTC file-time tick count. A null,
 * non-numeric or out-of-range string yields DateTime.MinValue instead of throwing.
 */
using System;

public static class StringToDateTime
{
    public static DateTime ToDateTime(this string timestamp)
    {
        if (timestamp == null)
        {
            return DateTime.MinValue;
        }

        try
        {
            var convertedTimestamp = Convert.ToInt64(timestamp);
            return DateTime.FromFileTimeUtc(convertedTimestamp);
        }
        catch
        {
            return DateTime.MinValue;
        }
    }

    public static string ToStringTime(this DateTime dateTime)
    {
        return dateTime.ToFileTimeUtc().ToString();
    }
}
