using System;
using System.Diagnostics;
using System.Globalization;
using System.Text.RegularExpressions;

public static partial class DownloadQueue
{
    public sealed partial class ConversionState
    {
        /// <summary>
        /// The input's length in seconds, taken from the encoder's "Duration: hh:mm:ss.xx" line,
        /// or -1 until that line is seen.
        /// </summary>
        private double duration = -1;
        private bool progressChanged;

        /// <summary>
        /// Output and error events can fire on different pool threads, so AddLine serializes both
        /// under LogLock.
        /// </summary>
        public void OnOutputData(object sender, DataReceivedEventArgs e)
        {
            AddLine(e.Data);
        }

        public void OnErrorData(object sender, DataReceivedEventArgs e)
        {
            AddLine(e.Data);
        }

        /// <summary>
        /// True when Progress has changed since the last ReadProgress.
        /// </summary>
        public bool HasNewProgress()
        {
            lock (LogLock)
            {
                return progressChanged;
            }
        }

        /// <summary>
        /// Returns Progress, a percentage from 0 to 100 or -1 while unknown, and clears the change
        /// flag.
        /// </summary>
        public int ReadProgress()
        {
            lock (LogLock)
            {
                progressChanged = false;
                return Progress;
            }
        }

        /// <summary>
        /// Appends one output line to Log. A "Duration:" line sets the length, and a later
        /// "time=" status line sets Progress to the share of that length already written; for
        /// example, time=00:00:30.00 of Duration: 00:02:00.00 gives 25. The null line that marks
        /// the end of a stream is ignored.
        /// </summary>
        private void AddLine(string line)
        {
            if (line == null)
            {
                return;
            }
            lock (LogLock)
            {
                Log += line + Environment.NewLine;

                // A Duration line returns early, so it is never read as a time line as well.
                Match m = Regex.Match(line, @"Duration:\s*(\d+):(\d+):(\d+(?:\.\d+)?)");
                if (m.Success)
                {
                    duration = ToSeconds(m);
                    return;
                }

                m = Regex.Match(line, @"time=\s*(\d+):(\d+):(\d+(?:\.\d+)?)");
                // duration > 0 skips time lines that come before the length is known and avoids
                // dividing by zero.
                if (m.Success && duration > 0)
                {
                    // The cast truncates: 29.9 s of 120 s gives 24, not 25.
                    int percent = (int)(ToSeconds(m) * 100 / duration);
                    if (percent > 100)
                    {
                        percent = 100;
                    }
                    // Only a real change raises the flag, so a repeated value is not new progress.
                    if (percent != Progress)
                    {
                        Progress = percent;
                        progressChanged = true;
                    }
                }
            }
        }

        private static double ToSeconds(Match m)
        {
            // InvariantCulture reads the dot as the decimal point in every locale. 01:02:03.5
            // gives 3600 + 120 + 3.5 = 3723.5.
            return int.Parse(m.Groups[1].Value) * 3600 + int.Parse(m.Groups[2].Value) * 60 + double.Parse(m.Groups[3].Value, CultureInfo.InvariantCulture);
        }
    }
}
