/*
 * Formats a second count as clock text, with hours unpadded and minutes and seconds at two digits:
 * 3725 becomes "1:02:05", or "62:05" in the minutes-only form.
 */
using UnityEngine;

public class TimeFormatUtil
{
    public static string FormatTimeToHMS(int seconds)
    {
        string str = "{0}:{1:00}:{2:00}";

        int hour = seconds / 3600;
        int min = (seconds - hour * 60 * 60) / 60;
        int sec = seconds - hour * 60 * 60 - min * 60;

        str = string.Format(str, hour, min, sec);

        return str;
    }

    public static string FormatTimeToMS(int seconds)
    {
        string str = "{0:00}:{1:00}";

        int min = seconds / 60;
        int sec = seconds - min * 60;

        str = string.Format(str, min, sec);

        return str;
    }
}
