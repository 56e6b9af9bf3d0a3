using System.Collections.Generic;
using System.Threading;
using ResourceLocation = MyDownloader.Core.ResourceLocation;

/// <summary>
/// Hands out a task's alternate locations in turn, then its main location, then starts over.
/// Initialize must be called before GetNextLocation.
/// </summary>
public sealed class RoundRobinLocationPicker : LocationProvider
{
    private DownloadTask downloadTask;
    private int currentIndex;

    public RoundRobinLocationPicker()
    {
    }

    public void Initialize(DownloadTask task)
    {
        // Resetting the index makes a new task start from its first alternate location.
        currentIndex = 0;
        downloadTask = task;
    }

    public ResourceLocation GetNextLocation()
    {
        // With no alternate locations, every call returns the main location from GetResourceLocation.
        if (downloadTask.GetMirrors() == null || downloadTask.GetMirrors().Count == 0)
        {
            return downloadTask.GetResourceLocation();
        }
        ResourceLocation result;
        List<ResourceLocation> locations = downloadTask.GetMirrors();
        // The lock is held on the list object, so any other code that locks the same list is kept
        // out while the index moves forward.
        Monitor.Enter(locations);
        try
        {
            // After the list has been used up once, the main location is returned and the index
            // wraps around, so the main location is handed out once per cycle.
            if (currentIndex >= downloadTask.GetMirrors().Count)
            {
                currentIndex = 0;
                result = downloadTask.GetResourceLocation();
            }
            else
            {
                // With two alternates A and B, successive calls return A, B, main, A, B, main.
                result = downloadTask.GetMirrors()[currentIndex++];
            }
        }
        finally
        {
            Monitor.Exit(locations);
        }
        return result;
    }
}
