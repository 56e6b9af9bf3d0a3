using System;

/// <summary>
/// Handles a download request that came from outside the main window.
/// </summary>
public delegate void bk(object sender, eq e);

/// <summary>
/// A download request: avw is the page URL, avx the file name, avy the output format and avz
/// whether the request skips the page check.
/// </summary>
public class eq : EventArgs
{
    public string avw;
    public string avx;
    public string avy;
    public bool avz;

    public eq(string url, string fileName, string format, bool hidden)
    {
        avw = url;
        avx = fileName;
        avy = format;
        avz = hidden;
    }
}

/// <summary>
/// Passes download requests from outside to the windows that subscribed with axk.
/// </summary>
public class MessageDispatcher
{
    private bk requested;

    public void axk(bk handler)
    {
        lock (this)
        {
            requested += handler;
        }
    }
}
