using System;
using System.Globalization;

/// <summary>
/// Byte counts as short texts for the download list, and back to numbers for sorting.
/// </summary>
public static class SizeFormatter
{
    private static readonly string[] Units = { "B", "KB", "MB", "GB", "TB" };

    /// <summary>
    /// Uses the largest unit that keeps the number at 1 or more, with at most two decimals in the
    /// current culture: 500 gives "500 B", 1536 gives "1.5 KB", 5242880 gives "5 MB".
    /// </summary>
    public static string Format(long bytes)
    {
        double value = bytes;
        int unit = 0;
        // The unit stops at TB, so larger sizes keep growing there: 1024^5 bytes gives "1024 TB".
        // Math.Abs lets negative counts scale too: -2048 gives "-2 KB".
        while (Math.Abs(value) >= 1024d && unit < Units.Length - 1)
        {
            value /= 1024d;
            unit++;
        }
        return value.ToString("0.##", CultureInfo.CurrentCulture) + " " + Units[unit];
    }

    public static string ToSize(long bytes)
    {
        return Format(bytes);
    }

    /// <summary>
    /// Turns a text that starts with a size made by Format back into a whole number of bytes, so
    /// that sizes compare as numbers: "1.5 KB" followed by anything gives "1536". A text that does
    /// not start with such a size is returned unchanged.
    /// </summary>
    public static string ToSortableSize(string text)
    {
        // A null text throws here. The number is parsed in the current culture, the same culture
        // Format writes with.
        string[] parts = text.Split(' ');
        double number;
        if (parts.Length < 2 || !double.TryParse(parts[0], NumberStyles.Float, CultureInfo.CurrentCulture, out number))
        {
            return text;
        }
        // The unit may be followed directly by other text, such as "MB/s", so only its letters
        // are compared.
        int length = 0;
        while (length < parts[1].Length && char.IsLetter(parts[1][length]))
        {
            length++;
        }
        int unit = Array.IndexOf(Units, parts[1].Substring(0, length));
        if (unit < 0)
        {
            return text;
        }
        // Because Format rounds, the result is approximate: 1500 bytes formats as "1.46 KB" and
        // comes back as 1495.
        return Math.Round(number * Math.Pow(1024d, unit)).ToString("0", CultureInfo.InvariantCulture);
    }
}

/// <summary>
/// Time spans as texts for the download list.
/// </summary>
public static class TimeFormatter
{
    /// <summary>
    /// Hours, minutes and seconds, with the whole span counted in hours: 1 day 2 hours 3 minutes
    /// gives "26:03:00".
    /// </summary>
    public static string Format(TimeSpan time)
    {
        // Hours are truncated toward zero and are not limited to two digits: 100 hours gives
        // "100:00:00".
        return string.Format("{0:00}:{1:00}:{2:00}", (int)time.TotalHours, time.Minutes, time.Seconds);
    }
}
