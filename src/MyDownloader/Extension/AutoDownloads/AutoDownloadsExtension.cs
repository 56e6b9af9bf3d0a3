using System.Threading;
using MyDownloader.Core;
using MyDownloader.Core.Extensions;

namespace MyDownloader.Extension.AutoDownloads
{
    /// <summary>
    /// While Active, starts every download that waits to be started, checking once a second.
    /// </summary>
    public class AutoDownloadsExtension : IExtension
    {
        private bool active;
        /// <summary>
        /// Kept in a field so the timer stays referenced and keeps firing.
        /// </summary>
        private Timer timer;

        public AutoDownloadsExtension()
        {
            // Starts ticking at construction, one second apart, whether or not Active is set;
            // ticks while inactive return at once.
            timer = new Timer(new TimerCallback(StartWaiting), null, 1000, 1000);
        }

        public string Name
        {
            get { return "Auto Downloads"; }
        }

        public IUIExtension UIExtension
        {
            get { return null; }
        }

        public bool Active
        {
            get { return active; }
            set { active = value; }
        }

        private void StartWaiting(object state)
        {
            if (!active)
            {
                return;
            }
            // The manager's lock is held for the whole loop, across every Start call.
            using (DownloadManager.GetInstance().AcquireLock(false, null))
            {
                foreach (DownloadTask task in DownloadManager.GetInstance().GetReadOnlyItems())
                {
                    // Only tasks waiting in NeedToPrepare are started; tasks in any other state
                    // are left alone.
                    if (task.GetState() == DownloaderState.NeedToPrepare)
                    {
                        task.Start(false, false);
                    }
                }
            }
        }
    }
}
