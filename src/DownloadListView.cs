using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Net;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;
using System.Windows.Forms;
using MyDownloader.Core;
using MyDownloader.Extension.AutoDownloads;
using MyDownloader.Extension.Video;

public sealed partial class DownloadListView : UserControl, IDataDropHandler
{
    [DllImport("user32.dll", CharSet = CharSet.Auto)]
    extern static IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam); 

    /// <summary>
    /// Row whose segments segmentsList currently shows. UpdateSegmentsList compares the single
    /// selected row with it to choose between updating the segment rows in place and calling
    /// FillSegments. It is set back to null when the selection is not exactly one row, or when a
    /// removed download's row was selected.
    /// </summary>
    private CustomListItem segmentsItem;
    /// <summary>
    /// Resolved in SetupListView. SetAutoDownloadsActive and IsAutoDownloadsActive dereference it
    /// without a null check, so they need SetupListView to have run first.
    /// </summary>
    private AutoDownloadsExtension autoDownloads;
    /// <summary>
    /// Created in SetupListView from this control's window handle; WndProc offers every message to
    /// it before the base class sees it. It stays null until SetupListView runs, and the clipboard
    /// helpers check for that.
    /// </summary>
    private ClipboardWatcher clipboardWatcher;
    /// <summary>
    /// Last single URL that CheckClipboardUrl went on to act on. The same URL seen again is
    /// ignored, so copying one link twice queues it only once.
    /// </summary>
    private string lastClipboardUrl;
    /// <summary>
    /// Multicast delegate maintained by the synchronized Add/Remove methods and raised at the end
    /// of every UpdateMenuState call.
    /// </summary>
    private EventHandler downloadsChanged;
    /// <summary>
    /// Assigned from outside. UpdateMenuState and OnRemoteDownloadSignal check it for null, but
    /// QueueFileNameUpdate, UpdateItemState, ShowItemProgressBar, AddUrl, CheckClipboardUrl and the
    /// pending-row report in UpdateAllRows use it directly, so it has to be set before any of those
    /// can run.
    /// </summary>
    public MainForm MainWindow;

    /// <summary>
    /// Designer container holding the context menus; Dispose releases it when disposing is true.
    /// </summary>
    private IContainer components;
    private SplitContainer splitContainer;
    private OwnerDrawListView downloadsList;
    private TaggedColumnHeader listColumn1;
    private TaggedColumnHeader listColumn2;
    private TaggedColumnHeader listColumn3;
    private TaggedColumnHeader listColumn4;
    private TaggedColumnHeader listColumn5;
    private TaggedColumnHeader listColumn6;
    private TaggedColumnHeader listColumn7;
    private TaggedColumnHeader listColumn8;
    private TaggedColumnHeader listColumn9;
    private TabControl detailsTabs;
    private TabPage segmentsPage;
    private OwnerDrawListView segmentsList;
    private TaggedColumnHeader segmentColumn1;
    private TaggedColumnHeader segmentColumn2;
    private TaggedColumnHeader segmentColumn3;
    private TaggedColumnHeader segmentColumn4;
    private TaggedColumnHeader segmentColumn5;
    private TaggedColumnHeader segmentColumn6;
    private TaggedColumnHeader segmentColumn7;
    private TaggedColumnHeader segmentColumn8;
    private TaggedColumnHeader segmentColumn9;
    private TaggedColumnHeader segmentColumn10;
    private TabPage logPage;
    private RichTextBox logTextBox;
    private ContextMenuStrip logMenu;
    private ToolStripMenuItem clearLogMenuItem;
    private ContextMenuStrip downloadsMenu;
    private ToolStripMenuItem newDownloadMenuItem;
    private ToolStripSeparator menuSeparator3;
    private ToolStripMenuItem startMenuItem;
    private ToolStripMenuItem pauseMenuItem;
    private ToolStripSeparator menuSeparator1;
    private ToolStripMenuItem removeMenuItem;
    private ToolStripSeparator menuSeparator2;
    private ToolStripMenuItem openFileMenuItem;
    private ToolStripMenuItem copyUrlMenuItem;
    private ToolStripMenuItem showInFolderMenuItem;
    private TaggedColumnHeader listColumn10;

    /// <summary>
    /// Format names offered in each row's combo box. AddDownloadRow locks on the list object itself
    /// while copying the names in, so code that changes the list from another thread should take
    /// the same lock.
    /// </summary>
    public List<string> fileExtensions = new List<string>();
    /// <summary>
    /// Maps a row to its DownloadTask. OnDownloadRemoved clears an entry by writing null rather
    /// than removing the key, so a lookup can return null for a known row.
    /// </summary>
    public Hashtable itemDownloads = new Hashtable();
    /// <summary>
    /// Maps a DownloadTask to its row, kept in step with itemDownloads by AddDownloadRow and
    /// OnDownloadRemoved.
    /// </summary>
    public Hashtable downloadItems = new Hashtable();

    public DownloadListView()
    {
        InitializeComponent();

        // Double buffering paints the control off-screen first, which reduces flicker while the
        // many cells are redrawn.
        DoubleBuffered = true;

        // These registrations run for each instance, so every DownloadListView receives the
        // manager's add, list-change, remove and completion events.
        DownloadManager.GetInstance().AddItemAddedHandler(new EventHandler<DownloadEventArgs>(OnDownloadAdded));
        DownloadManager.GetInstance().AddListChangedHandler(new EventHandler<DownloadEventArgs>(OnRemoteDownloadSignal));
        DownloadManager.GetInstance().AddItemRemovedHandler(new EventHandler<DownloadEventArgs>(OnDownloadRemoved));
        // The completion event is routed to OnDownloadAddedMessage, which only appends a log line.
        DownloadManager.GetInstance().AddItemCompletedHandler(new EventHandler<DownloadEventArgs>(OnDownloadAddedMessage));
    }

    /// <summary>
    /// Favicons already fetched, keyed by the host of the download URL and searched linearly. Only
    /// fetches that succeed are added, so a host whose icon failed is requested again next time.
    /// All access goes through imageCacheLock.
    /// </summary>
    public static List<ImageCacheEntry> imageCache = new List<ImageCacheEntry>();
    public static object imageCacheLock = new object();

    /// <summary>
    /// Static, so SetupListView runs at most once per process: only the first instance to handle
    /// its Load event builds its columns and watcher. loadLock makes the check-and-set atomic.
    /// </summary>
    public static bool isLoaded = false;
    public static object loadLock = new object();

    public static bool isSuspended = false;

    /// <summary>
    /// Set by MarkClosing; stays true for the rest of the process since nothing shown resets it.
    /// </summary>
    public static bool isClosing = false;

    /// <summary>
    /// Guards the check-and-set of DownloadTask.ExtensionApplied in UpdateAllRows, so a task's
    /// extension is applied once even if refreshes overlap.
    /// </summary>
    public static object comboLock = new object();

    /// <summary>
    /// Rows waiting to be reported to MainWindow. UpdateAllRows drains the list under pendingLock,
    /// writing a status string into each row's file-name cell and then clearing it.
    /// </summary>
    public static List<CustomListItem> pendingItems = new List<CustomListItem>();
    public static object pendingLock = new object();

    /// <summary>
    /// Writes the file-name part of the task's local path into the file-name cell (index 2). It
    /// touches the control, so it must run on the UI thread; QueueFileNameUpdate marshals it there.
    /// </summary>
    public void UpdateItemFileName(CustomListItem item)
    {
        DownloadTask download = (DownloadTask)itemDownloads[item];
        string fileName = Path.GetFileName(download.GetLocalFile());
        item.SubItems[2].Text = fileName;
    }

    /// <summary>
    /// Control.Invoke is synchronous, so the calling thread waits until the UI thread has updated
    /// the cell. Failures, such as a main window whose handle is gone, are logged and not rethrown.
    /// </summary>
    public void QueueFileNameUpdate(CustomListItem item)
    {
        ListItemAction action = new ListItemAction(UpdateItemFileName);

        try
        {
            MainWindow.Invoke(action, new object[] { item });
        }
        catch (Exception ex)
        {
            StreamResolver.WriteLog(ex.ToString());
        }
    }

    /// <summary>
    /// Acts only when value is 1; other values do nothing. For 1 it packs the row and value into a
    /// ProgressContext together with the row's progress bar from cell 3 and runs the context on
    /// MainWindow's thread.
    /// </summary>
    public void ShowItemProgressBar(CustomListItem item, int value)
    {
        RowProgressState state = new RowProgressState();
        state.Row = item;
        state.ProgressValue = value;

        if (state.ProgressValue == 1)
        {
            ProgressContext context = new ProgressContext();
            context.State = state;
            context.ProgressControl = ((ControlSubItem)state.Row.SubItems[3]).GetControl() as ProgressBar;

            // When reached through UpdateItemState this is already on the UI thread, where
            // Control.Invoke calls the delegate directly instead of posting it.
            MainWindow.Invoke(new MethodInvoker(context.Run));
        }
    }

    /// <summary>
    /// Double-click handler. It acts only when exactly one row is selected and that task has Ended,
    /// then opens the local file with Process.Start, which uses the file's associated program; a
    /// failure to start is logged.
    /// </summary>
    public void OpenSelectedDownload(object sender, EventArgs e)
    {
        if (downloadsList.SelectedItems.Count != 1)
            return;

        CustomListItem item = (CustomListItem)downloadsList.SelectedItems[0];

        if (item != null)
        {
            DownloadTask download = (DownloadTask)itemDownloads[item];

            if (download.GetState() == DownloaderState.Ended)
            {
                try
                {
                    Process.Start(download.GetLocalFile());
                }
                catch (Exception ex)
                {
                    StreamResolver.WriteLog(ex.ToString());
                }
            }
        }
    }

    /// <summary>
    /// Called from OnSegmentStarted on the task's thread with value 1; it blocks until
    /// ShowItemProgressBar has run on the UI thread.
    /// </summary>
    public void UpdateItemState(CustomListItem item, int value)
    {
        ItemProgressAction action = new ItemProgressAction(ShowItemProgressBar);

        MainWindow.Invoke(action, new object[] { item, value });
    }

    /// <summary>
    /// Returns a 16x16 icon for the URL's host, or null. A cache hit by host returns at once;
    /// otherwise the icon URL is built from resource prefix and suffix strings around the host and
    /// fetched with a 500 ms timeout. If that fails, one retry uses only the last two
    /// separator-delimited parts of the host. Any failure on the retry, or anything thrown outside
    /// the inner try, ends in null. The call is synchronous, so a cold host can cost two network
    /// timeouts.
    /// </summary>
    public static Image FetchFavicon(string url)
    {
        try
        {
            WebRequest request = null;
            WebResponse response = null;
            Stream stream = null;
            Uri uri = null;
            string iconUrl = null;

            try
            {
                uri = new Uri(url);
                iconUrl = StringResources.LookupString(1477061081) + uri.Host + StringResources.LookupString(1477051298);

                // While the loading form is visible its small status text is set to a resource
                // string followed by the host being contacted.
                if (MyDownloader.Core.RemoteFileInfo.LoadingForm.VisibleDel())
                    MyDownloader.Core.RemoteFileInfo.LoadingForm.SetSmallTextDel(StringResources.LookupString(1477051317) + uri.Host);
            }
            catch (Exception ex)
            {
                // If the URL cannot be parsed, uri stays null; the first pass then throws on
                // uri.Host and goes to the retry, where new Uri throws again outside the inner try
                // and the outer catch returns null.
                StreamResolver.WriteLog(ex.ToString());
            }

            // Allows exactly one retry: the first failing pass clears it and loops, and a failure
            // on the second pass falls through to break.
            bool firstAttempt = true;

            while (true)
            {
                // Only the retry pass rewrites iconUrl; the cache lookup below still uses the full
                // host.
                if (!firstAttempt)
                {
                    uri = new Uri(url);

                    string host = uri.Host;

                    // The host is split at its last separator: topLevel keeps the separator and
                    // the text after it, and host is cut to what lies before.
                    if (host.LastIndexOf(StringResources.LookupString(1477062156)) != -1)
                    {
                        string topLevel = host.Substring(host.LastIndexOf(StringResources.LookupString(1477062156)), host.Length - host.LastIndexOf(StringResources.LookupString(1477062156)));

                        if (topLevel.Length > 0)
                        {
                            host = host.Substring(0, host.LastIndexOf(StringResources.LookupString(1477062156)));

                            // A second separator must remain for the retry URL to change; with
                            // fewer than two separators in the host, iconUrl keeps its first-pass
                            // value and the same request is repeated.
                            if (host.LastIndexOf(StringResources.LookupString(1477062156)) != -1)
                            {
                                string domain = host.Substring(host.LastIndexOf(StringResources.LookupString(1477062156)), host.Length - host.LastIndexOf(StringResources.LookupString(1477062156)));

                                if (domain.IndexOf(StringResources.LookupString(1477062156)) != -1)
                                {
                                    // domain starts with the separator found above; removing the
                                    // separator leaves just the second-to-last part, which is
                                    // joined to topLevel to form the shorter host.
                                    domain = domain.Replace(StringResources.LookupString(1477062156), string.Empty);

                                    // If nothing is left after removing the separator, iconUrl is
                                    // not replaced.
                                    if (domain.Length > 0)
                                        iconUrl = StringResources.LookupString(1477061081) + domain + topLevel + StringResources.LookupString(1477051298);
                                }
                            }
                        }
                    }
                }

                try
                {
                    try
                    {
                        Image cachedIcon = null;
                        bool found = false;

                        // The lookup and the later insert take the lock separately and the
                        // download happens between them, outside the lock.
                        lock (imageCacheLock)
                        {
                            foreach (ImageCacheEntry entry in imageCache)
                            {
                                if (entry.Host == uri.Host)
                                {
                                    cachedIcon = entry.Icon;
                                    found = true;
                                    break;
                                }
                            }
                        }

                        if (found)
                            return cachedIcon;

                        request = WebRequest.Create(iconUrl);
                        // Timeout is in milliseconds and applies to GetResponse.
                        request.Timeout = 500;
                        response = request.GetResponse();
                        stream = response.GetResponseStream();

                        Image icon = Image.FromStream(stream);

                        if (icon != null)
                        {
                            // Icons of any other size are scaled down or up to 16x16 by
                            // GetThumbnailImage. The two 180-degree rotations cancel each other,
                            // so the image keeps its orientation.
                            if (icon.Width != 16 || icon.Height != 16)
                            {
                                Image source = icon;
                                source.RotateFlip(RotateFlipType.Rotate180FlipNone);
                                source.RotateFlip(RotateFlipType.Rotate180FlipNone);
                                icon = source.GetThumbnailImage(16, 16, null, IntPtr.Zero);
                            }
                        }

                        // The entry is keyed by the full host even when the icon came from the
                        // shortened retry URL, so the next lookup for that host hits the cache.
                        lock (imageCacheLock)
                        {
                            ImageCacheEntry entry = new ImageCacheEntry();
                            entry.Icon = icon;
                            entry.Host = uri.Host;
                            imageCache.Add(entry);
                        }

                        return icon;
                    }
                    catch (Exception)
                    {
                        // The first failure of any kind inside the fetch leads to the single
                        // retry; continue still runs the finally block below.
                        if (firstAttempt)
                        {
                            firstAttempt = false;
                            continue;
                        }
                    }

                    // Reached only after the retry has also failed; the loop ends and the method
                    // returns null.
                    break;
                }
                finally
                {
                    // The finally runs on return and continue as well, so response and stream are
                    // closed after every pass.
                    if (response != null)
                        response.Close();

                    if (stream != null)
                        stream.Close();
                }
            }
        }
        catch (Exception)
        {
        }

        // Null means no icon; AddDownloadRow passes it straight to the icon cell.
        return null;
    }

    /// <summary>
    /// Load handler: the first instance builds the list under loadLock, then every instance sizes
    /// its text columns to fit.
    /// </summary>
    private void DownloadListView_Load(object sender, EventArgs e)
    {
        lock (loadLock)
        {
            if (!isLoaded)
            {
                isLoaded = true;
                SetupListView();
            }
        }

        AutoSizeColumns(false);
    }

    private void OnEndUpdate(object sender, EventArgs e)
    {
        // Raised by the manager when its count goes down. BeginInvoke posts EndUpdate to the UI
        // thread, so the manager can raise the event from any thread; with OnBeginUpdate it
        // brackets a batch such as AddDownloads, suspending redraws until the batch ends.
        BeginInvoke(new MethodInvoker(downloadsList.EndUpdate));
    }

    private void OnBeginUpdate(object sender, EventArgs e)
    {
        // Posted in the same queue as OnEndUpdate, so a BeginUpdate raised before an EndUpdate
        // runs before it on the UI thread.
        BeginInvoke(new MethodInvoker(downloadsList.BeginUpdate));
    }

    public void MarkClosing(object sender, EventArgs e)
    {
        isClosing = true;
    }

    /// <summary>
    /// Builds the download list's columns and the sort images, then hooks the manager's count
    /// events, resolves the auto-download extension and creates the clipboard watcher. The seven
    /// columns match, in order, the seven cells AddDownloadRow creates: number, favicon, file name,
    /// progress, size/status, format and URL. AutoSizeColumns and UpdateAllRows address cells by
    /// those indexes (2 to 6), so reordering columns here means changing those indexes too.
    /// </summary>
    public void SetupListView()
    {
        UpdateMenuState();

        downloadsList.MouseMove += new MouseEventHandler(OnListMouseMove);

        ImageList images = new ImageList();
        images.Images.Add(StringResources.LookupString(1477050974), ImageResources2.GetSortDescendingImage());
        images.Images.Add(StringResources.LookupString(1477050985), ImageResources2.GetSortAscendingImage());
        images.ColorDepth = ColorDepth.Depth32Bit;
        // In details view a ListView row is as tall as its small images, so this height makes each
        // row tall enough for an embedded combo box plus 10 pixels.
        images.ImageSize = new Size(20, new ComboBox().Size.Height + 10);
        downloadsList.SmallImageList = images;

        TaggedColumnHeader numberColumn = new TaggedColumnHeader();
        numberColumn.Text = StringResources.LookupString(1477062231);
        numberColumn.AutoResize(ColumnHeaderAutoResizeStyle.ColumnContent);
        // The fixed width set after AutoResize replaces the width AutoResize chose.
        numberColumn.Width = 20;
        downloadsList.Columns.Add(numberColumn);

        ImageColumnHeader iconColumn = new ImageColumnHeader(string.Empty, 25);
        iconColumn.SetIsMarked(false);
        downloadsList.Columns.Add(iconColumn);

        downloadsList.Columns.Add(new TaggedColumnHeader(StringResources.LookupString(1477050978), 90));
        downloadsList.Columns.Add(new TaggedColumnHeader(StringResources.LookupString(1477051006), 120));

        TaggedColumnHeader sizeColumn = new TaggedColumnHeader(StringResources.LookupString(1477050893), 140);
        sizeColumn.AutoResize(ColumnHeaderAutoResizeStyle.ColumnContent);
        downloadsList.Columns.Add(sizeColumn);

        TaggedColumnHeader formatColumn = new TaggedColumnHeader(StringResources.LookupString(1477050906), 110);
        formatColumn.TextAlign = HorizontalAlignment.Center;
        downloadsList.Columns.Add(formatColumn);

        TaggedColumnHeader urlColumn = new TaggedColumnHeader(StringResources.LookupString(1477050926), 90);
        urlColumn.AutoResize(ColumnHeaderAutoResizeStyle.ColumnContent);
        downloadsList.Columns.Add(urlColumn);

        downloadsList.MultiSelect = true;

        downloadsList.BeginUpdate();
        downloadsList.EndUpdate();

        // From here on AddDownloads suspends and resumes list redraws through OnBeginUpdate and
        // OnEndUpdate.
        DownloadManager.GetInstance().AddCountIncreasedHandler(new EventHandler(OnBeginUpdate));
        DownloadManager.GetInstance().AddCountDecreasedHandler(new EventHandler(OnEndUpdate));

        autoDownloads = (AutoDownloadsExtension)MyDownloader.App.App.GetInstance().GetExtensionByType(typeof(AutoDownloadsExtension));

        // Reading Handle creates the window handle if needed, so the watcher is bound to a live
        // window. The Disposed handler disposes the watcher when this control goes away.
        clipboardWatcher = new ClipboardWatcher(this, this.Handle);
        this.Disposed += new EventHandler(DisposeClipboardWatcher);
    }

    /// <summary>
    /// Adds the dialog's locations with one segment each into the folder it returns; if that folder
    /// is null, AddDownloads uses the folder from settings instead.
    /// </summary>
    public void AddUrlFromDialog()
    {
        using (UrlImportForm form = new UrlImportForm())
        {
            if (form.ShowDialog() == DialogResult.OK)
            {
                // The final argument is not used by AddDownloads.
                AddDownloads(form.GetResourceLocations(), 1, form.GetFolder(), 0);
                form.RefreshQueue();
            }
        }
    }

    /// <summary>
    /// Same as AddUrlFromDialog, except that the segment count also comes from the dialog.
    /// </summary>
    public void ImportFromDialog()
    {
        using (UrlRangeDialog dialog = new UrlRangeDialog())
        {
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                AddDownloads(dialog.BuildLocations(), dialog.GetSegmentCount(), dialog.GetFolder(), 0);
                dialog.RefreshQueue();
            }
        }
    }

    protected override void WndProc(ref Message m)
    {
        // The watcher sees each message first; when it returns true the message counts as handled
        // and the base WndProc is skipped. Before SetupListView runs, all messages go to the base
        // class.
        if (clipboardWatcher == null || !clipboardWatcher.WndProc(ref m))
            base.WndProc(ref m);
    }

    /// <summary>
    /// Replaces an existing watcher with a new one on the current handle; when there is no watcher
    /// yet it does nothing. Each call adds one more Disposed handler, and each of them disposes
    /// whatever watcher is current when the control is disposed.
    /// </summary>
    private void RecreateClipboardWatcher(object sender, EventArgs e)
    {
        if (clipboardWatcher != null)
        {
            clipboardWatcher.Dispose();
            clipboardWatcher = new ClipboardWatcher(this, this.Handle);
            this.Disposed += new EventHandler(DisposeRecreatedWatcher);
        }
    }

    /// <summary>
    /// The dropped data itself is ignored; a drop only triggers the same clipboard check as a
    /// clipboard change.
    /// </summary>
    public void HandleDrop(IDataObject data)
    {
        CheckClipboardUrl();
    }

    /// <summary>
    /// Parses a marked video-link string into a VideoLinkInfo. If the marker string appears
    /// anywhere, the first six characters are dropped; a resource prefix is then added and a
    /// resource regex applied case-insensitively. Only exactly six matches are accepted, each
    /// supplying a key group and a URL-encoded value group that is decoded and stored in the field
    /// named by the key. Any other match count, or any exception, gives a default VideoLinkInfo
    /// with every field null.
    /// </summary>
    public VideoLinkInfo ParseVideoLinks(string clipboardData)
    {
        List<VideoLinkInfo> list = new List<VideoLinkInfo>();

        try
        {
            string data = clipboardData;

            if (data.IndexOf(StringResources.LookupString(1477062977)) != -1)
                data = data.Substring(6, data.Length - 6);

            string input = StringResources.LookupString(1477050936) + data;

            MatchCollection matches = Regex.Matches(input, StringResources.LookupString(1477050928), RegexOptions.IgnoreCase);

            VideoLinkInfo info;

            info = new VideoLinkInfo();

            // Six matches correspond to the six fields of VideoLinkInfo. A key repeated among them
            // overwrites the earlier value and leaves another field null, and a key matching none
            // of the six is ignored.
            if (matches.Count == 6)
            {
                for (int i = 0; i < matches.Count; i++)
                {
                    string id = matches[i].Groups[StringResources.LookupString(1477065079)].Value.ToString();

                    string value    = matches[i].Groups[StringResources.LookupString(1477051092)].Value.ToString();
                    string valueDec = HttpUtility.UrlDecode(value);

                    if (id == StringResources.LookupString(1477061545))
                        info.Title = valueDec;
                    else if (id == StringResources.LookupString(1477051104))
                        info.Audio = valueDec;
                    else if (id == StringResources.LookupString(1477061504))
                        info.Quality = valueDec;
                    else if (id == StringResources.LookupString(1477051132))
                        info.Container = valueDec;
                    else if (id == StringResources.LookupString(1477051127))
                        info.Bitrate = valueDec;
                    else if (id == StringResources.LookupString(1477051009))
                        info.Url = valueDec;
                }

                list.Add(info);
            }
        }
        catch
        { }

        // list holds at most one entry, so this returns that entry or an empty struct.
        if (list.Count <= 0)
            return new VideoLinkInfo();

        return list[0];
    }

    /// <summary>
    /// Marked strings go through ParseVideoLinks and are queued on MainWindow with the parsed
    /// quality when the video extension has a handler for the extracted URL; otherwise they are
    /// dropped. Plain URLs open the video extension's download window when it has a handler, and
    /// the link window otherwise. Both windows open without blocking.
    /// </summary>
    public void AddUrl(string url)
    {
        VideoLinkInfo info = new VideoLinkInfo();

        if (url.IndexOf(StringResources.LookupString(1477062977)) != -1)
        {
            info = ParseVideoLinks(url);
            url = info.Url;

            VideoDownloadExtension ext = (VideoDownloadExtension)MyDownloader.App.App.GetInstance().GetExtensionByType(typeof(VideoDownloadExtension));

            if (ext.GetHandlerByURL(url) != null)
                MainWindow.QueueDownload(url, string.Empty, info.Quality, false, false, false);

            return;
        }

        VideoDownloadExtension videoExt = (VideoDownloadExtension)MyDownloader.App.App.GetInstance().GetExtensionByType(typeof(VideoDownloadExtension));

        if (videoExt.GetHandlerByURL(url) != null)
        {
            ((DownloadWindowLauncher)videoExt.UIExtension).ShowDownloadWindow(url, false);
            return;
        }

        OpenLinkWindow(url, false);
    }

    public void CheckClipboardUrl()
    {
        // The clipboard text may hold several URLs; ExtractUrls returns them as an array or null.
        string newData = ClipboardUrlReader.GetClipboardUrl();

        bool moreThanOne = false;

        string[] urls = MainForm.ExtractUrls(newData);

        // moreThanOne is set for any non-null array whose length is not 1, including an empty
        // array, so the method acts only when exactly one URL was found. Example: two links give
        // length 2 and return at once; one link becomes newData.
        if (urls != null && urls.Length != 1)
            moreThanOne = true;
        else
            newData = urls == null ? string.Empty : urls.Length <= 0 ? string.Empty : urls[0];

        // Empty text, an unchanged URL or anything other than exactly one URL ends the check
        // before lastClipboardUrl is updated.
        if (string.IsNullOrEmpty(newData) || (lastClipboardUrl == newData) || moreThanOne)
            return;                          

        lastClipboardUrl = newData;            

        VideoDownloadExtension videoExt = (VideoDownloadExtension)MyDownloader.App.App.GetInstance().GetExtensionByType(typeof(VideoDownloadExtension));

        // Only URLs the video extension can handle are queued; any other single URL is remembered
        // as lastClipboardUrl but otherwise ignored.
        if(videoExt.GetHandlerByURL(newData) != null)
            MainWindow.QueueDownload(newData, string.Empty, string.Empty, false,false, false);
    }

    /// <summary>
    /// Opens the video extension's download window with no URL; the second argument is true here,
    /// where AddUrl passes false.
    /// </summary>
    public void ShowVideoDialog()
    {
        VideoDownloadExtension videoExt = (VideoDownloadExtension)MyDownloader.App.App.GetInstance().GetExtensionByType(typeof(VideoDownloadExtension));

        ((DownloadWindowLauncher)videoExt.UIExtension).ShowDownloadWindow(null, true);
    }

    /// <summary>
    /// modal true shows the link window with ShowDialog and disposes it on return. Otherwise the
    /// window is shown modeless in the taskbar, focused and kept on top; a WinForms form opened
    /// with Show disposes itself when it is closed.
    /// </summary>
    public void OpenLinkWindow(string url, bool modal)
    {
        if (modal)
        {
            using (LinkWindow window = new LinkWindow())
            {
                // An empty or null URL leaves the window's resource location at its default.
                if (!string.IsNullOrEmpty(url))
                    window.SetResourceLocation(ResourceLocation.FromURL(url, null));

                window.ShowDialog();
            }
        }
        else
        {
            LinkWindow window = new LinkWindow();

            if (!string.IsNullOrEmpty(url))
                window.SetResourceLocation(ResourceLocation.FromURL(url, null));

            window.ShowInTaskbar = true;
            window.MinimizeBox = true;
            window.Show();
            window.Focus();
            window.TopMost = true;
        }
    }

    public void SetAutoDownloadsActive(bool active)
    {
        // Needs SetupListView to have set autoDownloads.
        autoDownloads.Active = active;
    }

    public bool IsAutoDownloadsActive()
    {
        return autoDownloads.Active;
    }

    public void StartSelections()
    {
        // Starts each selected task through ForEachSelected, so the selection handler runs once at
        // the end rather than once per row.
        ForEachSelected(new DownloadItemAction(StartItem));
    }

    public void PauseSelections(bool flag)
    {
        // The flag travels in a ToggleContext whose Run method is applied to each selected row.
        // The menu item passes true; row and link clicks pass false.
        ToggleContext context = new ToggleContext();
        context.Flag = flag;

        ForEachSelected(new DownloadItemAction(context.Run));
    }

    public void PauseAll()
    {
        // After pausing through the manager, every row is refreshed at once instead of waiting for
        // the next UpdateAllRows call.
        DownloadManager.GetInstance().PauseAll(true);
        UpdateAllRows();
    }

    /// <summary>
    /// Asks for confirmation with a Yes/No box titled after the parent form, then removes each
    /// selected row and its task. During the loop the selection handler and OnDownloadRemoved are
    /// detached, because RemoveItem already deletes the row itself. The finally re-attaches both
    /// and runs one selection refresh, even if a removal throws.
    /// </summary>
    public void RemoveSelectedDownloads()
    {
        if (MessageBox.Show(StringResources.LookupString(1477051035), this.ParentForm.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
        {
            try
            {
                downloadsList.ItemSelectionChanged -= new ListViewItemSelectionChangedEventHandler(OnItemSelectionChanged);
                DownloadManager.GetInstance().RemoveItemRemovedHandler(new EventHandler<DownloadEventArgs>(OnDownloadRemoved));

                ForEachSelected(new DownloadItemAction(RemoveItem));
            }
            finally
            {
                downloadsList.ItemSelectionChanged += new ListViewItemSelectionChangedEventHandler(OnItemSelectionChanged);
                OnItemSelectionChanged(null, null);
                DownloadManager.GetInstance().AddItemRemovedHandler(new EventHandler<DownloadEventArgs>(OnDownloadRemoved));
            }
        }
    }

    public void SelectAllItems()
    {
        if (Debugger.IsAttached)
            Console.WriteLine(new StackTrace(new StackFrame(true)).GetFrame(0).GetMethod().Name + StringResources.LookupString(1477050714));

        // The manager lock is held for the whole selection loop. Detaching the selection handler
        // means selecting N rows triggers one refresh at the end, not N.
        using (DownloadManager.GetInstance().AcquireLock(false, null))
        {
            try
            {
                downloadsList.BeginUpdate();
                try
                {
                    downloadsList.ItemSelectionChanged -= new ListViewItemSelectionChangedEventHandler(OnItemSelectionChanged);

                    for (int i = 0; i < downloadsList.Items.Count; i++)
                    {
                        downloadsList.Items[i].Selected = true;
                    }
                }
                finally
                {
                    downloadsList.ItemSelectionChanged += new ListViewItemSelectionChangedEventHandler(OnItemSelectionChanged);
                    OnItemSelectionChanged(null, null);
                    downloadsList.EndUpdate();
                }
            }
            catch (Exception ex)
            {
                StreamResolver.WriteLog(ex.ToString());
            }
        }

        if (Debugger.IsAttached)
            Console.WriteLine(new StackTrace(new StackFrame(true)).GetFrame(0).GetMethod().Name + StringResources.LookupString(1477050711));
    }

    public void RemoveCompleted()
    {
        downloadsList.BeginUpdate();
        try
        {
            // RemoveEnded removes tasks in the manager; their rows leave the list through
            // OnDownloadRemoved, and UpdateAllRows then refreshes the rest inside the same
            // BeginUpdate/EndUpdate pair.
            DownloadManager.GetInstance().RemoveEnded();
            UpdateAllRows();
        }
        finally
        {
            downloadsList.EndUpdate();
        }
    }

    /// <summary>
    /// Queues one download per location. A null array is ignored; a null folder is replaced by the
    /// settings value, and either way the folder is normalized. The local name is the last URI
    /// segment, URL-decoded, with '/' turned into '\' and passed through BuildLocalPath. Example:
    /// .../files/my%20clip.zip becomes my clip.zip in that folder. The count-increased and
    /// count-decreased notices bracket the loop, and the decrease is in finally, so a location that
    /// fails to parse as a Uri still ends the batch.
    /// </summary>
    public void AddDownloads(ResourceLocation[] locations, int segments, string folder, int reserved)
    {
        if (locations == null)
            return;

        if (folder == null)
            folder = PathHelper.NormalizeFolder(SettingsStore.GetInstance().GetTitle());
        else
            folder = PathHelper.NormalizeFolder(folder);

        try
        {
            DownloadManager.GetInstance().NotifyCountIncreased();

            foreach (ResourceLocation location in locations)
            {
                Uri uri = new Uri(location.URL);

                string fileName = uri.Segments[uri.Segments.Length - 1];
                fileName = HttpUtility.UrlDecode(fileName).Replace('/', '\\');

                DownloadManager.GetInstance().AddDownload(location, null, BuildLocalPath(folder, fileName), segments, false, false, string.Empty, null, string.Empty, false, false, null, string.Empty);
            }
        }
        finally
        {
            DownloadManager.GetInstance().NotifyCountDecreased();
        }
    }

    /// <summary>
    /// Returns folder + fileName when the name is not rooted and its resolved full path stays
    /// inside the folder. Otherwise only the last path component is kept, with "." and ".." reduced
    /// to empty. Example: folder C:\D\ and name ..\x.exe resolve to C:\x.exe, which is outside
    /// C:\D\, so the result is C:\D\x.exe. The two strings are joined without adding a separator.
    /// </summary>
    private static string BuildLocalPath(string folder, string fileName)
    {
        string path = folder + fileName;
        // baseFolder always ends in exactly one separator, so a folder named C:\D does not match a
        // path under C:\DD. An empty folder resolves against the current directory.
        string baseFolder = Path.GetFullPath(string.IsNullOrEmpty(folder) ? "." : folder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
        string fullPath = Path.GetFullPath(string.IsNullOrEmpty(path) ? "." : path);

        if (!Path.IsPathRooted(fileName) && fullPath.StartsWith(baseFolder, StringComparison.OrdinalIgnoreCase))
            return path;

        string name = Path.GetFileName(fileName);

        // A name of "." or ".." would point at the folder itself or its parent, so it is dropped
        // and the result is the folder path alone.
        if (name == "." || name == "..")
            name = string.Empty;

        return folder + name;
    }

    /// <summary>
    /// Also called directly with null arguments after batch operations, so it must not touch sender
    /// or e.
    /// </summary>
    private void OnItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
    {
        UpdateSegmentsList();
        UpdateMenuState();
    }

    public void ApplyLayoutSettings()
    {
        // Gridlines follow the GetSorted setting and the lower panel is collapsed unless
        // GetCompact is true.
        segmentsList.GridLines = SettingsStore.GetInstance().GetSorted();
        splitContainer.Panel2Collapsed = !SettingsStore.GetInstance().GetCompact();
    }

    /// <summary>
    /// Recomputes which commands apply to the current rows and selection. Remove is enabled with
    /// any selection; select-all is grayed only for an empty list; remove-completed is grayed
    /// unless some row has Ended. Pause needs a selected task that is Working or
    /// WaitingForReconnect and not converting; Start needs one that is Prepared, NeedToPrepare or
    /// Paused, below 100 percent and not converting. Copy, show-in-folder and open need exactly one
    /// selected row, and open also needs Ended. Exceptions are logged, and downloadsChanged is
    /// raised after every call.
    /// </summary>
    public void UpdateMenuState()
    {
        if (Debugger.IsAttached)
            Console.WriteLine(new StackTrace(new StackFrame(true)).GetFrame(0).GetMethod().Name + StringResources.LookupString(1477050714));

        bool isSelected, hasEnded, canAct;

        // The manager lock keeps task states steady while they are read across several loops.
        using (DownloadManager.GetInstance().AcquireLock(false, null))
        {
            try
            {
                isSelected = downloadsList.SelectedItems.Count > 0;
                removeMenuItem.Enabled = isSelected;

                if (downloadsList.Items.Count > 0)
                {
                    if (MainWindow != null)
                    {
                        MainWindow.selectAllButton.SetGrayed(false);

                        hasEnded = false;

                        // The remove-completed button is enabled as soon as any row has Ended. The
                        // loop stops at the first one.
                        foreach (CustomListItem item in downloadsList.Items)
                        {
                            // Rows whose task entry was cleared to null are skipped rather than
                            // resetting hasEnded.
                            if ((DownloadTask)itemDownloads[item] != null)
                                hasEnded = ((DownloadTask)itemDownloads[item]).GetState() == DownloaderState.Ended;

                            if (hasEnded)
                                break;
                        }

                        MainWindow.removeCompletedButton.SetGrayed(!hasEnded);
                    }
                }
                else if (MainWindow != null)
                {
                    MainWindow.selectAllButton.SetGrayed(true);
                    MainWindow.removeCompletedButton.SetGrayed(true);
                }

                if (downloadsList.SelectedItems.Count > 0)
                {
                    canAct = false;

                    foreach (CustomListItem item in downloadsList.SelectedItems)
                    {
                        DownloadTask download = (DownloadTask)itemDownloads[item];

                        // canAct is overwritten by each selected row and the loop stops at the
                        // first row that qualifies, so one qualifying row is enough.
                        canAct = (download.GetState() == DownloaderState.Working || download.GetState() == DownloaderState.WaitingForReconnect) &&
                                 !(download.GetConvertState() == DownloaderState.Converting);

                        if (canAct)
                            break;
                    }

                    pauseMenuItem.Enabled = canAct;

                    if (MainWindow != null)
                    {
                        MainWindow.pauseButton.SetGrayed(!canAct);
                        MainWindow.removeButton.SetGrayed(false);
                        MainWindow.moveUpButton.SetGrayed(false);
                        MainWindow.moveDownButton.SetGrayed(false);
                    }

                    foreach (CustomListItem item in downloadsList.SelectedItems)
                    {
                        DownloadTask download = (DownloadTask)itemDownloads[item];

                        // The same any-of rule as for pause; a task at exactly 100 percent
                        // progress cannot be started.
                        canAct = (download.GetState() == DownloaderState.Prepared || download.GetState() == DownloaderState.NeedToPrepare || download.GetState() == DownloaderState.Paused) &&
                                 download.GetProgress() != 100d &&
                                 !(download.GetConvertState() == DownloaderState.Converting);

                        if (canAct)
                            break;
                    }

                    startMenuItem.Enabled = canAct;

                    if (MainWindow != null)
                        MainWindow.startButton.SetGrayed(!canAct);

                    isSelected = downloadsList.SelectedItems.Count == 1;

                    copyUrlMenuItem.Enabled = isSelected;
                    showInFolderMenuItem.Enabled = isSelected;
                    // GetSelectedDownloads is evaluated only when exactly one row is selected, so
                    // its non-null result has an element 0.
                    openFileMenuItem.Enabled = isSelected && GetSelectedDownloads()[0].GetState() == DownloaderState.Ended;
                }
                else
                {
                    startMenuItem.Enabled = false;
                    pauseMenuItem.Enabled = false;

                    if (MainWindow != null)
                    {
                        MainWindow.startButton.SetGrayed(true);
                        MainWindow.pauseButton.SetGrayed(true);
                        MainWindow.removeButton.SetGrayed(true);
                        MainWindow.moveUpButton.SetGrayed(true);
                        MainWindow.moveDownButton.SetGrayed(true);
                    }

                    // With nothing selected this is false, so the three single-row commands are
                    // disabled and GetSelectedDownloads, which would return null, is never called.
                    isSelected = downloadsList.SelectedItems.Count == 1;

                    copyUrlMenuItem.Enabled = isSelected;
                    showInFolderMenuItem.Enabled = isSelected;
                    openFileMenuItem.Enabled = isSelected && GetSelectedDownloads()[0].GetState() == DownloaderState.Ended;
                }
            }
            catch (Exception ex)
            {
                StreamResolver.WriteLog(ex.ToString());
            }
        }

        if (Debugger.IsAttached)
            Console.WriteLine(new StackTrace(new StackFrame(true)).GetFrame(0).GetMethod().Name + StringResources.LookupString(1477050711));

        OnDownloadsChanged();
    }

    /// <summary>
    /// Synchronized takes a lock on this instance, so adding and removing handlers cannot
    /// interleave.
    /// </summary>
    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddDownloadsChangedHandler(EventHandler handler)
    {
        downloadsChanged += handler;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemoveDownloadsChangedHandler(EventHandler handler)
    {
        downloadsChanged -= handler;
    }

    /// <summary>
    /// Handlers run synchronously on whatever thread called UpdateMenuState.
    /// </summary>
    protected void OnDownloadsChanged()
    {
        if (downloadsChanged != null)
            downloadsChanged(this, EventArgs.Empty);
    }

    private void CopyUrlMenuItem_Click(object sender, EventArgs e)
    {
        // Monitoring is switched off while the control writes the URL itself and switched back on
        // afterwards.
        SetClipboardMonitoringEnabled(false);
        Clipboard.SetText(GetSelectedDownloads()[0].GetResourceLocation().URL);
        SetClipboardMonitoringEnabled(true);
    }

    private void ShowInFolderMenuItem_Click(object sender, EventArgs e)
    {
        // Runs the program named by a resource string, with the selected task's local file path
        // formatted into its argument string. The menu item is enabled only when exactly one row
        // is selected.
        Process.Start(StringResources.LookupString(1477050726), string.Format(StringResources.LookupString(1477050633), GetSelectedDownloads()[0].GetLocalFile()));
    }

    private void OpenFileMenuItem_Click(object sender, EventArgs e)
    {
        try
        {
            // Opens the file with its associated program; a failure is logged, not shown.
            Process.Start(GetSelectedDownloads()[0].GetLocalFile());
        }
        catch (Exception ex)
        {
            StreamResolver.WriteLog(ex.ToString());
        }
    }

    public int GetSelectedCount()
    {
        return downloadsList.SelectedItems.Count;
    }

    /// <summary>
    /// Returns the tasks of the selected rows in selection order, or null when nothing is selected.
    /// An element is null when its row's map entry has been cleared.
    /// </summary>
    public DownloadTask[] GetSelectedDownloads()
    {
        if (downloadsList.SelectedItems.Count > 0)
        {
            DownloadTask[] downloads = new DownloadTask[downloadsList.SelectedItems.Count];

            for (int i = 0; i < downloads.Length; i++)
            {
                downloads[i] = itemDownloads[(CustomListItem)downloadsList.SelectedItems[i]] as DownloadTask;
            }

            return downloads;
        }

        return null;
    }

    /// <summary>
    /// Handles removal of a task by the manager. If the task still has a row, that row's segment
    /// view is cleared when selected, both map entries are set to null, and the row leaves the
    /// list; the text columns are then resized.
    /// </summary>
    private void OnDownloadRemoved(object sender, DownloadEventArgs e)
    {
        CustomListItem item = downloadItems[e.GetDownload()] as CustomListItem;

        if(item != null)
        {
            if (item.Selected)
            {
                segmentsItem = null;

                segmentsList.Items.Clear();
            }

            downloadItems[e.GetDownload()] = null;

            itemDownloads[item] = null;

            item.Remove();
        }

        AutoSizeColumns(false);
    }

    public void OnRemoteDownloadSignal(object sender, DownloadEventArgs e)
    {
        // Acts only on a null argument; any list-change notice with arguments returns at once.
        if (e != null)
            return;

        try
        {
            // The menu refresh is marshalled synchronously to the main window and only after its
            // handle exists; exceptions from Invoke are swallowed.
            if (MainForm.handleCreated && MainWindow != null)
                MainWindow.Invoke(new MethodInvoker(RefreshMenuIfRunning));
        }
        catch (Exception)
        {
        }
    }

    private void OnDownloadAdded(object sender, DownloadEventArgs e)
    {
        // The row is built either on the UI thread through the posted context or, when this
        // control has no handle yet, directly on the calling thread.
        StateChangeContext context = new StateChangeContext();
        context.DownloadArgs = e;
        context.Panel = this;

        if (this.IsHandleCreated)
        {
            this.BeginInvoke(new MethodInvoker(context.Run));
            return;
        }

        // Without a handle, BeginInvoke cannot be used, so the row is added here and the columns
        // are resized.
        AddDownloadRow(context.DownloadArgs.GetDownload());
        AutoSizeColumns(false);
    }

    /// <summary>
    /// Click handler for a row's clickable icon cell. It clears the selection, selects only the
    /// owning row and then starts it if the cell reports stopped, otherwise pauses with a false
    /// flag.
    /// </summary>
    public void OnRowContextClick(object sender, EventArgs e)
    {
        ClickableSubItem clicked = (ClickableSubItem)sender;

        foreach (CustomListItem row in downloadsList.Items)
        {
            row.Selected = false;
        }

        downloadsList.Select();

        downloadsList.Items[((CustomListItem)clicked.Owner).Index].Selected = true;

        downloadsList.Select();

        if (clicked.IsStopped())
        {
            StartSelections();
            return;
        }

        PauseSelections(false);
    }

    public void OnIdle(object state)
    {
    }

    /// <summary>
    /// Refresh event of a task: looks up its row and synchronously updates the file-name cell on
    /// the UI thread.
    /// </summary>
    public void OnDownloadRowRefresh(object sender, EventArgs e)
    {
        DownloadTask download = (DownloadTask)sender;
        CustomListItem item = downloadItems[download] as CustomListItem;

        QueueFileNameUpdate(item);
    }

    /// <summary>
    /// Mirrors the task's state into its convert state: Converting stays Converting, and Converted
    /// and EndedWithError both become Converted. Any other state leaves the convert state as it is.
    /// With a debugger attached, an error also shows the last error in a message box.
    /// </summary>
    public void OnDownloadStateChanged(object sender, EventArgs e)
    {
        DownloadTask download = (DownloadTask)sender;

        switch (download.GetState())
        {
            case DownloaderState.Converting:
                download.SetConvertState(download.GetState());
                break;
            case DownloaderState.Converted:
                download.SetConvertState(DownloaderState.Converted);
                break;
            case DownloaderState.EndedWithError:
                download.SetConvertState(DownloaderState.Converted);

                if (Debugger.IsAttached)
                    MessageBox.Show(download.GetLastError().ToString());
                break;
        }
    }

    /// <summary>
    /// Same mapping as OnDownloadStateChanged, plus Ended becomes Converted. UpdateAllRows later
    /// turns Converted back into Ended and marks the row, so every finish passes through that
    /// branch once.
    /// </summary>
    public void OnDownloadFinished(object sender, EventArgs e)
    {
        DownloadTask download = (DownloadTask)sender;

        switch (download.GetState())
        {
            case DownloaderState.Converting:
                download.SetConvertState(download.GetState());
                break;
            case DownloaderState.Converted:
                download.SetConvertState(DownloaderState.Converted);
                break;
            case DownloaderState.Ended:
                download.SetConvertState(DownloaderState.Converted);
                break;
            case DownloaderState.EndedWithError:
                download.SetConvertState(DownloaderState.Converted);

                if (Debugger.IsAttached)
                    MessageBox.Show(download.GetLastError().ToString());
                break;
        }
    }

    /// <summary>
    /// Each progress bar's Tag holds its row, so clicking a bar selects only that row and focuses
    /// the list.
    /// </summary>
    public void OnProgressBarClicked(object sender, EventArgs e)
    {
        foreach (CustomListItem row in downloadsList.Items)
        {
            row.Selected = false;
        }

        CustomListItem item = (CustomListItem)((ProgressBar)sender).Tag;
        item.Selected = true;

        downloadsList.Select();                           
    }

    private void OnProgressVisibleChanged(object sender, EventArgs e)
    {
        InsetControl control = (InsetControl)sender;

        // A progress control is hidden again whenever it becomes visible, unless its KeepVisible
        // is set; callers must set KeepVisible before showing it.
        if (control.Visible && !control.KeepVisible)
            control.Visible = false;
    }

    /// <summary>
    /// Format combo handler. The combo's Tag holds its row; the chosen name is lower-cased and
    /// stored as the task's extension, and ExtensionLocalFile is the local path with that
    /// extension. Example: C:\D\clip.flv with MP4 chosen gives mp4 and C:\D\clip.mp4, since
    /// Path.ChangeExtension adds the dot. The queue format is updated and the task notified;
    /// errors, including no selection (index -1), are logged.
    /// </summary>
    public void OnExtensionChanged(object sender, EventArgs e)
    {
        try
        {
            CustomListItem item = (CustomListItem)((ComboBox)sender).Tag;

            DownloadTask download = (DownloadTask)itemDownloads[item];

            string selectedName = ((ComboBox)sender).Items[((ComboBox)sender).SelectedIndex].ToString().ToLower();

            download.Extension          = selectedName;
            download.ExtensionLocalFile = Path.ChangeExtension(download.GetLocalFile(), selectedName);

            DownloadQueue.SetFormat(download, selectedName);

            download.NotifyExtensionChanged();
        }
        catch(Exception ex)
        {
            StreamResolver.WriteLog(ex.ToString());
        }
    }

    /// <summary>
    /// Builds and registers the row for one task. Six segment and info handlers feed the log, then
    /// the seven cells are added in column order: number, favicon, file name, progress host, size
    /// text, format host and URL. Both maps and the task's ListItem are set, and the state, ended
    /// and refresh handlers hooked, before the row is added to the list.
    /// </summary>
    public void AddDownloadRow(DownloadTask download)
    {
        download.AddSegmentStartingHandler(new EventHandler<DownloadStatusEventArgs>(OnSegmentStarting));
        download.AddSegmentStartedHandler(new EventHandler<DownloadStatusEventArgs>(OnSegmentStarted));
        download.AddSegmentFailedHandler(new EventHandler<DownloadStatusEventArgs>(OnSegmentFailed));
        download.AddSegmentStoppedHandler(new EventHandler<DownloadStatusEventArgs>(OnSegmentStopped));
        download.AddInfoReceivedHandler(new EventHandler(OnDownloadInfoReceived));
        download.AddSegmentEndedHandler(new EventHandler<DownloadStatusEventArgs>(OnSegmentEnded));

        // The current extension comes from the local path, or from the task's Extension when the
        // path has none; it is used only to preselect the combo entry.
        string extension = Path.GetExtension(download.GetLocalFile());

        if (extension.Length <= 0 && download.Extension != null && download.Extension.Length > 0)
            extension = download.Extension;

        Image icon = FetchFavicon(download.GetResourceLocation().URL);

        // The number is the row count before this row is added, so the first row shows 0. Numbers
        // are not recomputed when rows are moved or removed.
        int count = downloadsList.Items.Count;

        CustomListItem item = new CustomListItem(count.ToString());

        ClickableSubItem iconItem = new ClickableSubItem(false);
        iconItem.SetImage(icon);
        item.SubItems.Add(iconItem);

        item.SubItems.Add(new TextSubItem(Path.GetFileName(download.GetLocalFile())));

        ControlSubItem progressItem = new ControlSubItem();

        InsetControl progressBar = new InsetControl();
        progressBar.Dock = DockStyle.None;
        progressBar.Height = 10;
        progressBar.VisibleChanged += new EventHandler(OnProgressVisibleChanged);
        progressBar.Tag = item;
        progressBar.Minimum = 0;
        // A range of 0 to 1000 gives tenths of a percent; SetProgress maps 37.5 percent to a value
        // of 375.
        progressBar.Maximum = 1000;
        progressBar.Step = 1;
        progressBar.Click += new EventHandler(OnProgressBarClicked);

        item.SubItems.Add(progressItem);
        // The embedded control is tied to its cell through the list, so it is positioned over the
        // cell rather than stored in the cell text.
        downloadsList.AddEmbeddedControl(progressBar, progressItem);

        item.SubItems.Add(new TextSubItem(SizeFormatter.Format(download.GetFileSize()) + StringResources.LookupString(1477050651)));

        ControlSubItem formatItem = new ControlSubItem();

        ComboCell formatBox = new ComboCell();
        formatBox.Enabled = true;
        formatBox.Font = new Font(StringResources.LookupString(1477050667), 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
        formatBox.Refresh();
        formatBox.DropDownStyle = ComboBoxStyle.DropDownList;
        formatBox.FormattingEnabled = true;

        // Once any progress exists the format can no longer be changed from this row.
        if (download.GetProgress() > 0d)
            formatBox.Enabled = false;

        int index = 0;

        lock (fileExtensions)
        {
            foreach (string fileExtension in fileExtensions)
            {
                formatBox.Items.Add(fileExtension);

                // Comparison ignores case and removes every occurrence of the separator string
                // from the extension. If several names match, the last one stays selected.
                if (fileExtension.ToUpper() == extension.ToUpper().Replace(StringResources.LookupString(1477062156), string.Empty))
                    formatBox.SelectedIndex = index;

                index++;
            }
        }

        formatBox.Tag = item;

        item.SubItems.Add(formatItem);
        downloadsList.AddEmbeddedControl(formatBox, formatItem);

        // The change handler is attached only after the initial selection, so preselecting a
        // format while building the row does not run OnExtensionChanged.
        formatBox.SelectedIndexChanged += new EventHandler(OnExtensionChanged);

        item.SubItems.Add(new TextSubItem(download.GetResourceLocation().URL));

        download.ListItem = item;

        // Both maps are filled before the row enters the list, so handlers that fire as soon as it
        // appears can already find the task.
        downloadItems[download] = item;
        itemDownloads[item] = download;

        download.AddStateChangedHandler(new EventHandler(OnDownloadStateChanged));
        download.AddEndedHandler(new EventHandler(OnDownloadFinished));
        download.AddRefreshHandler(new EventHandler(OnDownloadRowRefresh));

        downloadsList.Items.Add(item);
    }

    private static string GetResumeText(DownloadTask download)
    {
        // Returns one resource string when the remote info is missing or does not accept ranges,
        // and another when it does.
        if (download.GetRemoteFileInfo() == null || !download.GetRemoteFileInfo().AcceptRanges)
            return StringResources.LookupString(1477050678);

        return StringResources.LookupString(1477050831);
    }

    private void SetProgress(ProgressBar progressBar, double percent)
    {
        // Converts a percentage to the bar's range: with Maximum 1000, 42.5 becomes 425. percent
        // must stay within 0 to 100, as ProgressBar rejects values beyond its Minimum and Maximum.
        progressBar.Value = Convert.ToInt32(percent / 100d * progressBar.Maximum);
    }

    private void SetComboEnabled(ComboBox comboBox, bool enabled)
    {
        // Target of ComboEnabler so the change can be posted to the combo's own thread with
        // BeginInvoke.
        comboBox.Enabled = enabled;
    }

    /// <summary>
    /// Sizes only columns 4 (size/status) and 6 (URL) to the widest of the header text and every
    /// cell text, plus 10 pixels. Example: a widest string of 183.4 pixels gives width 193. With
    /// onlyGrow true a column that is already wider keeps its width; with an empty list nothing
    /// changes. These cells are cast to TextSubItem, so the two columns must keep holding text
    /// cells. Errors are logged.
    /// </summary>
    public void AutoSizeColumns(bool onlyGrow)
    {
        try
        {
            SizeF textSize = new SizeF();
            SizeF widestSize = new SizeF();

            Graphics graphics = Graphics.FromHwnd(downloadsList.Handle);

            for (int column = 0; column < downloadsList.Columns.Count; column++)
            {
                if (column == 4 || column == 6)
                {
                    ColumnHeader header = downloadsList.Columns[column];

                    if (downloadsList.Items.Count > 0)
                    {
                        widestSize = graphics.MeasureString(header.Text, downloadsList.Font);

                        for (int row = 0; row < downloadsList.Items.Count; row++)
                        {
                            CustomListItem item = (CustomListItem)downloadsList.Items[row];

                            TextSubItem subItem = (TextSubItem)item.SubItems[column];
                            string text = subItem.Text;

                            textSize = graphics.MeasureString(text, downloadsList.Font);

                            if (textSize.Width > widestSize.Width)
                                widestSize = textSize;
                        }

                        if (!onlyGrow || Convert.ToInt32(widestSize.Width) + 10 > header.Width)
                            header.Width = Convert.ToInt32(widestSize.Width) + 10;
                    }
                }
            }

            graphics.Dispose();
        }
        catch (Exception ex)
        {
            StreamResolver.WriteLog(ex.ToString());
        }
    }

    public void MarkRowQueued(CustomListItem item)
    {
        ((TextSubItem)item.SubItems[4]).Text = StringResources.LookupString(1477050841);
        ((TextSubItem)item.SubItems[4]).ForeColor = Color.Blue;
    }

    /// <summary>
    /// Refreshes every row. Columns 4 and 6 are first allowed to grow. For each row the task is
    /// read under the manager lock; cell changes follow after the lock is released, with control
    /// updates posted by BeginInvoke. A missing row or task ends the whole refresh at once,
    /// including the segment update at the end. When StreamResolver reports it is not running, the
    /// loop stops after the current row's extension step.
    /// </summary>
    public void UpdateAllRows()
    {
        AutoSizeColumns(true);

        try
        {
            for (int i = 0; i < downloadsList.Items.Count; i++)
            {
                ComboBox formatBox = null;

                ItemRefreshContext context = new ItemRefreshContext();
                context.Owner = this;
                context.Row = null;
                context.Download = null;

                if (Debugger.IsAttached)
                    Console.WriteLine(new StackTrace(new StackFrame(true)).GetFrame(0).GetMethod().Name + StringResources.LookupString(1477050714));

                // The lock is held only while the row, its task and the combo are read.
                using (DownloadManager.GetInstance().AcquireLock(true, new StackTrace(new StackFrame(true))))
                {
                    context.Row = (CustomListItem)downloadsList.Items[i];

                    if (context.Row == null)
                        return;

                    context.Download = itemDownloads[context.Row] as DownloadTask;

                    if (context.Download == null)
                        return;

                    // Rows still in NeedToPrepare keep their format combo enabled; for every other
                    // state the combo is disabled by the post below.
                    if (context.Download.GetState() != DownloaderState.NeedToPrepare)
                        formatBox = ((ControlSubItem)context.Row.SubItems[5]).GetControl() as ComboBox;
                }

                if (Debugger.IsAttached)
                    Console.WriteLine(new StackTrace(new StackFrame(true)).GetFrame(0).GetMethod().Name + StringResources.LookupString(1477050711));

                if (formatBox != null)
                    formatBox.BeginInvoke(new ComboEnabler(SetComboEnabled), new object[] { formatBox, false });

                // Enter and Exit are paired on both branches so ExtensionApplied is checked and
                // set as one step; the post and file-name work happen after the lock is released.
                Monitor.Enter(comboLock);

                if (context.Download.Extension != null && context.Download.Extension.Length > 0 && !context.Download.ExtensionApplied)
                {
                    // Set before the background work is queued, so later refreshes skip this task
                    // even while that work is still running.
                    context.Download.ExtensionApplied = true;

                    if (formatBox != null)
                        formatBox.BeginInvoke(new ComboEnabler(SetComboEnabled), new object[] { formatBox, false });

                    Monitor.Exit(comboLock);

                    if (context.Row != null)
                        ((TextSubItem)context.Row.SubItems[2]).Text = StringResources.LookupString(1477050836);

                    // The file-name refresh runs on a thread-pool thread with the row as state,
                    // while the cell shows a placeholder string.
                    ThreadPool.QueueUserWorkItem(new WaitCallback(context.RefreshFileName), context.Row);
                }
                else
                {
                    Monitor.Exit(comboLock);
                }

                if (!StreamResolver.GetIsRunning())
                    break;

                // The pending list is drained on the first row processed in each refresh. A
                // failure to build one report is swallowed so the rest are still sent, and the
                // list is cleared at the end.
                lock (pendingLock)
                {
                    foreach (CustomListItem pending in pendingItems)
                    {
                        pending.SubItems[2].Text = StringResources.LookupString(1477050875);

                        try
                        {
                            DownloadTask pendingDownload = (DownloadTask)itemDownloads[pending];

                            MainWindow.AddPendingReport(string.Concat(new string[]
                            {
                                pendingDownload.ResourceInfo.URL,
                                StringResources.LookupString(1477050753),
                                pendingDownload.ResourceInfo.HEADERS != null ? pendingDownload.ResourceInfo.HEADERS : string.Empty,
                                StringResources.LookupString(1477050753),
                                pendingDownload.ResourceInfo.AdditionalResourceInfo.AdditionalResourceInfo != null
                                    ? (pendingDownload.ResourceInfo.AdditionalResourceInfo.URL != null ? pendingDownload.ResourceInfo.AdditionalResourceInfo.URL : string.Empty) +
                                      StringResources.LookupString(1477050771) +
                                      (pendingDownload.ResourceInfo.AdditionalResourceInfo.HEADERS != null ? pendingDownload.ResourceInfo.AdditionalResourceInfo.HEADERS : StringResources.LookupString(1477050796))
                                    : StringResources.LookupString(1477050778)
                            }));
                        }
                        catch
                        {
                        }
                    }

                    pendingItems.Clear();
                }

                DownloaderState lastState;

                // A row that has never been refreshed counts as Working, so its cells are written
                // on the first pass.
                if (context.Row.LastState == null)
                    lastState = DownloaderState.Working;
                else
                    lastState = (DownloaderState)context.Row.LastState;

                DownloaderState convertState = context.Download.GetConvertState();

                // An Ended task, or a row last seen Ended, has its bar posted to 100 percent
                // before the other checks.
                if (lastState == DownloaderState.Ended || context.Download.GetState() == DownloaderState.Ended)
                {
                    ProgressBar endedBar = ((ControlSubItem)context.Row.SubItems[3]).GetControl() as ProgressBar;

                    if (endedBar != null)
                        endedBar.BeginInvoke(new ProgressUpdater(SetProgress), new object[] { endedBar, 100d });
                }

                // Cells are rewritten when the state changed or the task is active. Example: a
                // task that is Working but Converting fails the inner check and falls through to
                // the conversion branch below.
                if (lastState != context.Download.GetState() || lastState == DownloaderState.Working || lastState == DownloaderState.WaitingForReconnect)
                {
                    if (convertState != DownloaderState.Converting)
                    {
                        // Size text, then rate divided by 1024 through a resource format: a rate
                        // of 153600 shows as 150.
                        context.Row.SubItems[4].Text = SizeFormatter.Format(context.Download.GetFileSize()) +
                                                       StringResources.LookupString(1477050789) +
                                                       string.Format(StringResources.LookupString(1477050814), context.Download.GetRate() / 1024d) +
                                                       StringResources.LookupString(1477050443);

                        ProgressBar progressBar = ((ControlSubItem)context.Row.SubItems[3]).GetControl() as ProgressBar;

                        progressBar.BeginInvoke(new ProgressUpdater(SetProgress), new object[] { progressBar, context.Download.GetProgress() });

                        if (context.Download.GetProgress() == 100d)
                            MarkRowQueued(context.Row);

                        context.Row.SubItems[6].Text = context.Download.GetResourceLocation().URL;
                        // LastState is stored only on this path, so a row in conversion keeps its
                        // older LastState.
                        context.Row.LastState = context.Download.GetState();

                        // continue skips the conversion branches, which apply only to rows not
                        // rewritten here.
                        continue;
                    }
                }

                if (convertState == DownloaderState.Converting)
                {
                    if (lastState == DownloaderState.Ended)
                        Console.Write(StringResources.LookupString(1477050456));

                    object control = ((ControlSubItem)context.Row.SubItems[3]).GetControl();

                    // A convert progress of -1 means none is known, and the bar keeps its current
                    // value.
                    if (context.Download.GetConvertProgress() != -1d)
                    {
                        ProgressBar convertBar = control as ProgressBar;

                        convertBar.BeginInvoke(new ProgressUpdater(SetProgress), new object[] { convertBar, context.Download.GetConvertProgress() });
                    }

                    ((TextSubItem)context.Row.SubItems[4]).Text = StringResources.LookupString(1477050448);
                    ((TextSubItem)context.Row.SubItems[4]).ForeColor = Color.Black;
                }
                else if (convertState == DownloaderState.Converted)
                {
                    // Converted is a one-off marker: it is turned into Ended here and the row
                    // marked, so this branch runs once per conversion.
                    context.Download.SetConvertState(DownloaderState.Ended);
                    MarkRowQueued(context.Row);
                }
            }
        }
        catch (Exception ex)
        {
            StreamResolver.WriteLog(ex.ToString());
        }

        // Runs after the loop, or after an exception was logged, but not after an early return.
        UpdateSegmentsList();
    }

    /// <summary>
    /// With exactly one row selected, the segment rows are updated in place when the same row is
    /// still shown and the segment counts match, and FillSegments is called otherwise. Any other
    /// selection clears the segment list. EndUpdate is in finally so redraws resume even after an
    /// exception.
    /// </summary>
    private void UpdateSegmentsList()
    {
        try
        {
            segmentsList.BeginUpdate();

            if (downloadsList.SelectedItems.Count == 1)
            {
                CustomListItem item = (CustomListItem)downloadsList.SelectedItems[0];
                DownloadTask download = itemDownloads[item] as DownloadTask;

                if (segmentsItem == item)
                {
                    if (download.GetSegments().Count == segmentsList.Items.Count)
                        UpdateSegmentRows(download);
                    else
                        FillSegments(download, item);
                }
                else
                {
                    FillSegments(download, item);
                }
            }
            else
            {
                segmentsItem = null;
                segmentsList.Items.Clear();
            }
        }
        finally
        {
            segmentsList.EndUpdate();
        }
    }

    /// <summary>
    /// Selection-change handling is detached while the action runs on each selected row, then one
    /// refresh runs. The re-attach, EndUpdate and the segment refresh are in finally, so they also
    /// run after a failure.
    /// </summary>
    private void ForEachSelected(DownloadItemAction action)
    {
        if (downloadsList.SelectedItems.Count > 0)
        {
            try
            {
                downloadsList.BeginUpdate();

                downloadsList.ItemSelectionChanged -= new ListViewItemSelectionChangedEventHandler(OnItemSelectionChanged);

                // The live selection collection is enumerated, so each action sees the rows
                // selected when the loop reaches it.
                ListView.SelectedListViewItemCollection selected = downloadsList.SelectedItems;

                foreach (CustomListItem item in selected)
                {
                    action((DownloadTask)itemDownloads[item], item);
                }

                // One refresh replaces the per-row selection events that were suppressed; the
                // finally then refreshes the segments again.
                OnItemSelectionChanged(null, null);
            }
            finally
            {
                downloadsList.ItemSelectionChanged += new ListViewItemSelectionChangedEventHandler(OnItemSelectionChanged);
                downloadsList.EndUpdate();
                UpdateSegmentsList();
            }
        }
    }

    /// <summary>
    /// Writes ten cells for each segment: index, progress, start, end, transferred, length, rate
    /// divided by 1024, time left, state and current URL. It relies on segmentsList holding exactly
    /// one row per segment, which UpdateSegmentsList checks before calling it.
    /// </summary>
    private void UpdateSegmentRows(DownloadTask download)
    {
        for (int i = 0; i < download.GetSegments().Count; i++)
        {
            segmentsList.Items[i].SubItems[0].Text = download.GetSegments()[i].GetIndex().ToString();
            segmentsList.Items[i].SubItems[1].Text = string.Format(StringResources.LookupString(1477050465), download.GetSegments()[i].GetProgress());
            segmentsList.Items[i].SubItems[2].Text = SizeFormatter.Format(download.GetSegments()[i].GetStartPosition());
            segmentsList.Items[i].SubItems[3].Text = SizeFormatter.Format(download.GetSegments()[i].GetEndPosition());
            segmentsList.Items[i].SubItems[4].Text = SizeFormatter.Format(download.GetSegments()[i].GetTransfered());
            segmentsList.Items[i].SubItems[5].Text = SizeFormatter.Format(download.GetSegments()[i].GetLength());
            segmentsList.Items[i].SubItems[6].Text = string.Format(StringResources.LookupString(1477050481), download.GetSegments()[i].GetRate() / 1024d);
            segmentsList.Items[i].SubItems[7].Text = TimeFormatter.Format(download.GetSegments()[i].GetTimeLeft());

            // With a last error, the state text is followed by a resource separator and the error
            // message.
            if (download.GetSegments()[i].GetLastError() != null)
                segmentsList.Items[i].SubItems[8].Text = download.GetSegments()[i].GetState().ToString() + StringResources.LookupString(1477063473) + download.GetSegments()[i].GetLastError().Message;
            else
                segmentsList.Items[i].SubItems[8].Text = download.GetSegments()[i].GetState().ToString();

            segmentsList.Items[i].SubItems[9].Text = download.GetSegments()[i].GetCurrentUrl();
        }
    }

    private void FillSegments(DownloadTask download, CustomListItem item)
    {
    }

    private void OnDownloadInfoReceived(object sender, EventArgs e)
    {
        DownloadTask download = (DownloadTask)sender;

        // Logs the file size, whether ranges are accepted and the URL. It expects
        // GetRemoteFileInfo to be set when this event is raised.
        AppendMessage(download, string.Format(StringResources.LookupString(1477050368), SizeFormatter.Format(download.GetFileSize()), download.GetRemoteFileInfo().AcceptRanges, download.GetResourceLocation().URL), MessageKind.Information);
    }

    private void OnSegmentEnded(object sender, DownloadStatusEventArgs e)
    {
        DownloadTask download = e.GetDownload();
        string format = StringResources.LookupString(1477050423);

        // Four format arguments: transferred bytes, segment length, end position and the download
        // URL.
        object[] args = new object[4];
        args[0] = SizeFormatter.Format(e.GetSegment().GetTransfered());
        args[1] = SizeFormatter.Format(e.GetSegment().GetLength());
        args[2] = SizeFormatter.Format(e.GetSegment().GetEndPosition());
        args[3] = e.GetDownload().GetResourceLocation().URL;

        AppendMessage(download, string.Format(format, args), MessageKind.Information);
    }

    private void OnSegmentStopped(object sender, DownloadStatusEventArgs e)
    {
        DownloadTask download = e.GetDownload();
        string format = StringResources.LookupString(1477050514);

        // Same four arguments as OnSegmentEnded, formatted with a different resource string.
        object[] args = new object[4];
        args[0] = SizeFormatter.Format(e.GetSegment().GetTransfered());
        args[1] = SizeFormatter.Format(e.GetSegment().GetLength());
        args[2] = SizeFormatter.Format(e.GetSegment().GetEndPosition());
        args[3] = e.GetDownload().GetResourceLocation().URL;

        AppendMessage(download, string.Format(format, args), MessageKind.Information);
    }

    private void OnSegmentFailed(object sender, DownloadStatusEventArgs e)
    {
        // Logged as an error with the segment number, its last error message and the URL.
        AppendMessage(e.GetDownload(), string.Format(StringResources.LookupString(1477054332), e.GetSegment().GetNumber(), e.GetSegment().GetLastError().Message, e.GetDownload().GetResourceLocation().URL), MessageKind.Error);
    }

    private void OnSegmentStarted(object sender, DownloadStatusEventArgs e)
    {
        // A task without a row, such as one whose row was removed, only gets the log line.
        CustomListItem item = downloadItems[e.GetDownload()] as CustomListItem;
        if (item != null)
            UpdateItemState(item, 1);

        AppendMessage(e.GetDownload(), string.Format(StringResources.LookupString(1477054246), e.GetSegment().GetNumber(), e.GetDownload().GetResourceLocation().URL), MessageKind.Information);
    }

    private void OnSegmentStarting(object sender, DownloadStatusEventArgs e)
    {
        AppendMessage(e.GetDownload(), string.Format(StringResources.LookupString(1477054417), e.GetSegment().GetNumber(), e.GetDownload().GetResourceLocation().URL), MessageKind.Information);
    }

    private void OnDownloadAddedMessage(object sender, DownloadEventArgs e)
    {
        AppendMessage(e.GetDownload(), string.Format(StringResources.LookupString(1477054340), e.GetDownload().GetResourceLocation().URL), MessageKind.Information);
    }

    /// <summary>
    /// Posts the message to this control's thread through a MessageContext. BeginInvoke throws when
    /// the control has no window handle; that exception is swallowed, so messages raised before the
    /// handle exists or after it is destroyed are lost. The download argument is not used.
    /// </summary>
    private void AppendMessage(DownloadTask download, string message, MessageKind kind)
    {
        MessageContext context = new MessageContext();
        context.Message = message;
        context.Kind = kind;
        context.Owner = this;

        try
        {
            this.BeginInvoke(new MethodInvoker(context.Run));
        }
        catch (Exception)
        {
        }
    }

    private void ClearLogMenuItem_Click(object sender, EventArgs e)
    {
        logTextBox.Clear();
    }

    private void NewDownloadMenuItem_Click(object sender, EventArgs e)
    {
        // The context menu opens the link window modally with no URL.
        OpenLinkWindow(null, true);
    }

    private void StartMenuItem_Click(object sender, EventArgs e)
    {
        StartSelections();
    }

    private void PauseMenuItem_Click(object sender, EventArgs e)
    {
        PauseSelections(true);
    }

    private void RemoveMenuItem_Click(object sender, EventArgs e)
    {
        RemoveSelectedDownloads();
    }

    /// <summary>
    /// Swaps the row at index with the one above it, so index must be at least 1. The higher index
    /// is removed first so the lower index still points at the right row. Example: rows A, B, C
    /// with index 2 become A, C, B. The manager is told through MoveItem(index, false).
    /// </summary>
    private void SwapWithPrevious(int index)
    {
        CustomListItem current = (CustomListItem)downloadsList.Items[index];
        CustomListItem previous = (CustomListItem)downloadsList.Items[index - 1];

        downloadsList.Items.RemoveAt(index);
        downloadsList.Items.RemoveAt(index - 1);

        downloadsList.Items.Insert(index - 1, current);
        downloadsList.Items.Insert(index, previous);

        DownloadManager.GetInstance().MoveItem(index, false);
    }

    /// <summary>
    /// Moves each selected row down one place by swapping it with an unselected row below. Selected
    /// rows are visited from last to first so a lower row moves before the one above it. Example:
    /// A, B (selected), C becomes A, C, B. A row already at the bottom, or resting on a selected
    /// row, stays put. Swaps are done under the manager lock and errors are logged; the last
    /// selected row is then scrolled into view.
    /// </summary>
    public void MoveSelectedDown()
    {
        int selectedCount = downloadsList.SelectedItems.Count;

        if (selectedCount > 0)
        {
            try
            {
                downloadsList.BeginUpdate();

                CustomListItem item = null;

                if (Debugger.IsAttached)
                    Console.WriteLine(new StackTrace(new StackFrame(true)).GetFrame(0).GetMethod().Name + StringResources.LookupString(1477050714));

                using (DownloadManager.GetInstance().AcquireLock(true, new StackTrace(new StackFrame(true))))
                {
                    try
                    {
                        for (int i = selectedCount - 1; i >= 0; i--)
                        {
                            item = (CustomListItem)downloadsList.SelectedItems[i];

                            if (item.Index < downloadsList.Items.Count - 1 && !downloadsList.Items[item.Index + 1].Selected)
                                SwapWithPrevious(item.Index + 1);
                        }
                    }
                    catch (Exception ex)
                    {
                        StreamResolver.WriteLog(ex.ToString());
                    }
                }

                if (Debugger.IsAttached)
                    Console.WriteLine(new StackTrace(new StackFrame(true)).GetFrame(0).GetMethod().Name + StringResources.LookupString(1477050711));

                downloadsList.SelectedItems[selectedCount - 1].EnsureVisible();
            }
            finally
            {
                downloadsList.EndUpdate();
            }
        }
    }

    /// <summary>
    /// Mirror of MoveSelectedDown: selected rows are visited from first to last and each one whose
    /// upper neighbour is unselected is swapped with it. Example: A, B (selected), C becomes B, A,
    /// C. The top row cannot move, and the first selected row is scrolled into view.
    /// </summary>
    public void MoveSelectedUp()
    {
        int selectedCount = downloadsList.SelectedItems.Count;

        if (selectedCount > 0)
        {
            try
            {
                downloadsList.BeginUpdate();

                CustomListItem item = null;

                if (Debugger.IsAttached)
                    Console.WriteLine(new StackTrace(new StackFrame(true)).GetFrame(0).GetMethod().Name + StringResources.LookupString(1477050714));

                using (DownloadManager.GetInstance().AcquireLock(true, new StackTrace(new StackFrame(true))))
                {
                    try
                    {
                        for (int i = 0; i < selectedCount; i++)
                        {
                            item = (CustomListItem)downloadsList.SelectedItems[i];

                            if (item.Index > 0 && !downloadsList.Items[item.Index - 1].Selected)
                                SwapWithPrevious(item.Index);
                        }
                    }
                    catch (Exception ex)
                    {
                        StreamResolver.WriteLog(ex.ToString());
                    }
                }

                if (Debugger.IsAttached)
                    Console.WriteLine(new StackTrace(new StackFrame(true)).GetFrame(0).GetMethod().Name + StringResources.LookupString(1477050711));

                downloadsList.SelectedItems[0].EnsureVisible();
            }
            finally
            {
                downloadsList.EndUpdate();
            }
        }
    }

    public void SetClipboardMonitoringEnabled(bool enabled)
    {
        // Before SetupListView creates the watcher this does nothing.
        if (clipboardWatcher != null)
            clipboardWatcher.SetEnabled(enabled);
    }

    public bool IsClipboardMonitoringEnabled()
    {
        return clipboardWatcher != null && clipboardWatcher.IsEnabled();
    }

    /// <summary>
    /// The menu's enabled states are recomputed each time it opens.
    /// </summary>
    private void DownloadsMenu_Opening(object sender, CancelEventArgs e)
    {
        UpdateMenuState();
    }

    private void OpenFileAndRefresh(object sender, EventArgs e)
    {
        UpdateMenuState();
        OpenFileMenuItem_Click(sender, e);
    }

    private void DownloadsList_Resize(object sender, EventArgs e)
    {
    }

    /// <summary>
    /// The clipboard watcher is disposed separately, by the handlers attached to the Disposed
    /// event.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
            components.Dispose();

        base.Dispose(disposing);
    }

    /// <summary>
    /// Designer-style construction of the menus, lists, tabs and columns. Of the containers built
    /// here, only downloadsList is added to this control's Controls; downloadsMenu becomes its
    /// context menu and refreshes itself on Opening, and logMenu offers the clear-log item on the
    /// log text box.
    /// </summary>
    private void InitializeComponent()
    {
        this.components = new Container();
        this.splitContainer = new SplitContainer();
        this.downloadsMenu = new ContextMenuStrip(this.components);
        this.startMenuItem = new ToolStripMenuItem();
        this.pauseMenuItem = new ToolStripMenuItem();
        this.menuSeparator1 = new ToolStripSeparator();
        this.removeMenuItem = new ToolStripMenuItem();
        this.menuSeparator2 = new ToolStripSeparator();
        this.openFileMenuItem = new ToolStripMenuItem();
        this.copyUrlMenuItem = new ToolStripMenuItem();
        this.showInFolderMenuItem = new ToolStripMenuItem();
        this.newDownloadMenuItem = new ToolStripMenuItem();
        this.menuSeparator3 = new ToolStripSeparator();
        this.detailsTabs = new TabControl();
        this.segmentsPage = new TabPage();
        this.logPage = new TabPage();
        this.logTextBox = new RichTextBox();
        this.logMenu = new ContextMenuStrip(this.components);
        this.clearLogMenuItem = new ToolStripMenuItem();
        this.downloadsList = new OwnerDrawListView();
        this.listColumn1 = new TaggedColumnHeader();
        this.listColumn2 = new TaggedColumnHeader();
        this.listColumn3 = new TaggedColumnHeader();
        this.listColumn4 = new TaggedColumnHeader();
        this.listColumn5 = new TaggedColumnHeader();
        this.listColumn6 = new TaggedColumnHeader();
        this.listColumn7 = new TaggedColumnHeader();
        this.listColumn8 = new TaggedColumnHeader();
        this.listColumn10 = new TaggedColumnHeader();
        this.listColumn9 = new TaggedColumnHeader();
        this.segmentsList = new OwnerDrawListView();
        this.segmentColumn1 = new TaggedColumnHeader();
        this.segmentColumn2 = new TaggedColumnHeader();
        this.segmentColumn3 = new TaggedColumnHeader();
        this.segmentColumn4 = new TaggedColumnHeader();
        this.segmentColumn5 = new TaggedColumnHeader();
        this.segmentColumn6 = new TaggedColumnHeader();
        this.segmentColumn7 = new TaggedColumnHeader();
        this.segmentColumn8 = new TaggedColumnHeader();
        this.segmentColumn9 = new TaggedColumnHeader();
        this.segmentColumn10 = new TaggedColumnHeader();
        this.splitContainer.SuspendLayout();
        this.downloadsMenu.SuspendLayout();
        this.detailsTabs.SuspendLayout();
        this.segmentsPage.SuspendLayout();
        this.logPage.SuspendLayout();
        this.logMenu.SuspendLayout();
        this.SuspendLayout();
        // 
        // splitContainer
        // 
        this.splitContainer.Dock = DockStyle.Fill;
        this.splitContainer.Location = new Point(0, 0);
        this.splitContainer.Name = StringResources.LookupString(1477054381);
        this.splitContainer.Orientation = Orientation.Horizontal;
        this.splitContainer.Panel2.Enabled = false;
        this.splitContainer.Size = new Size(722, 436);
        this.splitContainer.SplitterDistance = 355;
        this.splitContainer.TabIndex = 15;
        this.splitContainer.Visible = false;
        // 
        // downloadsMenu
        // 
        this.downloadsMenu.Items.AddRange(new ToolStripItem[] {
            this.startMenuItem,
            this.pauseMenuItem,
            this.menuSeparator1,
            this.removeMenuItem,
            this.menuSeparator2,
            this.openFileMenuItem,
            this.copyUrlMenuItem,
            this.showInFolderMenuItem});
        this.downloadsMenu.Name = StringResources.LookupString(1477054387);
        this.downloadsMenu.Size = new Size(196, 148);
        this.downloadsMenu.Opening += new CancelEventHandler(this.DownloadsMenu_Opening);
        // 
        // startMenuItem
        // 
        this.startMenuItem.Name = StringResources.LookupString(1477054043);
        this.startMenuItem.Size = new Size(195, 22);
        this.startMenuItem.Text = StringResources.LookupString(1477054072);
        this.startMenuItem.Click += new EventHandler(this.StartMenuItem_Click);
        // 
        // pauseMenuItem
        // 
        this.pauseMenuItem.Name = StringResources.LookupString(1477054068);
        this.pauseMenuItem.Size = new Size(195, 22);
        this.pauseMenuItem.Text = StringResources.LookupString(1477053969);
        this.pauseMenuItem.Click += new EventHandler(this.PauseMenuItem_Click);
        // 
        // menuSeparator1
        // 
        this.menuSeparator1.Name = StringResources.LookupString(1477053997);
        this.menuSeparator1.Size = new Size(192, 6);
        // 
        // removeMenuItem
        // 
        this.removeMenuItem.Name = StringResources.LookupString(1477054007);
        this.removeMenuItem.Size = new Size(195, 22);
        this.removeMenuItem.Text = StringResources.LookupString(1477054165);
        this.removeMenuItem.Click += new EventHandler(this.RemoveMenuItem_Click);
        // 
        // menuSeparator2
        // 
        this.menuSeparator2.Name = StringResources.LookupString(1477054178);
        this.menuSeparator2.Size = new Size(192, 6);
        // 
        // openFileMenuItem
        // 
        this.openFileMenuItem.Name = StringResources.LookupString(1477054092);
        this.openFileMenuItem.Size = new Size(195, 22);
        this.openFileMenuItem.Text = StringResources.LookupString(1477054124);
        this.openFileMenuItem.Click += new EventHandler(this.OpenFileMenuItem_Click);
        // 
        // copyUrlMenuItem
        // 
        this.copyUrlMenuItem.Name = StringResources.LookupString(1477054140);
        this.copyUrlMenuItem.Size = new Size(195, 22);
        this.copyUrlMenuItem.Text = StringResources.LookupString(1477053782);
        this.copyUrlMenuItem.Click += new EventHandler(this.CopyUrlMenuItem_Click);
        // 
        // showInFolderMenuItem
        // 
        this.showInFolderMenuItem.Name = StringResources.LookupString(1477053810);
        this.showInFolderMenuItem.Size = new Size(195, 22);
        this.showInFolderMenuItem.Text = StringResources.LookupString(1477053736);
        this.showInFolderMenuItem.Click += new EventHandler(this.ShowInFolderMenuItem_Click);
        // 
        // newDownloadMenuItem
        // 
        this.newDownloadMenuItem.Name = StringResources.LookupString(1477053759);
        this.newDownloadMenuItem.Size = new Size(193, 22);
        this.newDownloadMenuItem.Text = StringResources.LookupString(1477053906);
        this.newDownloadMenuItem.Click += new EventHandler(this.NewDownloadMenuItem_Click);
        // 
        // menuSeparator3
        // 
        this.menuSeparator3.Name = StringResources.LookupString(1477053944);
        this.menuSeparator3.Size = new Size(190, 6);
        // 
        // detailsTabs
        // 
        this.detailsTabs.Controls.Add(this.segmentsPage);
        this.detailsTabs.Dock = DockStyle.Fill;
        this.detailsTabs.Location = new Point(0, 0);
        this.detailsTabs.Name = StringResources.LookupString(1477053826);
        this.detailsTabs.SelectedIndex = 0;
        this.detailsTabs.Size = new Size(722, 221);
        this.detailsTabs.TabIndex = 0;
        // 
        // segmentsPage
        // 
        this.segmentsPage.Location = new Point(4, 22);
        this.segmentsPage.Name = StringResources.LookupString(1477053864);
        this.segmentsPage.Padding = new Padding(3);
        this.segmentsPage.Size = new Size(714, 195);
        this.segmentsPage.TabIndex = 0;
        this.segmentsPage.Text = StringResources.LookupString(1477053882);
        this.segmentsPage.UseVisualStyleBackColor = true;
        // 
        // logPage
        // 
        this.logPage.Controls.Add(this.logTextBox);
        this.logPage.Location = new Point(4, 22);
        this.logPage.Name = StringResources.LookupString(1477053512);
        this.logPage.Padding = new Padding(3);
        this.logPage.Size = new Size(714, 195);
        this.logPage.TabIndex = 1;
        this.logPage.Text = StringResources.LookupString(1477053509);
        this.logPage.UseVisualStyleBackColor = true;
        // 
        // logTextBox
        // 
        this.logTextBox.BackColor = SystemColors.Window;
        this.logTextBox.ContextMenuStrip = this.logMenu;
        this.logTextBox.Dock = DockStyle.Fill;
        this.logTextBox.Location = new Point(3, 3);
        this.logTextBox.Name = StringResources.LookupString(1477053535);
        this.logTextBox.ReadOnly = true;
        this.logTextBox.Size = new Size(708, 189);
        this.logTextBox.TabIndex = 0;
        this.logTextBox.Text = string.Empty;
        this.logTextBox.WordWrap = false;
        // 
        // logMenu
        // 
        this.logMenu.Items.AddRange(new ToolStripItem[] {
            this.clearLogMenuItem});
        this.logMenu.Name = StringResources.LookupString(1477053549);
        this.logMenu.Size = new Size(125, 26);
        // 
        // clearLogMenuItem
        // 
        this.clearLogMenuItem.Name = StringResources.LookupString(1477053554);
        this.clearLogMenuItem.Size = new Size(124, 22);
        this.clearLogMenuItem.Text = StringResources.LookupString(1477053458);
        this.clearLogMenuItem.Click += new EventHandler(this.ClearLogMenuItem_Click);
        // 
        // downloadsList
        // 
        this.downloadsList.ContextMenuStrip = this.downloadsMenu;
        this.downloadsList.SetItemPadding(4);
        this.downloadsList.Dock = DockStyle.Fill;
        this.downloadsList.Font = new Font(StringResources.LookupString(1477050667), 9.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
        this.downloadsList.FullRowSelect = true;
        this.downloadsList.GridLines = true;
        this.downloadsList.Location = new Point(0, 0);
        this.downloadsList.Name = StringResources.LookupString(1477053474);
        this.downloadsList.OwnerDraw = true;
        this.downloadsList.Size = new Size(722, 436);
        this.downloadsList.TabIndex = 2;
        this.downloadsList.UseCompatibleStateImageBehavior = false;
        this.downloadsList.View = View.Details;
        this.downloadsList.Resize += new EventHandler(this.DownloadsList_Resize);
        this.downloadsList.DoubleClick += new EventHandler(this.OpenSelectedDownload);
        this.downloadsList.ItemSelectionChanged += new ListViewItemSelectionChangedEventHandler(this.OnItemSelectionChanged);
        // 
        // listColumn1
        // 
        this.listColumn1.Text = StringResources.LookupString(1477053501);
        this.listColumn1.Width = 98;
        // 
        // listColumn2
        // 
        this.listColumn2.Text = StringResources.LookupString(1477060102);
        this.listColumn2.Width = 80;
        // 
        // listColumn3
        // 
        this.listColumn3.Text = StringResources.LookupString(1477053640);
        this.listColumn3.Width = 81;
        // 
        // listColumn4
        // 
        this.listColumn4.Text = StringResources.LookupString(1477051006);
        this.listColumn4.Width = 63;
        // 
        // listColumn5
        // 
        this.listColumn5.Text = StringResources.LookupString(1477053656);
        this.listColumn5.Width = 70;
        // 
        // listColumn6
        // 
        this.listColumn6.Text = StringResources.LookupString(1477053651);
        this.listColumn6.Width = 72;
        // 
        // listColumn7
        // 
        this.listColumn7.Text = StringResources.LookupString(1477053678);
        this.listColumn7.Width = 77;
        // 
        // listColumn8
        // 
        this.listColumn8.Text = StringResources.LookupString(1477053690);
        this.listColumn8.Width = 97;
        // 
        // listColumn10
        // 
        this.listColumn10.Text = StringResources.LookupString(1477053686);
        // 
        // listColumn9
        // 
        this.listColumn9.Text = StringResources.LookupString(1477053571);
        this.listColumn9.Width = 171;
        // 
        // segmentsList
        // 
        this.segmentsList.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        this.segmentsList.Columns.AddRange(new ColumnHeader[] {
            this.segmentColumn1,
            this.segmentColumn2,
            this.segmentColumn3,
            this.segmentColumn4,
            this.segmentColumn5,
            this.segmentColumn6,
            this.segmentColumn7,
            this.segmentColumn8,
            this.segmentColumn9,
            this.segmentColumn10});
        this.segmentsList.SetItemPadding(4);
        this.segmentsList.FullRowSelect = true;
        this.segmentsList.HeaderStyle = ColumnHeaderStyle.Nonclickable;
        this.segmentsList.HideSelection = false;
        this.segmentsList.Location = new Point(3, 30);
        this.segmentsList.Name = StringResources.LookupString(1477053597);
        this.segmentsList.OwnerDraw = true;
        this.segmentsList.ShowGroups = false;
        this.segmentsList.ShowItemToolTips = true;
        this.segmentsList.Size = new Size(708, 162);
        this.segmentsList.TabIndex = 1;
        this.segmentsList.UseCompatibleStateImageBehavior = false;
        this.segmentsList.View = View.Details;
        this.segmentsList.Visible = false;
        // 
        // segmentColumn1
        // 
        this.segmentColumn1.Text = StringResources.LookupString(1477053615);
        this.segmentColumn1.Width = 66;
        // 
        // segmentColumn2
        // 
        this.segmentColumn2.Text = StringResources.LookupString(1477051006);
        this.segmentColumn2.Width = 80;
        // 
        // segmentColumn3
        // 
        this.segmentColumn3.Text = StringResources.LookupString(1477053640);
        this.segmentColumn3.Width = 81;
        // 
        // segmentColumn4
        // 
        this.segmentColumn4.Text = StringResources.LookupString(1477060102);
        this.segmentColumn4.Width = 77;
        // 
        // segmentColumn5
        // 
        this.segmentColumn5.Text = StringResources.LookupString(1477053617);
        this.segmentColumn5.Width = 97;
        // 
        // segmentColumn6
        // 
        this.segmentColumn6.Text = StringResources.LookupString(1477053254);
        this.segmentColumn6.Width = 100;
        // 
        // segmentColumn7
        // 
        this.segmentColumn7.Text = StringResources.LookupString(1477053651);
        this.segmentColumn7.Width = 55;
        // 
        // segmentColumn8
        // 
        this.segmentColumn8.Text = StringResources.LookupString(1477053656);
        this.segmentColumn8.Width = 80;
        // 
        // segmentColumn9
        // 
        this.segmentColumn9.Text = StringResources.LookupString(1477053690);
        this.segmentColumn9.Width = 133;
        // 
        // segmentColumn10
        // 
        this.segmentColumn10.Text = StringResources.LookupString(1477053289);
        this.segmentColumn10.Width = 100;
        // 
        // DownloadListView
        // 
        this.AutoScaleDimensions = new SizeF(6f, 13f);
        this.AutoScaleMode = AutoScaleMode.Font;
        this.Controls.Add(this.downloadsList);
        this.Name = StringResources.LookupString(1477053307);
        this.Size = new Size(722, 436);
        this.Load += new EventHandler(this.DownloadListView_Load);
        this.splitContainer.ResumeLayout(false);
        this.downloadsMenu.ResumeLayout(false);
        this.detailsTabs.ResumeLayout(false);
        this.segmentsPage.ResumeLayout(false);
        this.logPage.ResumeLayout(false);
        this.logMenu.ResumeLayout(false);
        this.ResumeLayout(false);
    }

    /// <summary>
    /// Status link handler. The link's Tag holds its row, which becomes the only selection. If the
    /// link shows the same resource string used for the pause menu item's text, it is switched to
    /// the start item's text and the row is paused with a false flag; otherwise the row is started
    /// and the link switched to the pause text.
    /// </summary>
    private void OnStatusLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
        LinkLabel link = (LinkLabel)sender;

        foreach (CustomListItem row in downloadsList.Items)
        {
            row.Selected = false;
        }

        downloadsList.Select();

        downloadsList.Items[((CustomListItem)link.Tag).Index].Selected = true;

        downloadsList.Select();

        if (link.Text == StringResources.LookupString(1477053969))
        {
            link.Text = StringResources.LookupString(1477054072);
            PauseSelections(false);
            return;
        }

        StartSelections();

        ((LinkLabel)sender).Text = StringResources.LookupString(1477053969);
    }

    private void OnListMouseMove(object sender, MouseEventArgs e)
    {
        ListViewHitTestInfo hitInfo = downloadsList.HitTest(e.X, e.Y);
        ListViewItem.ListViewSubItem subItem = hitInfo.SubItem;

        if (subItem == null)
            return;
    }

    private void DisposeClipboardWatcher(object sender, EventArgs e)
    {
        // Disposes whichever watcher is current when this control is disposed.
        clipboardWatcher.Dispose();
    }

    private void DisposeRecreatedWatcher(object sender, EventArgs e)
    {
        clipboardWatcher.Dispose();
    }

    private static void StartItem(DownloadTask download, CustomListItem item)
    {
        // Target of ForEachSelected in StartSelections; the row itself is not needed.
        download.Start(false, true);
    }

    /// <summary>
    /// The row is removed before the task, which is why RemoveSelectedDownloads detaches
    /// OnDownloadRemoved while this runs.
    /// </summary>
    private void RemoveItem(DownloadTask download, CustomListItem item)
    {
        downloadsList.Items.RemoveAt(item.Index);
        DownloadManager.GetInstance().Remove(download);
    }

    private void RefreshMenuIfRunning()
    {
        // Menu states are refreshed only while StreamResolver reports it is running.
        if (StreamResolver.GetIsRunning())
            UpdateMenuState();
    }

    /// <summary>
    /// Row and value handed from ShowItemProgressBar to ProgressContext.
    /// </summary>
    private sealed class RowProgressState
    {
        public CustomListItem Row;
        public int ProgressValue;
    }

    private sealed partial class StateChangeContext
    {
        /// <summary>
        /// The control to work on, passed with the event arguments to the UI thread by
        /// OnDownloadAdded.
        /// </summary>
        public DownloadListView Panel;
        public DownloadEventArgs DownloadArgs;
    }

    private sealed partial class ItemRefreshContext
    {
        /// <summary>
        /// UpdateAllRows fills Row and Download under the manager lock and passes the context to
        /// the thread-pool file-name refresh.
        /// </summary>
        public CustomListItem Row;
        public DownloadTask Download;
        public DownloadListView Owner;
    }

    private sealed partial class ProgressContext
    {
        /// <summary>
        /// State and the row's progress bar from cell 3, filled by ShowItemProgressBar.
        /// </summary>
        public RowProgressState State;
        public ProgressBar ProgressControl;
    }

    private sealed partial class MessageContext
    {
        /// <summary>
        /// Message text and kind that AppendMessage posts to the UI thread.
        /// </summary>
        public DownloadListView Owner;
        public string Message;
        public MessageKind Kind;
    }

    private sealed partial class ToggleContext
    {
        /// <summary>
        /// Carries the pause flag from PauseSelections to the per-row action.
        /// </summary>
        public bool Flag;
    }

    /// <summary>
    /// Per-row action used by ForEachSelected, receiving the task and its row.
    /// </summary>
    private delegate void DownloadItemAction(DownloadTask download, CustomListItem item);

    private delegate void ItemProgressAction(CustomListItem item, int value);

    /// <summary>
    /// Lets SetProgress be posted to a bar's thread with BeginInvoke.
    /// </summary>
    private delegate void ProgressUpdater(ProgressBar progressBar, double percent);

    private delegate void ComboEnabler(ComboBox comboBox, bool enabled);

    /// <summary>
    /// Host is the full host of the download URL, even when the icon came from the shortened retry
    /// URL.
    /// </summary>
    public struct ImageCacheEntry
    {
        public string Host;
        public Image  Icon;
    }

    private delegate void ListItemAction(CustomListItem item);

    private delegate void ObjectAction(object value);

    /// <summary>
    /// Filled by ParseVideoLinks; a default instance, with every field null, means parsing failed.
    /// </summary>
    public struct VideoLinkInfo
    {
        public string Title;
        public string Url;
        public string Audio;
        public string Quality;
        public string Container;
        public string Bitrate;
    }
}
