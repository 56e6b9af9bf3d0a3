using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using MyDownloader.Core;

/// <summary>
/// One download: its locations, its local file and the segments that fetch it. Start runs the
/// work on a background thread: prepare (file info and segment plan), transfer (one thread per
/// segment), then the post-download handlers. Every state change raises the state-changed event.
/// </summary>
public class DownloadTask
{
    public ResourceLocation ResourceInfo;
    private List<ResourceLocation> mirrors;
    private string localFile;
    private int segmentCount;
    private DateTime createdAt;

    private DownloaderState state = DownloaderState.NeedToPrepare;
    private DownloaderState convertState = DownloaderState.NeedToPrepare;
    private RemoteFileInfo remoteFileInfo;
    private List<Segment> segments = new List<Segment>();
    private Exception lastError;
    private string statusMessage;
    private string statusNotes;
    private double convertProgress = -1d;
    /// <summary>
    /// volatile because segment threads poll it in their read loops while Pause sets it from
    /// another thread.
    /// </summary>
    private volatile bool cancelled;
    private Thread worker;
    private IStreamSource provider;
    private Dictionary<string, object> extendedProperties = new Dictionary<string, object>();

    private EventHandler stateChanged;
    private EventHandler ended;
    private EventHandler refresh;
    private EventHandler infoReceived;
    private EventHandler downloadFinished;
    private EventHandler<DownloadStatusEventArgs> segmentStarting;
    private EventHandler<DownloadStatusEventArgs> segmentStarted;
    private EventHandler<DownloadStatusEventArgs> segmentFailed;
    private EventHandler<DownloadStatusEventArgs> segmentStopped;
    private EventHandler<DownloadStatusEventArgs> segmentEnded;

    /// <summary>
    /// The lower-cased format name chosen for the download.
    /// </summary>
    public string Extension;
    public bool ExtensionApplied;
    public CustomListItem ListItem;
    public string Thumbnail;
    public string Cookies;
    public int ConversionStatus;

    /// <summary>
    /// Options kept with the download: HasOptions, the caller asked for a list; OptionV, a restored
    /// number; AllowStreaming and Streaming, the streaming pair; Extra, extra text; ProviderType, the
    /// source type; FileName, the file name to use when localFile names a folder.
    /// </summary>
    public bool HasOptions;
    public int OptionV;
    public bool Queued;
    public bool StartImmediately;
    public bool AllowStreaming;
    public string Extra;
    public bool Streaming;
    public Type ProviderType;
    public string FileName;

    public DownloadTask(ResourceLocation rl, ResourceLocation[] mirrors, string localFile, int segmentCount)
    {
        ResourceInfo = rl;
        // A null mirror array becomes an empty list, so GetMirrors never returns null.
        this.mirrors = new List<ResourceLocation>(mirrors ?? new ResourceLocation[0]);
        this.localFile = localFile;
        this.segmentCount = segmentCount;
        createdAt = DateTime.Now;
    }

    /// <summary>
    /// Restores a serialized download; its segments resume where they stopped.
    /// </summary>
    public DownloadTask(ResourceLocation rl, ResourceLocation[] mirrors, string localFile, List<MirrorSource> segments, RemoteFileInfo remoteInfo, int segmentCount, DateTime createdAt)
        : this(rl, mirrors, localFile, segmentCount)
    {
        this.createdAt = createdAt;
        remoteFileInfo = remoteInfo;
        if (segments != null)
        {
            foreach (MirrorSource source in segments)
            {
                // A segment's index is its place in the list; Transfered is restored so the
                // segment resumes at StartPosition + Transfered.
                Segment segment = new Segment(this.segments.Count, source.StartPosition, source.EndPosition);
                segment.Transfered = source.Transfered;
                this.segments.Add(segment);
            }
        }
    }

    public DownloaderState GetState()
    {
        return state;
    }

    /// <summary>
    /// Restores the state of a serialized download without raising events.
    /// </summary>
    public void RestoreState(DownloaderState restored)
    {
        state = restored;
    }

    public DownloaderState GetConvertState()
    {
        return convertState;
    }

    public void SetConvertState(DownloaderState value)
    {
        convertState = value;
    }

    public ResourceLocation GetResourceLocation()
    {
        return ResourceInfo;
    }

    public List<ResourceLocation> GetMirrors()
    {
        return mirrors;
    }

    public string GetLocalFile()
    {
        return localFile;
    }

    /// <summary>
    /// The file name after a format change; GetLocalFile returns it from then on.
    /// </summary>
    public string ExtensionLocalFile
    {
        set { localFile = value; }
    }

    public RemoteFileInfo GetRemoteFileInfo()
    {
        return remoteFileInfo;
    }

