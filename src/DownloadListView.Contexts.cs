using System;
using System.IO;
using System.Windows.Forms;
using MyDownloader.Core;

public sealed partial class DownloadListView
{
    private sealed partial class StateChangeContext
    {
        /// <summary>
        /// Runs on the list's UI thread: adds the row for the new download and resizes the
        /// columns, as the no-handle branch of OnDownloadAdded does directly.
        /// </summary>
        public void Run()
        {
            Panel.AddDownloadRow(DownloadArgs.GetDownload());
            Panel.AutoSizeColumns(false);
        }
    }

    private sealed partial class ItemRefreshContext
    {
        /// <summary>
        /// Runs on a pool thread, once per download with a chosen format: a download that has not
        /// started and saves into a folder gets its file name now, then the name cell is updated.
        /// </summary>
        public void RefreshFileName(object row)
        {
            try
            {
                if (Download.GetState() == DownloaderState.NeedToPrepare)
                {
                    Download.BuildLocalFile();
                }
            }
            catch (Exception ex)
            {
                StreamResolver.WriteLog(ex.ToString());
            }

            Owner.QueueFileNameUpdate((CustomListItem)row);
        }
    }

    private sealed partial class ProgressContext
    {
        /// <summary>
        /// Shows the row's progress bar. KeepVisible is set first, because the bar hides itself
        /// again without it.
        /// </summary>
        public void Run()
        {
            InsetControl inset = ProgressControl as InsetControl;
            if (inset != null)
            {
                inset.KeepVisible = true;
            }

            ProgressControl.Visible = true;
        }
    }

    private sealed partial class MessageContext
    {
        /// <summary>
        /// Appends the message as one line of the log.
        /// </summary>
        public void Run()
        {
            Owner.logTextBox.AppendText(Message + Environment.NewLine);
        }
    }

    private sealed partial class ToggleContext
    {
        /// <summary>
        /// Pauses the download. Flag is true for the Pause command and false when a row's own
        /// control stops it; both pause the same way. The call never waits for the segments to
        /// stop, since it runs on the UI thread and the download's state events Invoke onto that
        /// thread.
        /// </summary>
        public void Run(DownloadTask download, CustomListItem item)
        {
            download.bdu(false);
        }
    }
}
