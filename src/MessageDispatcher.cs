using System;

/// <summary>
/// Handles a download request that came from outside the main window.
/// </summary>
public delegate void DownloadRequestedEventHandler(object sender, DownloadRequestedEventArgs e);

/// <summary>
/// A download request: Url is the page URL, FileName the file name, Format the output format and
/// Hidden whether the request skips the page check.
/// </summary>
public class DownloadRequestedEventArgs : EventArgs
{
    public string Url;
    public string FileName;
    public string Format;
    /// <summary>
    /// Hidden means the request skips the page check.
    /// </summary>
    public bool Hidden;

    public DownloadRequestedEventArgs(string url, string fileName, string format, bool hidden)
    {
        Url = url;
        FileName = fileName;
        Format = format;
        Hidden = hidden;
    }
}

/// <summary>
/// Passes download requests from outside to the windows that subscribed with
/// AddDownloadRequestedHandler.
/// </summary>
public class MessageDispatcher
{
    /// <summary>
    /// This stays null until the first handler is added.
    /// </summary>
    private DownloadRequestedEventHandler requested;

    public void AddDownloadRequestedHandler(DownloadRequestedEventHandler handler)
    {
        // The += builds a new combined delegate from the old one. The lock keeps two concurrent
        // subscriptions from losing one handler.
        lock (this)
        {
            requested += handler;
        }
    }
}
