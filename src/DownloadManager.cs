/*
 * Keeps the program-wide list of download tasks behind one static instance and tells subscribers
 * when the list or a task changes. List edits take the writer lock of a ReaderWriterGuard, and
 * list walks take the reader lock; outside callers get the same locks through AcquireLock. AddItem
 * subscribes to each task's state changes, so a task reaching Ended or EndedWithError raises
 * itemCompleted. Adding, removing and completing each raise listChanged as well. The count field
 * is a separate counter moved only by the Notify methods, not by the list size.
 */
using System;
using System.Net.Sockets;
using System.Diagnostics;
using System.Collections.Generic;
using System.Collections.ObjectModel;

/// <summary>
/// Singleton that hold all downloaders and sync actions on it's list
/// </summary>
public sealed partial class DownloadManager
{
    /// <summary>
    /// Changed only by NotifyCountIncreased and NotifyCountDecreased; adding or removing tasks
    /// leaves it alone, so GetCount can differ from the number of tasks in the list.
    /// </summary>
    private int count = 0;

    /// <summary>
    /// Order matters here: RemoveAt and MoveItem take indexes into this list, and MoveItem reorders
    /// it.
    /// </summary>
    private List<DownloadTask> downloads = new List<DownloadTask>();

    /// <summary>
    /// Shared by every AcquireLock caller. ReaderWriterGuard waits with no timeout and hands back
    /// one shared release object per lock kind.
    /// </summary>
    private ReaderWriterGuard guard = new ReaderWriterGuard();
    private EventHandler countIncreased;
    private EventHandler countDecreased;
    private EventHandler<DownloadEventArgs> itemCompleted;
    private EventHandler<DownloadEventArgs> itemAdded;
    private EventHandler<DownloadEventArgs> listChanged;
    private EventHandler<DownloadEventArgs> itemRemoved;

    /// <summary>
    /// Created once when the type initializes; GetInstance always returns this object.
    /// </summary>
    private static DownloadManager instance = new DownloadManager();
    /// <summary>
    /// ScanHosts locks on this list object itself while walking it.
    /// </summary>
    public List<HostEntry> hosts = new List<HostEntry>();

    public static DownloadManager GetInstance()
    {
        return instance;
    }