    public long GetFileSize()
    {
        return remoteFileInfo == null ? 0 : remoteFileInfo.FileSize;
    }

    public List<Segment> GetSegments()
    {
        return segments;
    }

    private long GetTransfered()
    {
        long total = 0;
        // Sums over a copy, so the loop never enumerates the list while Prepare clears and refills
        // it.
        foreach (Segment segment in segments.ToArray())
        {
            total += segment.Transfered;
        }
        return total;
    }

    /// <summary>
    /// Percent of the file size, 0 while the size is unknown.
    /// </summary>
    public double GetProgress()
    {
        long size = GetFileSize();
        // For example, 2,500,000 of 10,000,000 bytes gives 25.
        return size > 0 ? GetTransfered() * 100d / size : 0d;
    }

    /// <summary>
    /// Bytes per second, summed over the segments.
    /// </summary>
    public double GetRate()
    {
        double rate = 0;
        foreach (Segment segment in segments.ToArray())
        {
            rate += segment.GetRate();
        }
        return rate;
    }

    public Exception GetLastError()
    {
        return lastError;
    }

    public void SetError(Exception error)
    {
        lastError = error;
    }

    public void SetStatusMessage(string message)
    {
        statusMessage = message;
    }

    public void SetStatusNotes(string notes)
    {
        statusNotes = notes;
    }

    public IDictionary<string, object> GetExtendedProperties()
    {
        return extendedProperties;
    }

    /// <summary>
    /// Conversion progress in percent; -1 while unknown.
    /// </summary>
    public void SetConvertProgress(double value)
    {
        convertProgress = value;
    }

    public double GetConvertProgress()
    {
        return convertProgress;
    }

    public bool IsCancelled()
    {
        return cancelled;
    }

    public void NotifyExtensionChanged()
    {
        Raise(refresh);
    }

    public void AddStateChangedHandler(EventHandler handler) { stateChanged += handler; }
    public void AddEndedHandler(EventHandler handler) { ended += handler; }
    public void AddRefreshHandler(EventHandler handler) { refresh += handler; }
    public void AddInfoReceivedHandler(EventHandler handler) { infoReceived += handler; }
    public void AddSegmentStartingHandler(EventHandler<DownloadStatusEventArgs> handler) { segmentStarting += handler; }
    public void AddSegmentStartedHandler(EventHandler<DownloadStatusEventArgs> handler) { segmentStarted += handler; }
    public void AddSegmentFailedHandler(EventHandler<DownloadStatusEventArgs> handler) { segmentFailed += handler; }
    public void AddSegmentStoppedHandler(EventHandler<DownloadStatusEventArgs> handler) { segmentStopped += handler; }
    public void AddSegmentEndedHandler(EventHandler<DownloadStatusEventArgs> handler) { segmentEnded += handler; }

    /// <summary>
    /// Adds a handler that runs when the transfer has ended, while the state is Converting.
    /// </summary>
    public void AddDownloadFinishedHandler(EventHandler handler)
    {
        downloadFinished += handler;
    }

    /// <summary>
    /// Starts or resumes the download. With postDownloadOnly only the post-download handlers run
    /// again, as for a download restored while it was converting.
    /// </summary>
    public void Start(bool postDownloadOnly, bool userStart)
    {
        // The lock stops two callers from both starting a worker; while a worker is alive, Start
        // does nothing.
        lock (this)
        {
            if (worker != null && worker.IsAlive)
            {
                return;
            }
            // Cleared before the thread starts, so a new run does not inherit an earlier pause or
            // error.
            cancelled = false;
            lastError = null;
            worker = new Thread(postDownloadOnly ? new ThreadStart(RunPostDownload) : new ThreadStart(Run));
            worker.IsBackground = true;
            worker.Start();
        }
    }

    /// <summary>
    /// Pauses the download; the segments stop at their next read. With wait the call returns once
    /// the work has stopped.
    /// </summary>
    public void Pause(bool wait)
    {
        // A local copy, so a Start that replaces worker meanwhile does not change which thread
        // this call joins.
        Thread running = worker;
        if (running == null || !running.IsAlive)
        {
            return;
        }
        cancelled = true;
        // Only Pausing is set here; Run sets Paused once every segment thread has returned.
        SetState(DownloaderState.Pausing);
        if (wait)
        {
            running.Join();
        }
    }

