using System;
using MyDownloader.Extension.AutoDownloads;
using Xunit;

namespace Downloader.Tests
{
    public class ScheduleTests
    {
        [Fact]
        public void ScheduleReadsItsTextForm()
        {
            // Entries are "day,hour,mode" separated by '|', with surrounding spaces allowed.
            // Monday 9 is given twice, so the assertion fixes which entry wins. "2,5" sets no
            // mode, so Tuesday 5 stays at (EnableMode)0.
            WeeklySchedule schedule = new WeeklySchedule(" 1,9,2|6,23,1|1,9,3|2,5 ");

            Assert.Equal(EnableMode.Disabled, schedule.GetMode(DayOfWeek.Monday, 9));
            Assert.Equal(EnableMode.Active, schedule.GetMode(DayOfWeek.Saturday, 23));
            Assert.Equal((EnableMode)0, schedule.GetMode(DayOfWeek.Tuesday, 5));
        }

        [Fact]
        public void ScheduleRejectsAnHourOutOfRange()
        {
            // Hours run 0..23, so 24 indexes past the table.
            Assert.Throws<IndexOutOfRangeException>(() => new WeeklySchedule("1,24,1"));
        }
    }
}