    /// <summary>
    /// Add or remove a event.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    public void AddCountIncreasedHandler(EventHandler handler)
    {
        // MethodImplOptions.Synchronized makes each add and remove hold a lock on this instance,
        // so concurrent subscriptions don't lose handlers. Raising an event reads the field
        // without that lock.
        countIncreased += handler;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    public void RemoveCountIncreasedHandler(EventHandler handler)
    {
        countIncreased -= handler;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    public void AddCountDecreasedHandler(EventHandler handler)
    {
        countDecreased += handler;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    public void RemoveCountDecreasedHandler(EventHandler handler)
    {
        countDecreased -= handler;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    public void AddItemCompletedHandler(EventHandler<DownloadEventArgs> handler)
    {
        itemCompleted += handler;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    public void RemoveItemCompletedHandler(EventHandler<DownloadEventArgs> handler)
    {
        itemCompleted -= handler;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    public void AddItemAddedHandler(EventHandler<DownloadEventArgs> handler)
    {
        itemAdded += handler;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    public void RemoveItemAddedHandler(EventHandler<DownloadEventArgs> handler)
    {
        itemAdded -= handler;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    public void AddListChangedHandler(EventHandler<DownloadEventArgs> handler)
    {
        listChanged += handler;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    public void RemoveListChangedHandler(EventHandler<DownloadEventArgs> handler)
    {
        listChanged -= handler;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    public void AddItemRemovedHandler(EventHandler<DownloadEventArgs> handler)
    {
        itemRemoved += handler;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    public void RemoveItemRemovedHandler(EventHandler<DownloadEventArgs> handler)
    {
        itemRemoved -= handler;
    }
    /// <summary>
    /// Return readonly list
    /// </summary>
    public ReadOnlyCollection<DownloadTask> GetReadOnlyItems()
    {
        // AsReadOnly wraps the live list without copying, so later adds, removes and moves show
        // through the wrapper. GetTotalSpeed and PauseAll walk it under AcquireLock(false, ...).
        return downloads.AsReadOnly();
    }

    private void RaiseListChanged(bool flag)
    {
        if (listChanged != null)
        {
            // The args never carry a task, so listChanged handlers can't tell which item changed.
            DownloadEventArgs args = new DownloadEventArgs(null);
            args.Flag = flag;
            // When flag is true, handlers receive null instead of event args. Every call in this
            // class except PauseAll passes true, so listChanged handlers must accept a
            // null e.
            listChanged(this, flag ? null : args);
        }
    }

    /// <summary>
    /// Get number in KB/s of all active downloads.
    /// </summary>
    public double GetTotalSpeed()
    {
        // Sums GetRate() over Working tasks only. For example, two Working tasks at 120.5 and 30 plus
        // one Paused task give 150.5.
        double total = 0;
        // When a debugger is attached, the method name plus a looked-up suffix is written to the
        // console before and after the locked section. The same pattern recurs in the other list
        // methods.
        if (System.Diagnostics.Debugger.IsAttached)
        {
            Console.WriteLine(new StackTrace(new StackFrame(true)).GetFrame(0).GetMethod().Name + StringResources.LookupString(1477050714));
        }
        int i;
        // The reader lock lets several readers run together while keeping writers from changing
        // the list during the loop.
        using (AcquireLock(false, null))
        {
            for (i = 0; i < GetReadOnlyItems().Count; i++)
            {
                if (GetReadOnlyItems()[i].GetState() == MyDownloader.Core.DownloaderState.Working)
                {
                    total += GetReadOnlyItems()[i].GetRate();
                }
            }
        }
        if (System.Diagnostics.Debugger.IsAttached)
        {
            Console.WriteLine(new StackTrace(new StackFrame(true)).GetFrame(0).GetMethod().Name + StringResources.LookupString(1477050711));
        }
        return total;
    }

    public int GetCount()
    {
        return count;
    }

    /// <summary>
    /// OnDownloaderStateChanged event handler
    /// </summary>
    /// <param name="sender">Sender</param>
    /// <param name="e">Event args</param>
    private void OnDownloaderStateChanged(object sender, EventArgs e)
    {
        // listChanged is raised on every state change. An end state then goes through
        // OnItemCompleted, which raises listChanged a second time. EndedWithError counts as
        // completed, the same as Ended.
        RaiseListChanged(true);
        if (((DownloadTask)sender).GetState() == MyDownloader.Core.DownloaderState.Ended || ((DownloadTask)sender).GetState() == MyDownloader.Core.DownloaderState.EndedWithError)
        {
            OnItemCompleted((DownloadTask)sender);
        }
    }

    /// <summary>
    /// Acquire a disposable reader/writer lock
    /// </summary>
    public IDisposable AcquireLock(bool write, StackTrace trace)
    {
        // The call blocks until the lock is granted. The returned object must be disposed,
        // normally by a using block, to release the lock.
        if (write)
        {
            return guard.AcquireWriteLock();
        }
        else
        {
            return guard.AcquireReadLock();
        }
    }

    /// <summary>
    /// Remove a specific downloader
    /// </summary>
    /// <param name="index">List index</param>
    public void RemoveAt(int index)
    {
        // The index is read without the lock. An index outside 0..Count-1 throws
        // ArgumentOutOfRangeException before anything is paused or removed.
        Remove(downloads[index]);
    }

    /// <summary>
    /// Remove a specific downloader
    /// </summary>
    public void Remove(DownloadTask task)
    {
        // Pause(false) runs for every other state, Working and EndedWithError included. It runs
        // before the task leaves the list and outside the writer lock.
        if (task.GetState() != MyDownloader.Core.DownloaderState.NeedToPrepare && task.GetState() != MyDownloader.Core.DownloaderState.Ended && task.GetState() != MyDownloader.Core.DownloaderState.Paused)
        {
            task.Pause(false);
        }
        if (System.Diagnostics.Debugger.IsAttached)
        {
            Console.WriteLine(new StackTrace(new StackFrame(true)).GetFrame(0).GetMethod().Name + StringResources.LookupString(1477050714));
        }
        using (AcquireLock(true, new StackTrace(new StackFrame(true))))
        {
            // A task that is not in the list is simply not found here, yet itemRemoved and
            // listChanged still fire below.
            downloads.Remove(task);
        }
        if (System.Diagnostics.Debugger.IsAttached)
        {
            Console.WriteLine(new StackTrace(new StackFrame(true)).GetFrame(0).GetMethod().Name + StringResources.LookupString(1477050711));
        }
        // Events fire after the lock is released. OnItemRemoved already raises listChanged, so one
        // Remove call gives two listChanged events.
        OnItemRemoved(task);
        RaiseListChanged(true);
    }

    /// <summary>
    /// Remove all completed downloads
    /// </summary>
    public void RemoveEnded()
    {
        if (System.Diagnostics.Debugger.IsAttached)
        {
            Console.WriteLine(new StackTrace(new StackFrame(true)).GetFrame(0).GetMethod().Name + StringResources.LookupString(1477050714));
        }
        int i;
        DownloadTask task;
        using (AcquireLock(true, new StackTrace(new StackFrame(true))))
        {
            // Walking backwards keeps the remaining indexes valid after each RemoveAt. For
            // example, [Ended, Working, Ended] loses index 2, then index 0, leaving [Working].
            for (i = downloads.Count - 1; i >= 0; i--)
            {
                if (downloads[i].GetState() == MyDownloader.Core.DownloaderState.Ended)
                {
                    task = downloads[i];
                    downloads.RemoveAt(i);
                    // Handlers for itemRemoved and listChanged run here while the writer lock is
                    // still held, so other threads calling AcquireLock wait until the loop ends.
                    OnItemRemoved(task);
                }
            }
        }
        if (System.Diagnostics.Debugger.IsAttached)
        {
            Console.WriteLine(new StackTrace(new StackFrame(true)).GetFrame(0).GetMethod().Name + StringResources.LookupString(1477050711));
        }
        // Raised even when no task was removed.
        RaiseListChanged(true);
    }

    /// <summary>
    /// Stop all downloads
    /// </summary>
    public void PauseAll(bool flag)
    {
        if (System.Diagnostics.Debugger.IsAttached)
        {
            Console.WriteLine(new StackTrace(new StackFrame(true)).GetFrame(0).GetMethod().Name + StringResources.LookupString(1477050714));
        }
        int i;
        // For each task, sets a display text from its file name or host, then calls Pause(false) on
        // the task.
        string name = string.Empty;
        Uri uri;
        string fileName;
        // Only a reader lock is taken. The tasks are paused inside it, but the list itself is not
        // changed.
        using (AcquireLock(false, null))
        {
            for (i = 0; i < GetReadOnlyItems().Count; i++)
            {
                // Reset on each pass so that a failure for one task doesn't show the previous
                // task's text.
                name = string.Empty;
                try
                {
                    // Get filename without extensions (if present) or host name
                    uri = new Uri(GetReadOnlyItems()[i].ResourceInfo.URL);
                    // The host is only a fallback. For example, if GetLocalFile() returns "C:\d\clip.mp4",
                    // the text becomes "clip"; if the name part is empty, the URL's host is used.
                    name = uri.Host;

                    fileName = System.IO.Path.GetFileNameWithoutExtension(GetReadOnlyItems()[i].GetLocalFile());
                    if (fileName.Length > 0)
                    {
                        name = fileName;
                    }
                }
                catch (Exception ex)
                {
                    // A bad URL or local path is logged and the loop goes on. name is then empty,
                    // or it is the host when only the file-name step failed.
                    StreamResolver.WriteLog(ex.ToString());
                }
                // The text goes to LoadingForm.SetSmallTextDel once per task, just before that
                // task is paused.
                MyDownloader.Core.RemoteFileInfo.LoadingForm.SetSmallTextDel(name);
                // Unlike Remove, this pauses every task whatever its state.
                GetReadOnlyItems()[i].Pause(false);
            }
        }
        if (System.Diagnostics.Debugger.IsAttached)
        {
            Console.WriteLine(new StackTrace(new StackFrame(true)).GetFrame(0).GetMethod().Name + StringResources.LookupString(1477050711));
        }
        // Passing false gives listChanged handlers the args with Flag false; passing true gives
        // them null.
        RaiseListChanged(flag);
    }

    /// <summary>
    /// Add a new download by specifiyng url and savepath
    /// </summary>
    public DownloadTask AddDownload(MyDownloader.Core.ResourceLocation location, MyDownloader.Core.ResourceLocation[] mirrors, string localFile, int segments, bool raiseFlag, bool unusedFlag, string tag, System.Type providerType, string extra, bool startImmediately, bool queued, List<string> options, string fileName)
    {
        DownloadTask task = new DownloadTask(location, mirrors, localFile, segments);
        task.Extension = tag;
        task.ProviderType = providerType;
        task.FileName = fileName;
        task.Extra = extra;
        task.StartImmediately = startImmediately;
        task.Queued = queued;
        // Only whether options is null matters. An empty list still sets HasOptions, and its items
        // are never read.
        bool hasOptions = false;
        if (options != null)
        {
            hasOptions = true;
        }
        // raiseFlag reaches itemAdded handlers as the args' Flag. If AddItem drops the task as a
        // duplicate, the new task is still returned even though it is not in the list.
        AddItem(task, raiseFlag, unusedFlag, hasOptions);
        return task;
    }

    /// <summary>
    /// Add a download that was serialized
    /// </summary>
    public DownloadTask AddVideoDownload(MyDownloader.Core.ResourceLocation location, MyDownloader.Core.ResourceLocation[] mirrors, string localFile, List<MirrorSource> sources, MyDownloader.Core.RemoteFileInfo remoteInfo, int segments, DateTime createdAt, string tag, bool allowStreaming, bool streaming, string unusedText, MyDownloader.Core.DownloaderState firstState, MyDownloader.Core.DownloaderState state, bool startImmediately, bool queued, int optionV)
    {
        // Without the video extension, without a location, or without a handler for the URL,
        // nothing is added and null is returned.
        MyDownloader.Extension.Video.VideoDownloadExtension videoExtension = (MyDownloader.Extension.Video.VideoDownloadExtension)SessionHolder.GetInstance().GetState().GetExtensionByType(typeof(MyDownloader.Extension.Video.VideoDownloadExtension));

        ResourceHandler handler = null;
        if (videoExtension != null)
        {
            if (location != null)
            {
                handler = videoExtension.GetHandlerByURL(location.URL);
            }
        }

        if (handler == null)
            return null;

        // This writes into the caller's location object: the handler's target type, by its
        // assembly-qualified name, is stored before the task is built from it.
        location.ProtocolProviderType = handler.GetTargetType().AssemblyQualifiedName;
        DownloadTask task = new DownloadTask(location, mirrors, localFile, sources, remoteInfo, segments, createdAt);
        task.Extension = tag;
        task.AllowStreaming = allowStreaming;
        task.Streaming = streaming;
        // firstState is passed to RestoreState and state to SetConvertState, in that order, before
        // the task joins the list.
        task.RestoreState(firstState);
        task.SetConvertState(state);
        task.ProviderType = handler.GetTargetType();
        task.StartImmediately = startImmediately;
        task.Queued = queued;
        task.OptionV = optionV;

        // Streaming is kept only when AllowStreaming is set. With it false and streaming true,
        // Streaming ends up false.
        if (!task.AllowStreaming)
        {
            if (streaming)
            {
                task.Streaming = false;
            }
        }

        AddItem(task, false, false, false);
        // A task restored in Converting is started as soon as it joins the list; tasks in other
        // states wait for a later start.
        if (state == MyDownloader.Core.DownloaderState.Converting)
        {
            task.Start(true, false);
        }
        return task;
    }

    /// <summary>
    /// Add a new download
    /// </summary>
    public void AddItem(DownloadTask task, bool raiseFlag, bool unusedFlag, bool hasOptions)
    {
        // The state handler and HasOptions are set before the duplicate check, so a task that is
        // then dropped still has them.
        task.AddStateChangedHandler(new EventHandler(OnDownloaderStateChanged));
        task.HasOptions = hasOptions;

        bool duplicate = false;
        // A task counts as a duplicate only when an existing task has a list item whose sub-item 6
        // text equals the new URL, and both Extension values are non-empty and equal. A duplicate is
        // dropped without any event.
        foreach (DownloadTask existing in downloads)
        {
            if (existing.ListItem != null)
            {
                CustomListItem item = existing.ListItem;
                // Sub-item 6 is cast to TextSubItem, so a sub-item of any other type throws
                // InvalidCastException.
                TextSubItem urlItem = (TextSubItem)(item.SubItems[6]);
                DownloadTask added = task;
                // Tasks with no ListItem are never matched. For example, the same URL with
                // Extension "mp4" on both tasks is a duplicate, but the same URL with one
                // Extension empty is not.
                if (urlItem.Text == added.ResourceInfo.URL)
                {
                    if (added.Extension != null && existing.Extension != null && added.Extension.Length > 0 && existing.Extension.Length > 0)
                    {
                        if (added.Extension == existing.Extension)
                        {
                            duplicate = true;
                            break;
                        }
                    }
                }
            }
        }

        if (duplicate)
        {
            return;
        }

        // Appended at the end, so the new task's index equals the old Count.
        downloads.Add(task);

        OnItemAdded(task, raiseFlag);
    }

    /// <summary>
    /// This methods need to be synchronized (acquiring a writer lock should be enought)
    /// </summary>
    public void NotifyCountIncreased()
    {
        // Each call moves the counter by one and raises countIncreased.
        count++;
        if (countIncreased != null)
        {
            countIncreased.Invoke(this, EventArgs.Empty);
        }
    }

    public void NotifyCountDecreased()
    {
        // Nothing keeps count from going below zero, and countDecreased fires on every call.
        count--;
        if (countDecreased != null)
        {
            countDecreased.Invoke(this, EventArgs.Empty);
        }
    }

    public void ScanHosts(HostScanPlugin plugin, string url)
    {
        // host stays empty when the url can't be parsed (the exception is logged) or has no host
        // part, and in that case the hosts list is not touched.
        string host = string.Empty;
        try
        {
            Uri uri = new Uri(url);
            if (uri.Host.Length > 0)
            {
                host = uri.Host;
            }
        }
        catch (Exception ex)
        {
            StreamResolver.WriteLog(ex.ToString());
        }
        if (host.Length > 0)
        {
            lock (hosts)
            {
                foreach (HostEntry entry in hosts)
                {
                }
            }
        }
    }

    protected void OnItemCompleted(DownloadTask task)
    {
        if (itemCompleted != null)
        {
            // These args carry the task with Flag false, and listChanged follows every completion.
            itemCompleted(this, new DownloadEventArgs(task));
        }
        RaiseListChanged(true);
    }

    protected void OnItemAdded(DownloadTask task, bool flag)
    {
        if (itemAdded != null)
        {
            // flag comes from AddItem's raiseFlag; AddVideoDownload always passes false.
            itemAdded(this, new DownloadEventArgs(task, flag));
        }
        RaiseListChanged(true);
    }

    protected void OnItemRemoved(DownloadTask task)
    {
        if (itemRemoved != null)
        {
            itemRemoved(this, new DownloadEventArgs(task));
        }
        RaiseListChanged(true);
    }

    /// <summary>
    /// Move a downloader in the download list
    /// </summary>
    public void MoveItem(int index, bool down)
    {
        // Moving down swaps index with index+1, and moving up swaps it with index-1. Example:
        // [A,B,C] with MoveItem(1, true) calls SwapWithPrevious(2) and gives [A,C,B]; MoveItem(1,
        // false) gives [B,A,C].
        if (down)
        {
            SwapWithPrevious(index + 1);
            return;
        }
        SwapWithPrevious(index);
    }

    private void SwapWithPrevious(int index)
    {
        // This only writes a looked-up message and does not return. Valid indexes run from 1 to
        // Count-1, because both index and index-1 are read below.
        if (downloads.Count <= index)
            Console.Write(StringResources.LookupString(1477080935));
        if (System.Diagnostics.Debugger.IsAttached)
        {
            Console.WriteLine(new StackTrace(new StackFrame(true)).GetFrame(0).GetMethod().Name + StringResources.LookupString(1477050714));
        }
        // No event is raised for a move, so listeners see the new order only through later events
        // or reads.
        using (GetInstance().AcquireLock(true, new StackTrace(new StackFrame(true))))
        {
            // Both tasks are read before either removal. Removing index first, then index-1, keeps
            // the positions right, and the two inserts put the tasks back in swapped order.
            DownloadTask current = downloads[index];
            DownloadTask previous = downloads[index - 1];
            downloads.RemoveAt(index);
            downloads.RemoveAt(index - 1);
            downloads.Insert(index - 1, current);
            downloads.Insert(index, previous);
        }
        if (System.Diagnostics.Debugger.IsAttached)
        {
            Console.WriteLine(new StackTrace(new StackFrame(true)).GetFrame(0).GetMethod().Name + StringResources.LookupString(1477050711));
        }
    }

    public struct HostEntry
    {
        public string Host;
        public int Position;
    }
}
