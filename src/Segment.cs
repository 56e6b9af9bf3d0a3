using System;
using MyDownloader.Core;

/// <summary>
/// One byte range of a download while it runs. The end is exclusive; -1 means the length is
/// unknown and the segment reads to the end of the stream.
/// </summary>
public class Segment
{
    /// <summary>
    /// The mark moves at most once per RateSeconds, which bounds the window GetRate measures over.
    /// </summary>
    private const double RateSeconds = 2d;

    private int index;
    private long startPosition;
    private long endPosition;
    private long transfered;
    private long transferedAtBegin;
    private DateTime begin;
    private long transferedAtMark;
    private DateTime mark;
    private DownloaderState state = DownloaderState.NeedToPrepare;
    private Exception lastError;
    private string currentUrl;

    public Segment(int index, long startPosition, long endPosition)
    {
        this.index = index;
        this.startPosition = startPosition;
        this.endPosition = endPosition;
    }

    public long Transfered
    {
        get { return transfered; }
        set
        {
            transfered = value;
            // For example, with the mark at 0 s and 1000 bytes, a set at 2.5 s with 6000 bytes
            // moves begin to 0 s and 1000 bytes and the mark to 2.5 s and 6000 bytes.
            if ((DateTime.Now - mark).TotalSeconds >= RateSeconds)
            {
                begin = mark;
                transferedAtBegin = transferedAtMark;
                mark = DateTime.Now;
                transferedAtMark = value;
            }
        }
    }

    public int GetIndex() { return index; }
    /// <summary>
    /// The number counts from 1, while the index counts from 0.
    /// </summary>
    public int GetNumber() { return index + 1; }
    public long GetStartPosition() { return startPosition; }
    public long GetEndPosition() { return endPosition; }
    public long GetTransfered() { return transfered; }
    /// <summary>
    /// Start 200 and end 1000 give a length of 800. An end of -1 gives -1.
    /// </summary>
    public long GetLength() { return endPosition < 0 ? -1 : endPosition - startPosition; }
    public Exception GetLastError() { return lastError; }
    public DownloaderState GetState() { return state; }
    public string GetCurrentUrl() { return currentUrl; }

    public double GetProgress()
    {
        // 200 of 800 bytes gives 25. An unknown or zero length gives 0 and avoids dividing by
        // zero.
        return GetLength() > 0 ? transfered * 100d / GetLength() : 0d;
    }

    /// <summary>
    /// Bytes per second over the last RateSeconds to twice that; 0 when it is not working.
    /// </summary>
    public double GetRate()
    {
        double seconds = (DateTime.Now - begin).TotalSeconds;
        return state == DownloaderState.Working && seconds > 0 ? (transfered - transferedAtBegin) / seconds : 0d;
    }

    public TimeSpan GetTimeLeft()
    {
        double rate = GetRate();
        // 600 bytes left at 300 bytes per second gives 2 seconds. The result is zero when the rate
        // or the length is unknown.
        return rate > 0 && GetLength() > 0 ? TimeSpan.FromSeconds((GetLength() - transfered) / rate) : TimeSpan.Zero;
    }

    public bool IsDone()
    {
        // A segment of unknown length counts as done only once its state is Ended.
        return state == DownloaderState.Ended || (GetLength() > 0 && transfered >= GetLength());
    }

    public void Begin(string url)
    {
        currentUrl = url;
        lastError = null;
        // Begin and mark both restart here at the current count, so the rate counts only bytes
        // from this run.
        begin = mark = DateTime.Now;
        transferedAtBegin = transferedAtMark = transfered;
        state = DownloaderState.Working;
    }

    public void Finish(DownloaderState finalState, Exception error)
    {
        state = finalState;
        // The counters are kept, so a later Begin continues from the bytes already transferred.
        lastError = error;
    }
}

/// <summary>
/// A planned byte range; the end is exclusive and is the next segment's start.
/// </summary>
public class CalculatedSegment
{
    private long startPosition;
    private long endPosition;

    public CalculatedSegment(long startPosition, long endPosition)
    {
        this.startPosition = startPosition;
        this.endPosition = endPosition;
    }

    public long GetStartPosition() { return startPosition; }
    public long GetEndPosition() { return endPosition; }
}

/// <summary>
/// A segment of a serialized download, as it stood when it was saved.
/// </summary>
public class MirrorSource
{
    public long StartPosition;
    public long EndPosition;
    public long Transfered;
}

public class DownloadStatusEventArgs : EventArgs
{
    private DownloadTask download;
    private Segment segment;

    public DownloadStatusEventArgs(DownloadTask download, Segment segment)
    {
        this.download = download;
        this.segment = segment;
    }

    public DownloadTask GetDownload() { return download; }
    public Segment GetSegment() { return segment; }
}

public class TaskEventArgs : EventArgs
{
}