    private void Run()
    {
        try
        {
            if (provider == null)
            {
                if (ProviderType == null)
                {
                    ResourceInfo.BindProtocolProviderType();
                    // throwOnError is true: an unknown provider type throws and the download ends
                    // with that error.
                    ProviderType = Type.GetType(ResourceInfo.ProtocolProviderType, true);
                }
                provider = PluginLoader.Create(ProviderType, this);
            }
            // Prepare runs only without file information, so a restored download keeps its saved
            // segment plan.
            if (remoteFileInfo == null)
            {
                Prepare();
            }
            // A server without ranges cannot resume, so every segment restarts from byte zero.
            if (!remoteFileInfo.AcceptRanges)
            {
                foreach (Segment segment in segments)
                {
                    segment.Transfered = 0;
                }
            }

            SetState(DownloaderState.Working);
            // Create truncates when nothing was transferred; OpenOrCreate keeps bytes written
            // before a pause so segments resume on them.
            FileMode mode = GetTransfered() == 0 ? FileMode.Create : FileMode.OpenOrCreate;
            using (FileStream file = new FileStream(localFile, mode, FileAccess.Write, FileShare.ReadWrite))
            {
                RoundRobinLocationPicker picker = new RoundRobinLocationPicker();
                picker.Initialize(this);
                List<Thread> threads = new List<Thread>();
                foreach (Segment segment in segments)
                {
                    if (!segment.IsDone())
                    {
                        Segment current = segment;
                        ResourceLocation location = picker.GetNextLocation();
                        // The resolved media address is used when present. The limit is raised to
                        // the segment count so segments to one host are not queued; Max keeps a
                        // higher limit.
                        ServicePoint point = ServicePointManager.FindServicePoint(new Uri((location.AdditionalResourceInfo ?? location).URL));
                        point.ConnectionLimit = Math.Max(point.ConnectionLimit, segments.Count);
                        Thread thread = new Thread(delegate () { RunSegment(current, location, file); });
                        thread.IsBackground = true;
                        threads.Add(thread);
                        thread.Start();
                    }
                }
                // All segment threads must finish before the using block closes the shared file.
                foreach (Thread thread in threads)
                {
                    thread.Join();
                }
            }

            // Checked before segment errors: a paused download ends Paused even if a segment
            // failed, and raises no ended event.
            if (cancelled)
            {
                SetState(DownloaderState.Paused);
                return;
            }
            foreach (Segment segment in segments)
            {
                if (segment.GetLastError() != null)
                {
                    // A segment that reports an error ends the download through the catch below;
                    // the first in list order wins.
                    throw segment.GetLastError();
                }
            }
            RunPostDownload();
        }
        catch (Exception ex)
        {
            // Any failure in preparing, transferring or post-download handling ends here with
            // EndedWithError and the ended event.
            lastError = ex;
            SetState(DownloaderState.EndedWithError);
            Raise(ended);
        }
    }

    /// <summary>
    /// Resolves a site page to its media address, reads the file information and plans the
    /// segments. A file whose size is unknown, or whose server takes no ranges, gets one segment.
    /// </summary>
    private void Prepare()
    {
        SetState(DownloaderState.Preparing);
        bool sitePage = typeof(ProtocolPlugin).IsAssignableFrom(ProviderType);
        // Resolved once; the stored AdditionalResourceInfo is reused on later starts. A failed
        // resolve leaves the page address in use.
        if (sitePage && ResourceInfo.AdditionalResourceInfo == null)
        {
            ResourceLocation resolved = StreamResolver.ResolveResource(ResourceInfo.URL, Cookies ?? string.Empty, false, this);
            if (resolved != null && resolved.URL != null)
            {
                ResourceInfo.AdditionalResourceInfo = resolved;
            }
        }

        Stream stream;
        remoteFileInfo = provider.GetFileInfo(ResourceInfo, out stream, this);
        // The probe stream is closed; each segment opens its own.
        if (stream != null)
        {
            stream.Close();
        }
        if (remoteFileInfo == null)
        {
            throw new IOException("No file information from " + ResourceInfo.URL);
        }
        Raise(infoReceived);

        BuildLocalFile();

        CalculatedSegment[] plan;
        if (segmentCount > 1 && remoteFileInfo.AcceptRanges && remoteFileInfo.FileSize > 0)
        {
            plan = new SegmentCalculator().GetSegments(segmentCount, remoteFileInfo);
        }
        else
        {
            plan = new CalculatedSegment[] { new CalculatedSegment(0, remoteFileInfo.FileSize) };
        }
        segments.Clear();
        foreach (CalculatedSegment calculated in plan)
        {
            segments.Add(new Segment(segments.Count, calculated.GetStartPosition(), calculated.GetEndPosition()));
        }
        SetState(DownloaderState.Prepared);
    }

