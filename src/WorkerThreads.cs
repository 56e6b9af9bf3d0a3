/// <summary>
/// The background work the main window starts when it loads.
/// </summary>
public static class WorkerThreads
{
    /// <summary>
    /// Thread body started at load. There is no background work to run, so it returns at once.
    /// </summary>
    public static void RunBackgroundWork()
    {
    }

    /// <summary>
    /// Whether the program is ready to be restarted from the tray. No new build is ever prepared,
    /// so this is always false and the tray click never restarts the program this way.
    /// </summary>
    public static bool IsRestartReady()
    {
        return false;
    }
}
