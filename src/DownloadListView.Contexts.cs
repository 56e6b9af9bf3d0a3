using System;
using System.Drawing;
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
        /// Runs on a pool thread, once per download with a chosen format. A download still saving
        /// into a folder gets its file name now, as it would when it starts: the name given with
        /// the download or the page title from its handler, plus the format as extension when the
        /// name has none. A download that already names its file gets the format as its extension.
        /// Nothing is renamed once the download has left NeedToPrepare. The name cell is updated
        /// in either case; errors are logged.
        /// </summary>
        public void RefreshFileName(object row)
        {
            try
            {
                string localFile = Download.GetLocalFile();
                string fileName = null;

                if (localFile.EndsWith(Path.DirectorySeparatorChar.ToString()) || Directory.Exists(localFile))
                {
                    string name = Download.bch;
                    if (string.IsNullOrEmpty(name) && Download.bcf != null && typeof(ProtocolPlugin).IsAssignableFrom(Download.bcf))
                    {
                        name = ((ProtocolPlugin)Activator.CreateInstance(Download.bcf)).BuildFileName(Download.GetResourceLocation());
                    }

                    if (!string.IsNullOrEmpty(name))
                    {
                        if (!Path.HasExtension(name))
                        {
                            name += "." + Download.Extension;
                        }
                        fileName = Path.Combine(localFile, name);
                    }
                }
                else
                {
                    fileName = Path.ChangeExtension(localFile, Download.Extension);
                }

                if (fileName != null && Download.GetState() == DownloaderState.NeedToPrepare)
                {
                    Download.ExtensionLocalFile = fileName;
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
        /// Appends the message as one line of the log, errors in red.
        /// </summary>
        public void Run()
        {
            RichTextBox log = Owner.logTextBox;

            log.SelectionStart = log.TextLength;
            log.SelectionLength = 0;
            log.SelectionColor = Kind == MessageKind.Error ? Color.Red : log.ForeColor;
            log.AppendText(Message + Environment.NewLine);
            log.SelectionColor = log.ForeColor;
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
