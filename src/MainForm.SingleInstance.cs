public sealed partial class MainForm
{
    private sealed partial class SingleInstanceArgs
    {
        /// <summary>
        /// Runs on the main window's thread with the link a second start passed on. The list's
        /// AddUrl queues a video link or opens a download window for it.
        /// </summary>
        public void AddUrl()
        {
            // Args[0] is not read here. Args must hold at least two entries.
            Owner.downloadList.AddUrl(Args[1]);
        }
    }
}
