/// <summary>
/// Lists the stages a download can report, from idle to finished or error.
/// </summary>
public enum DownloadStatus
{
    Idle = 0,
    Connecting = 1,
    Downloading = 2,
    Paused = 3,
    Finished = 4,
    Error = 5
}