    /// <summary>
    /// When the local file names a folder, names the file in it: FileName when given, else the page
    /// title for a site page, else the last segment of the address; Extension is added to a name
    /// that does not already end with it.
    /// </summary>
    public void BuildLocalFile()
    {
        // A path ending in the separator counts as a folder even before it exists; any other path
        // that is not an existing folder is already the file name.
        if (!localFile.EndsWith(Path.DirectorySeparatorChar.ToString()) && !Directory.Exists(localFile))
        {
            return;
        }
        string name = FileName;
        if (string.IsNullOrEmpty(name))
        {
            // A fresh plugin instance is made only to build the name. From an address path
            // /media/clip.mp4 the fallback gives clip.mp4.
            name = ProviderType != null && typeof(ProtocolPlugin).IsAssignableFrom(ProviderType) ? ((ProtocolPlugin)Activator.CreateInstance(ProviderType)).BuildFileName(ResourceInfo) : Path.GetFileName(new Uri(ResourceInfo.URL).LocalPath);
        }
        // Case-insensitive, so clip.MP4 with Extension mp4 is left as is.
        if (!string.IsNullOrEmpty(Extension) && !name.EndsWith("." + Extension, StringComparison.OrdinalIgnoreCase))
        {
            name += "." + Extension;
        }
        // A folder with name clip and Extension mp4 gives clip.mp4 inside it. The result no longer
        // names a folder unless that path is itself one, so a later call returns early.
        localFile = Path.Combine(localFile, name);
    }

    /// <summary>
    /// Copies one segment's bytes into the file at its position. An end of -1 reads to the end of
    /// the stream.
    /// </summary>
    private void RunSegment(Segment segment, ResourceLocation location, FileStream file)
    {
        DownloadStatusEventArgs args = new DownloadStatusEventArgs(this, segment);
        TcpClient tcp = null;
        segment.Begin(location.URL);
        Raise(segmentStarting, args);
        try
        {
            // Resumes after the bytes already written: start 1000 with 300 transferred reads from
            // 1300.
            long position = segment.GetStartPosition() + segment.Transfered;
            long end = segment.GetEndPosition();
            // The provider gets an inclusive last byte: end 2000 asks for bytes up to 1999. An end
            // of 0 or less passes 0.
            using (Stream input = provider.CreateStream(location, position, end > 0 ? end - 1 : 0, ref tcp, this))
            {
                Raise(segmentStarted, args);
                byte[] buffer = new byte[8192];
                while (!cancelled && (end < 0 || position < end))
                {
                    // Never reads past end: with 100 bytes left, only 100 are asked for.
                    int wanted = end < 0 ? buffer.Length : (int)Math.Min(buffer.Length, end - position);
                    int read = input.Read(buffer, 0, wanted);
                    if (read <= 0)
                    {
                        break;
                    }
                    // All segments share one FileStream, so setting Position and writing must
                    // happen together under the lock.
                    lock (file)
                    {
                        file.Position = position;
                        file.Write(buffer, 0, read);
                    }
                    position += read;
                    // Counted only after the write, so a resume never skips bytes that were not
                    // written.
                    segment.Transfered += read;
                }
            }
            // A stream that ends before a known end is an error; with an end of 0 or less,
            // stopping early is not checked.
            if (!cancelled && end > 0 && position < end)
            {
                throw new IOException("The connection closed before the segment ended");
            }
            segment.Finish(cancelled ? DownloaderState.Paused : DownloaderState.Ended, null);
            Raise(cancelled ? segmentStopped : segmentEnded, args);
        }
        catch (Exception ex)
        {
            segment.Finish(DownloaderState.EndedWithError, ex);
            Raise(segmentFailed, args);
        }
        finally
        {
            // The provider may hand back a connection through tcp; it is closed on every path.
            if (tcp != null)
            {
                tcp.Close();
            }
        }
    }

    /// <summary>
    /// Runs the post-download handlers under the Converting state, then ends the download.
    /// </summary>
    private void RunPostDownload()
    {
        if (downloadFinished != null)
        {
            SetState(DownloaderState.Converting);
            downloadFinished(this, EventArgs.Empty);
        }
        // A handler that calls SetError makes the download end with EndedWithError.
        SetState(lastError == null ? DownloaderState.Ended : DownloaderState.EndedWithError);
        Raise(ended);
    }

    private void SetState(DownloaderState value)
    {
        state = value;
        // The state is stored before the event, so handlers read the new value; the event runs on
        // the calling thread.
        Raise(stateChanged);
    }

    private void Raise(EventHandler handler)
    {
        if (handler != null)
        {
            handler(this, EventArgs.Empty);
        }
    }

    private void Raise(EventHandler<DownloadStatusEventArgs> handler, DownloadStatusEventArgs args)
    {
        if (handler != null)
        {
            handler(this, args);
        }
    }
}
