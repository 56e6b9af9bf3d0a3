using System.Collections.Generic;
using System.Threading;

/// <summary>
/// SyncRoot guards the main window's pending-download lists and NoticeThreads. NoticeThreads
/// holds the threads that show notices, so closing the main window can end them.
/// </summary>
public static class SharedLocks
{
    public static object SyncRoot = new object();

    /// <summary>
    /// List&lt;T&gt; is not thread-safe, so read or change this only while holding SyncRoot.
    /// </summary>
    public static List<Thread> NoticeThreads = new List<Thread>();
}
