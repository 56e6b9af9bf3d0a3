using System;

/// <summary>
/// Weekly schedule, kept per day of the week and hour.
/// </summary>
[System.Reflection.DefaultMember("Item")]
public sealed class WeeklySchedule
{
    /// <summary>
    /// 7 days by 24 hours, indexed by DayOfWeek (Sunday 0 to Saturday 6) and hour 0 to 23. Every
    /// slot starts at the enum's default value.
    /// </summary>
    MyDownloader.Extension.AutoDownloads.EnableMode[,] modes =
        new MyDownloader.Extension.AutoDownloads.EnableMode[(int)DayOfWeek.Saturday + 1, 23 + 1];

    //default constructor,
    public WeeklySchedule()
    {
    }

    //Constructor to create the object from the created string
    public WeeklySchedule(string text)
    {
        if (text == null)
        {
            return;
        }
        // Null, empty or blank text leaves every slot at its default.
        text = text.Trim();
        if (text.Length == 0)
        {
            return;
        }

        string[] schedules = text.Split('|');
        foreach (var schedule in schedules)
        {
            //coma separator to get the value of each schedule entry.
            string[] is_weekday_time_mode = schedule.Split(',');
            // Each entry is day,hour,mode as integers; for example "1,9,2" sets Monday, hour 9, to
            // mode 2. Entries without exactly three parts are skipped. Non-numeric parts throw
            // FormatException, and a day or hour out of range throws from SetMode. A later entry
            // for the same slot overwrites an earlier one.
            if (is_weekday_time_mode.Length == 3) // DayOfWeek, Time, EnableMode
            {
                int day = int.Parse(is_weekday_time_mode[0]);
                int hour = int.Parse(is_weekday_time_mode[1]);
                MyDownloader.Extension.AutoDownloads.EnableMode mode =
                    (MyDownloader.Extension.AutoDownloads.EnableMode)int.Parse(is_weekday_time_mode[2]);
                SetMode((DayOfWeek)day, hour, mode);
            }
        }
    }

    // Return schedule mode
    // Output the mode at the given day and hour
    public MyDownloader.Extension.AutoDownloads.EnableMode GetMode(DayOfWeek day, int hour)
    {
        // day must be 0 to 6 and hour 0 to 23; other values throw IndexOutOfRangeException.
        return modes[(int)day, hour];
    }

    //Set the schedule mode
    //Set the schedule mode at the given day and hour
    public void SetMode(DayOfWeek day, int hour, MyDownloader.Extension.AutoDownloads.EnableMode mode)
    {
        modes[(int)day, hour] = mode;
    }

    /// <summary>
    /// String conversion function
    /// </summary>
    /// <returns>String containing the current schedule information</returns>
    public override string ToString()
    {
        string result = String.Empty;
        for (int day = (int)DayOfWeek.Sunday; day <= (int)DayOfWeek.Saturday; day++)
        {
            for (int hour = 0; hour < 24; hour++)
            {
                // Only slots other than Disabled are written, day by day and then hour by hour;
                // the separators come from StringResources.
                if (GetMode((DayOfWeek)day, hour) != MyDownloader.Extension.
                    AutoDownloads.EnableMode.Disabled)
                {
                    if (result.Length > 0)
                    {
                        result += StringResources.LookupString(1477055689); //Separator
                    }

                    result += day + StringResources.LookupString(1477081939) + hour + StringResources.LookupString(1477081939) +
                     (int)GetMode((DayOfWeek)day, hour); // Mode
                }
            }
        }
        return result;
    }
}
