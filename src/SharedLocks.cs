using System.Collections.Generic;
using System.Threading;

/// <summary>
/// ue guards the main window's pending-download lists and uf. uf holds the threads that show
/// notices, so closing the main window can end them.
/// </summary>
public static class SharedLocks
{
    public static object ue = new object();

    public static List<Thread> uf = new List<Thread>();
}
