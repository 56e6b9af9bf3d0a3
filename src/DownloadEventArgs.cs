/*
 * Carries one DownloadTask and a bool Flag as event data; the task is fixed at construction, while
 * Flag is a public field anyone can change.
 */
using System;
  
  
/// <summary>
/// Class for sync events
/// </summary>
public class DownloadEventArgs : EventArgs
{
    private DownloadTask download;
    public bool Flag;

    public DownloadEventArgs(DownloadTask task)
    {
        download = task;
    }

    public DownloadEventArgs(DownloadTask task, bool flag)
        : this(task)
    {
        Flag = flag;
    }

    public DownloadTask GetDownload()
    {
        return download;
    }

    public bool GetFlag()
    {
        return Flag;
    }
}
