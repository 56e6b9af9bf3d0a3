/*
 * Resolves a page address to a direct media location, a URL plus request headers, for the
 * downloader. ResolveResource first tries the matching handler from the video extension. Failing
 * that, it takes one of five request slots, checks ResourceCache, and runs an external helper
 * process whose standard output is searched by regular expression for the URL and headers. When
 * the first pass goes to the proxy form of the address and finds nothing, it makes a second pass
 * with the plain address. Shared flags, the slot count and the cache are guarded by StateLock and
 * CacheLock, while NativeBrowserBridge drives a native library bound at run time through the
 * kernel32 imports. DownloadHelpers.HeaderSet parses and rebuilds HTTP message heads.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;
using System.Windows.Forms;

using MyDownloader.Core;
using MyDownloader.Extension.Video;

public static partial class StreamResolver
{
    /// <summary>
    /// kernel32 entry points used by NativeBrowserBridge to load its native library by file name
    /// (the ANSI form), look up each export by name and unload it; LoadLibrary gives IntPtr.Zero on
    /// failure, and GetProcAddress then finds nothing.
    /// </summary>
    [DllImport("kernel32.dll", EntryPoint = "LoadLibraryA")]
    public static extern IntPtr LoadLibrary(string fileName);

    [DllImport("kernel32.dll", EntryPoint = "GetProcAddress")]
    public static extern IntPtr GetProcAddress(IntPtr module, string procName);

    [DllImport("kernel32.dll", EntryPoint = "FreeLibrary")]
    public static extern Boolean FreeLibrary(IntPtr hModule);

    /// <summary>
    /// Serializes appends in WriteLog, so lines from concurrent callers never share one open
    /// writer.
    /// </summary>
    public static object LogLock = new Object();
    /// <summary>
    /// Base part spliced between looked-up strings to form the proxy address in ResolveResource and
    /// ResolveLocation, and the extra address passed to the helper.
    /// </summary>
    public static string ProxyBaseUrl = StringResources.LookupString(1477079086);
    /// <summary>
    /// Guards IsRunning and IsFinished; read and write those two only through the accessor methods
    /// below.
    /// </summary>
    static object StateLock = new Object();
    /// <summary>
    /// Dereferenced by ExitWhenDone without a null check, so it must hold a started process before
    /// that call.
    /// </summary>
    static Process HelperProcess = null;
    /// <summary>
    /// Cleared by StopRunning; while it is set, ResolveResource keeps waiting on its helper and
    /// ExitWhenDone keeps polling.
    /// </summary>
    public static bool IsRunning = true;
    public static bool Enabled = true;
    public static Object CacheLock = new Object();
    public static List<NameValue> HeaderPairs = new List<NameValue>();
    /// <summary>
    /// Once set by SetFinished, shutdown paths end the process without showing their message box.
    /// </summary>
    public static bool IsFinished = false;
    public static bool UseCache = true;

    public static NativeBrowserBridge Bridge = null;
    /// <summary>
    /// Results keyed by the address sent to the helper; ResolveResource removes any entry with the
    /// same Url before adding, so each key appears at most once. Access only under CacheLock.
    /// </summary>
    public static List<CachedResource> ResourceCache = new List<CachedResource>();
    /// <summary>
    /// Number of ResolveResource calls holding a slot, raised by WaitForSlot and lowered by
    /// ReleaseSlot, both under CacheLock; WaitForSlot never raises it past 5.
    /// </summary>
    public static int ActiveRequests = 0;
    public static ResolverSettings Settings = null;
    public static Object ProcessLock = new Object();
    public static bool Verbose = true;
    /// <summary>
    /// Set under DownloadQueue.ListLock the first time ResolveResource runs, so SeedKnownSites runs
    /// once per process.
    /// </summary>
    public static bool Initialized = false;

    /// <summary>
    /// Writes only when a given switch is on the command line, opening the file in append mode on
    /// each call and closing it again; the message is framed by the same marker on both sides. Any
    /// failure, such as a locked file, is swallowed, so logging never throws into callers.
    /// </summary>
    public static void WriteLog(string message)
    {
        try
        {
            if (HasCommandLineArg(StringResources.LookupString(1477079242)) == true)
            {
                lock (LogLock)
                {
                    StreamWriter sw;
                    sw = new StreamWriter(StringResources.LookupString(1477079257), true);
                    sw.WriteLine(StringResources.LookupString(1477079274) + message + StringResources.LookupString(1477079274));
                    sw.Close();
                }
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// Compares each argument exactly and case-sensitively, element 0 (the program path) included;
    /// a switch that only begins with name, or differs in case, does not count.
    /// </summary>
    public static bool HasCommandLineArg(string name)
    {
        bool rc = false;
        string[] args = Environment.GetCommandLineArgs();
        if (args != null)
        {
            if (args.Length > 0)
            {
                foreach (string arg in args)
                {
                    if (arg == name)
                    {
                        rc = true;
                        break;
                    }
                }
            }
        }
        return rc;
    }

    /// <summary>
    /// Replaces each '\n' not preceded by '\r' with a looked-up string and copies every other
    /// character, then writes the result back through text. For "a\nb", the '\n' at index 1 follows
    /// 'a' and is replaced, while "a\r\nb" comes out unchanged; a '\n' at index 0 is kept as it is
    /// because of the idx &gt; 0 test.
    /// </summary>
    public static void NormalizeNewlines(ref string text)
    {
        string nouveau=string.Empty;
        for (int idx = 0; idx < text.Length; idx++)
        {
            if (text[idx] == '\n' && idx > 0)
            {
                if (text[idx - 1] != '\r')
                {
                    nouveau += StringResources.LookupString(1477080183);
                    continue;
                }
            }
            nouveau += text[idx];
        }
        text = nouveau;
    }
    /// <summary>
    /// Polls HelperProcess every 100 ms until it exits or StopRunning is called. It then shows a
    /// message unless SetFinished was called and kills the current process, so it does not return.
    /// </summary>
    public static void ExitWhenDone()
    {
        do
        {
        }
        while (HelperProcess.WaitForExit(100) != true && GetIsRunning() == true);
        if (GetIsFinished() == false)
        {
            MessageBox.Show(StringResources.LookupString(1477079783));
        }
        Process.GetCurrentProcess().Kill();
    }
    /// <summary>
    /// The accessors take StateLock through Monitor, so each read or write of a flag is seen
    /// consistently across threads.
    /// </summary>
    public static bool GetIsFinished()
    {
        Monitor.Enter(StateLock);
        bool rc = IsFinished;
        Monitor.Exit(StateLock);
        return rc;
    }
    public static void SetFinished()
    {
        Monitor.Enter(StateLock);
        IsFinished = true;
        Monitor.Exit(StateLock);
    }
    public static bool GetIsRunning()
    {
        Monitor.Enter(StateLock);
        bool rc = IsRunning;
        Monitor.Exit(StateLock);
        return rc;
    }
    public static void StopRunning()
    {
        Monitor.Enter(StateLock);
        IsRunning = false;
        Monitor.Exit(StateLock);
    }
    /// <summary>
    /// A counting gate on CacheLock: up to five callers pass at once and the rest retry every 500
    /// ms. Each return must be matched by one ReleaseSlot call, as the finally block in
    /// ResolveResource does.
    /// </summary>
    public static void WaitForSlot()
    {
        bool slotsFull = false;
        while (true)
        {
            lock (CacheLock)
            {
                if (ActiveRequests < 5)
                {
                    ActiveRequests++;
                    break;
                }
                // Reached only when all five slots are taken; the lock is released before sleeping
                // so ReleaseSlot can run meanwhile.
                slotsFull = true;
            }
            if (slotsFull == true)
            {
                Thread.Sleep(500);
            }
        }
    }
    /// <summary>
    /// Does not check the count, so it must only follow a WaitForSlot that returned, or the count
    /// drifts below the number of slots really in use.
    /// </summary>
    public static void ReleaseSlot()
    {
        lock (CacheLock)
        {
            ActiveRequests--;
        }
    }
    /// <summary>
    /// Appends host rules to DownloadQueue.HostEntries, reusing one rule variable. Any field not
    /// reassigned before an Add keeps its earlier value, so each rule inherits from the one before
    /// it.
    /// </summary>
    public static void SeedKnownSites()
    {
        DownloadQueue.HostEntry rule;
        rule = new DownloadQueue.HostEntry();

        rule.Title = StringResources.LookupString(1477079176);
        rule.Host = StringResources.LookupString(1477079230);
        DownloadQueue.HostEntries.Add(rule);

        rule.Title = string.Empty;
        rule.Agent = StringResources.LookupString(1477082944);
        rule.Host = StringResources.LookupString(1477083000);
        DownloadQueue.HostEntries.Add(rule);

        // This third rule still carries the Agent set for the second one, since Agent is not reset
        // until the fifth.
        rule.Title = string.Empty;
        rule.Host = StringResources.LookupString(1477082888);
        rule.Tag = StringResources.LookupString(1477082906);
        DownloadQueue.HostEntries.Add(rule);

        // Differs from the previous rule only in Host.
        rule.Host = StringResources.LookupString(1477082900);
        DownloadQueue.HostEntries.Add(rule);

        rule.Host = StringResources.LookupString(1477082939);
        rule.Tag = string.Empty;
        rule.Agent = string.Empty;
        rule.Title = StringResources.LookupString(1477083084);
        rule.Extension = StringResources.LookupString(1477082823);
        DownloadQueue.HostEntries.Add(rule);

        // Tag is restored and Agent, Title and Extension are cleared; the last two rules differ
        // only in Host.
        rule.Tag = StringResources.LookupString(1477082906);
        rule.Agent = string.Empty;
        rule.Title = string.Empty;
        rule.Extension = string.Empty;
        rule.Host = StringResources.LookupString(1477082854);
        DownloadQueue.HostEntries.Add(rule);

        rule.Host = StringResources.LookupString(1477082763);
        DownloadQueue.HostEntries.Add(rule);
    }

    /// <summary>
    /// Returns a ResourceLocation, or null when a pass throws or when the stop or cancel checks end
    /// the retry. The steps run in order: cookie fallback, one-time seeding, the video handler,
    /// then a slot, the cache and the helper process. When background is true, a cache hit does not
    /// end the call: the helper runs again and the cache entry is refreshed.
    /// </summary>
    public static ResourceLocation ResolveResource(string url, string cookies, bool background, DownloadTask task)
    {
        // An empty cookie string falls back to the task's cookies; if cookies or task is null, the
        // exception is swallowed and cookies keeps its given value.
        try
        {
            if (cookies.Length <= 0)
            {
                cookies = task.Cookies;
            }
        }
        catch
        {
        }
        lock (DownloadQueue.ListLock)
        {
            if (Initialized == false)
            {
                Initialized = true;
                SeedKnownSites();
            }
        }

        // This path runs before a slot is taken, so it does not count against the limit of five. A
        // non-null plugin result is returned directly and is not cached.
        VideoDownloadExtension videoExtension = (VideoDownloadExtension)SessionHolder.GetInstance().GetState().GetExtensionByType(typeof(VideoDownloadExtension));
        if (videoExtension != null)
        {
            //Look in the videohandler one by one to see if the url is in any video hosting sit
            ResourceHandler handler = videoExtension.GetHandlerByURL(url);
            if (handler != null)
            {
                Type type = handler.GetTargetType();
                ProtocolPlugin instancia = (ProtocolPlugin)Activator.CreateInstance(type);
                string res = DownloadHelpers.GetPageContent(url, cookies, false);

                ResourceLocation rl = instancia.ResolveVideoURL2(url, res, string.Empty);
                if (rl != null)
                {
                    return rl;
                }
            }
        }

        // The slot taken here is released in the finally block at the end of the method on every
        // exit, the returns inside the try included.
        WaitForSlot();
        try
        {
            bool resolve = false;
            lock (CacheLock)
            {
                UseCache = false;
                if (UseCache == true)
                {
                    UseCache = false;
                    Bridge = new NativeBrowserBridge(1);
                    if (Bridge.IsReady == true)
                    {
                        ResourceLocation rl = Bridge.ResolveLocation(url, cookies);
                        return rl;
                    }
                }
                else
                {
                    // The resolving loop below runs only when resolve is true; otherwise the
                    // method falls through to return null.
                    resolve = true;
                }
            }

            string proxyUrl = string.Empty;
            // Only addresses starting with one of four looked-up prefixes get a proxy form. If the
            // query lacks the parameter, Get returns null, urlID.Length throws, and the catch logs
            // it and leaves proxyUrl empty.
            if (url.IndexOf(StringResources.LookupString(1477080042)) == 0 || url.IndexOf(StringResources.LookupString(1477079944)) == 0 || url.IndexOf(StringResources.LookupString(1477079954)) == 0 || url.IndexOf(StringResources.LookupString(1477079985)) == 0)
            {
                try
                {
                    Uri formatted = new Uri(url);
                    string urlID = HttpUtility.ParseQueryString(formatted.Query).Get(StringResources.LookupString(1477079644));
                    if (urlID.Length > 0)
                    {
                        proxyUrl = StringResources.LookupString(1477061081) + ProxyBaseUrl + StringResources.LookupString(1477079636) + urlID;
                    }
                }
                catch (Exception ex)
                {
                    WriteLog(ex.ToString());
                }
            }

            // The first pass targets proxyUrl when one was built; after a pass with no match,
            // useProxy is cleared so the next pass uses url.
            bool useProxy = proxyUrl.Length > 0;

            // With a proxy this runs at most twice, proxy first and then the plain url; without
            // one, every path out of the first pass returns or breaks.
            while (resolve == true)
            {
                int timeoutsec = 21;
                // The helper receives 1 here, since this assignment replaces the first.
                timeoutsec = 1;
                try
                {
                    ResourceLocation res = new ResourceLocation();
                    bool cached = false;
                    lock (CacheLock)
                    {
                        // The scan does not stop at a hit, so the last matching entry in list
                        // order wins. On a proxy pass, an entry for proxyUrl also counts as a hit.
                        foreach (CachedResource s in ResourceCache)
                        {
                            if (s.Url == url)
                            {
                                res = s.Location;
                                cached = true;
                            }
                            else
                            {
                                if (useProxy == true)
                                {
                                    if (s.Url == proxyUrl)
                                    {
                                        if (proxyUrl.Length > 0)
                                        {
                                            res = s.Location;
                                            cached = true;
                                        }
                                    }
                                }
                            }
                        }
                    }


                    string output = string.Empty;
                    // Only foreground calls return a cache hit directly; background calls go on to
                    // refresh it.
                    if (cached == true && background == false)
                    {
                        return res;
                    }
                    ActivityScope scope;
                    scope = new ActivityScope(ActivityKind.ProcessLaunch);
                    Process p = null;
                    // Fixed before any extension is appended, so the cache key below excludes that
                    // suffix.
                    string target = ((proxyUrl.Length > 0 && useProxy == true) ? proxyUrl : url);
                    try
                    {
                        p = new Process();
                        p.StartInfo.UseShellExecute = false;
                        p.StartInfo.CreateNoWindow = true;
                        p.StartInfo.RedirectStandardOutput = true;
                        p.StartInfo.FileName = StringResources.LookupString(1477082773);
                        p.StartInfo.Arguments = string.Empty;

                        string title = string.Empty;
                        string agent= string.Empty;
                        string mode= string.Empty;
                        string tag= string.Empty;
                        string extension= string.Empty;

                        // mode is passed by value and stays empty. A non-empty extension is
                        // appended to whichever address is in use, and that suffixed form is what
                        // the helper receives.
                        DownloadQueue.LookupHostInfo(((proxyUrl.Length > 0 && useProxy == true) ? proxyUrl : url), out title, out agent, mode, out tag, out extension);
                        if (extension.Length > 0)
                        {
                            if (proxyUrl.Length > 0 && useProxy == true)
                            {
                                proxyUrl = proxyUrl + extension;
                            }
                            else
                            {
                                url = url + extension;
                            }
                        }


                        // The fixed offset of 9 must equal the length of the prefix tested here.
                        // Whatever follows, up to the last occurrence of the closing marker, is
                        // used as a regular expression against the target. The value of its named
                        // group replaces agent, and an empty pattern or no match clears it.
                        if (agent.IndexOf(StringResources.LookupString(1477082810)) == 0)
                        {
                            try
                            {
                                agent = agent.Substring(9, agent.Length - 9);

                                if (agent.LastIndexOf(StringResources.LookupString(1477082442)) != -1)
                                {
                                    agent = agent.Substring(0, agent.LastIndexOf(StringResources.LookupString(1477082442)));
                                    if (agent.Length > 0)
                                    {
                                        Match match = Regex.Match(((proxyUrl.Length > 0 && useProxy == true) ? proxyUrl : url), agent, RegexOptions.Singleline);
                                        if (match.Success == true)
                                        {
                                            agent = match.Groups[StringResources.LookupString(1477061625)].Value;
                                        }
                                        else
                                        {
                                            agent = string.Empty;
                                        }
                                    }
                                    else
                                    {
                                        agent = string.Empty;
                                    }
                                }
                                else
                                {
                                    agent = string.Empty;
                                }
                            }
                            catch (Exception ex)
                            {
                                WriteLog(ex.ToString());
                            }
                        }
                        // Passes the target, cookies, title, agent, the timeout and an address
                        // built on ProxyBaseUrl, joined by one separator and enclosed in a
                        // delimiter. Every value except the number is URL-encoded first, so spaces
                        // and reserved characters inside it are escaped.
                        p.StartInfo.Arguments += StringResources.LookupString(1477060820) + ((proxyUrl.Length > 0 && useProxy == true) ? HttpUtility.UrlEncode(proxyUrl) : HttpUtility.UrlEncode(url)) + StringResources.LookupString(1477082434) + HttpUtility.UrlEncode(cookies) + StringResources.LookupString(1477082434) + HttpUtility.UrlEncode(title) + StringResources.LookupString(1477082434) + HttpUtility.UrlEncode(agent) + StringResources.LookupString(1477082434) + timeoutsec.ToString() + StringResources.LookupString(1477082434)  + HttpUtility.UrlEncode(StringResources.LookupString(1477061081) + ProxyBaseUrl + StringResources.LookupString(1477082460)) + StringResources.LookupString(1477060820);
                        
                        string timeoutapp = StringResources.LookupString(1477063986);
                        // The second assignment replaces the first, so only this value reaches the
                        // helper.
                        timeoutapp = StringResources.LookupString(1477061057);

                        // The helper is told its limit: 120 seconds, or 40 on a proxy pass so that
                        // the fallback pass is reached sooner.
                        int timeoutappsec = 120;
                        if (useProxy == true)
                        {
                            timeoutappsec = 40;
                        }

                        p.StartInfo.Arguments += StringResources.LookupString(1477055726) + timeoutapp + StringResources.LookupString(1477082434) + timeoutappsec.ToString() + StringResources.LookupString(1477060820);
                        // The current process id is passed to the helper as one more argument.
                        p.StartInfo.Arguments += StringResources.LookupString(1477055726) + Process.GetCurrentProcess().Id.ToString() + StringResources.LookupString(1477060820);
                        bool chklst = false;

                        lock (ProcessLock)
                        {
                        }
                        if (chklst == false)
                        {
                            // Sets the process error mode with these two flags just before the
                            // helper starts; the scope is disposed right after Start, whether or
                            // not Start throws.
                            ErrorModeScope err = new ErrorModeScope(ErrorModeScope.ErrorModes.SEM_FAILCRITICALERRORS | ErrorModeScope.ErrorModes.SEM_NOGPFAULTERRORBOX);
                            try
                            {
                                p.Start();
                            }
                            finally
                            {
                                err.Dispose();
                            }
                            // The output is read while the helper runs, so a full pipe cannot
                            // stall it.
                            System.Threading.Tasks.Task<string> reading = p.StandardOutput.ReadToEndAsync();
                            // Polls every 100 ms. The wait ends when the helper exits, StopRunning
                            // is called or the task is cancelled, or after the helper's limit plus
                            // 8 seconds: 128 s, or 48 s on a proxy pass.
                            DateTime started = DateTime.Now;
                            bool exited = false;
                            while ((DateTime.Now - started).TotalSeconds < timeoutappsec + 8)
                            {
                                if (p.WaitForExit(100) == true)
                                {
                                    exited = true;
                                    break;
                                }
                                if (GetIsRunning() == false)
                                {
                                    exited = false;
                                    break;
                                }
                                if (task != null)
                                {
                                    if (task.IsCancelled() == true)
                                    {
                                        exited = false;
                                        break;
                                    }
                                }
                            }
                            // The helper is killed only when the wait timed out while resolving
                            // was still running and the task was not cancelled; after a stop or
                            // cancel it is left running and only its handle is disposed.
                            if (GetIsRunning() == true)
                            {
                                if (task == null || task.IsCancelled() == false)
                                {
                                    if (exited == false)
                                    {
                                        if (p.HasExited == false)
                                        {
                                            try
                                            {
                                                p.Kill();
                                            }
                                            catch
                                            {
                                            }
                                        }
                                    }
                                }
                            }
                            // Standard output is used only after the helper has exited on its own.
                            if (exited == true)
                            {
                                // Result blocks until the helper closes its output, which it has
                                // done by exiting.
                                output = reading.Result;
                            }
                        }
                    }
                    finally
                    {
                        // Runs on every exit from the launch, so the activity scope and the
                        // process handle are released even when Start throws.
                        scope.Dispose();
                        if (p != null)
                            p.Dispose();
                    }

                    // Only the first match is used. Its URL is then matched against a second
                    // pattern, case-insensitively; on success, the URL becomes the concatenation
                    // of two named groups from that match.
                    MatchCollection matches = Regex.Matches(output, StringResources.LookupString(1477082467), RegexOptions.Singleline);
                    if (matches.Count >= 1)
                    {
                        res.URL = matches[0].Groups[StringResources.LookupString(1477051009)].Value;
                        Match parts = Regex.Match(res.URL, StringResources.LookupString(1477082405), RegexOptions.IgnoreCase);
                        if (parts.Success == true)
                        {
                            res.URL = parts.Groups[StringResources.LookupString(1477082508)].Value;
                            res.URL += parts.Groups[StringResources.LookupString(1477082520)].Value;
                        }
                        res.HEADERS = matches[0].Groups[StringResources.LookupString(1477079785)].Value;

                        // The entry is keyed by the target sent to the helper, before any suffix,
                        // so a proxy result is cached under proxyUrl.
                        CachedResource entry;
                        // Cookies are stored with the entry but are not compared by the cache
                        // lookup above.
                        entry.Cookies = cookies;
                        entry.Url = target;
                        entry.Location = res;
                        lock (CacheLock)
                        {
                            try
                            {
                                string key = target;
                                // Removing any entry for the same key first keeps one entry per
                                // key, so a refresh replaces the old result.
                                ResourceCache.RemoveAll(t => t.Url == key);
                            }
                            catch (Exception ex)
                            {
                                WriteLog(ex.ToString());
                            }
                            ResourceCache.Add(entry);
                        }
                        return res;
                    }
                    // With no match on a proxy pass, the loop retries with the plain url, unless a
                    // stop or cancel has come in, in which case the break leads to null.
                    if (useProxy == true)
                    {
                        useProxy = false;
                        if (GetIsRunning() == false || (task != null && task.IsCancelled() == true))
                        {
                            break;
                        }
                        continue;
                    }
                    // A pass without the proxy that finds no match returns res unchanged: a new,
                    // empty ResourceLocation, or the cached one on a background call.
                    return res;
                }
                catch (Exception ex)
                {
                    // Any exception inside a pass is logged and ends the loop, so the method
                    // returns null.
                    WriteLog(ex.ToString());
                    break;
                }
            }
        }
        catch (Exception ex)
        {
            WriteLog(ex.ToString());
        }
        finally
        {
            ReleaseSlot();
        }
        return null;
    }


    /// <summary>
    /// Tests whether the last occurrence of a looked-up marker starts exactly 23 characters before
    /// the end of the line; for a 30-character line, that means index 7. Exceptions are swallowed
    /// so the handler never throws.
    /// </summary>
    public static void OnErrorData(object sender, DataReceivedEventArgs e)
    {
        try
        {
            if (e.Data != null)
            {
                if (e.Data.Length > 0)
                {
                    if (e.Data.LastIndexOf(StringResources.LookupString(1477082515)) == e.Data.Length - 23)
                    {
                        string line = e.Data;
                    }
                }
            }
        }
        catch
        {
        }
    }

    public partial struct ErrorModeScope : IDisposable
    {
        /// <summary>
        /// The mode that was in effect before the constructor ran, as returned by SetErrorMode.
        /// </summary>
        private int previousMode;
        [DllImport("kernel32.dll", EntryPoint = "SetErrorMode")]
        private static extern int SetErrorMode(int mode);
        /// <summary>
        /// SetErrorMode replaces the process-wide error mode with the combined flags and returns
        /// the previous mode, which is kept in previousMode.
        /// </summary>
        public ErrorModeScope(ErrorModes mode)
        {
            previousMode = SetErrorMode((int)mode);
        }
    }

    /// <summary>
    /// Binds nine exports of a native library to delegates and drives it. IsReady is true only when
    /// every export was found and InitializeBridge marked the bridge started.
    /// </summary>
    public sealed class NativeBrowserBridge
    {
        public bool IsStarted;
        public bool IsDisposed;
        public Initialize InitializeCall;
        public RecvMessageFromClientcs ReceiveMessageCall;
        public SendMessageToClientcs SendMessageCall;
        public EnterM EnterCall;
        public ReleaseM ReleaseCall;
        public loadedM IsLoadedCall;
        public loadpageM LoadPageCall;
        public WaitForLoadPageM WaitForLoadPageCall;
        public WaitForUrlM WaitForUrlCall;
        public bool IsReady;
        private bool PageLoaded;
        private bool PageRequested;
        public string CurrentUrl = string.Empty;
        public string CurrentHeaders = string.Empty;
        private IntPtr LibraryHandle = IntPtr.Zero;
        private object SyncRoot = new object();

        /// <summary>
        /// mode is passed on to the native Initialize export. A missing export clears IsReady but
        /// binding goes on. If Initialize itself is missing, InitializeCall stays null, its call
        /// throws inside InitializeBridge and is logged, initResult stays 0, and the process is
        /// killed. A failed LoadLibrary gives a zero handle, so every lookup fails and the call
        /// ends the same way.
        /// </summary>
        public NativeBrowserBridge(int mode)
        {
            LibraryHandle = StreamResolver.LoadLibrary(StringResources.LookupString(1477080239));
            IsReady = true;
            IntPtr proc = IntPtr.Zero;
            proc=StreamResolver.GetProcAddress(LibraryHandle, StringResources.LookupString(1477080252));
            if (proc != IntPtr.Zero)
            {
                InitializeCall=(Initialize)Marshal.GetDelegateForFunctionPointer(proc, typeof(Initialize));
            }
            else
            {
                IsReady = false;
            }
            proc = StreamResolver.GetProcAddress(LibraryHandle, StringResources.LookupString(1477079885));
            if (proc != IntPtr.Zero)
            {
                ReceiveMessageCall=(RecvMessageFromClientcs)Marshal.GetDelegateForFunctionPointer(proc, typeof(RecvMessageFromClientcs));
            }
            else
            {
                IsReady = false;
            }
            proc = StreamResolver.GetProcAddress(LibraryHandle, StringResources.LookupString(1477079915));
            if (proc != IntPtr.Zero)
            {
                SendMessageCall=(SendMessageToClientcs)Marshal.GetDelegateForFunctionPointer(proc, typeof(SendMessageToClientcs));
            }
            else
            {
                IsReady = false;
            }
            proc = StreamResolver.GetProcAddress(LibraryHandle, StringResources.LookupString(1477079927));
            if (proc != IntPtr.Zero)
            {
                EnterCall = (EnterM)Marshal.GetDelegateForFunctionPointer(proc, typeof(EnterM));
            }
            else
            {
                IsReady = false;
            }
            proc = StreamResolver.GetProcAddress(LibraryHandle, StringResources.LookupString(1477079812));
            if (proc != IntPtr.Zero)
            {
                ReleaseCall = (ReleaseM)Marshal.GetDelegateForFunctionPointer(proc, typeof(ReleaseM));
            }
            else
            {
                IsReady = false;
            }
            proc = StreamResolver.GetProcAddress(LibraryHandle, StringResources.LookupString(1477079827));
            if (proc != IntPtr.Zero)
            {
                IsLoadedCall = (loadedM)Marshal.GetDelegateForFunctionPointer(proc, typeof(loadedM));
            }
            else
            {
                IsReady = false;
            }
            proc = StreamResolver.GetProcAddress(LibraryHandle, StringResources.LookupString(1477079841));
            if (proc != IntPtr.Zero)
            {
                LoadPageCall = (loadpageM)Marshal.GetDelegateForFunctionPointer(proc, typeof(loadpageM));
            }
            else
            {
                IsReady = false;
            }
            proc = StreamResolver.GetProcAddress(LibraryHandle, StringResources.LookupString(1477079857));
            if (proc != IntPtr.Zero)
            {
                WaitForLoadPageCall = (WaitForLoadPageM)Marshal.GetDelegateForFunctionPointer(proc, typeof(WaitForLoadPageM));
            }
            else
            {
                IsReady = false;
            }
            proc = StreamResolver.GetProcAddress(LibraryHandle, StringResources.LookupString(1477080024));
            if (proc != IntPtr.Zero)
            {
                WaitForUrlCall = (WaitForUrlM)Marshal.GetDelegateForFunctionPointer(proc, typeof(WaitForUrlM));
            }
            else
            {
                IsReady = false;
            }
            InitializeBridge(mode);
            if (IsStarted != true)
            {
                IsReady = false;
            }
        }

        /// <summary>
        /// Hands url, cookies and headers to the native load call in StringBuilder buffers. It
        /// returns true unless the call throws, for example when LoadPageCall is null. cookies is
        /// not updated from the native buffer.
        /// </summary>
        public bool TryLoadPage(string url, ref string cookies, string headers)
        {
            bool rc = false;
            PageRequested = false;
            try
            {
                StringBuilder result = new StringBuilder(url);
                StringBuilder cookieText = new StringBuilder(cookies);
                StringBuilder headerText = new StringBuilder(headers);
                LoadPageCall.Invoke(result, cookieText, headerText);
                rc = true;
            }
            catch (Exception ex)
            {
                StreamResolver.WriteLog(ex.ToString());
            }
            return rc;
        }
        /// <summary>
        /// Returns a non-null ResourceLocation on every path, with URL and HEADERS left unset when
        /// nothing was found. For the four prefixes, it first resolves the proxy form recursively
        /// and takes that result only when both URL and HEADERS are non-empty; otherwise it goes on
        /// with the original url.
        /// </summary>
        public ResourceLocation ResolveLocation(string url, string cookies)
        {
            ResourceLocation rl = new ResourceLocation();
            if (url.IndexOf(StringResources.LookupString(1477080042)) == 0 || url.IndexOf(StringResources.LookupString(1477079944)) == 0 || url.IndexOf(StringResources.LookupString(1477079954)) == 0 || url.IndexOf(StringResources.LookupString(1477079985)) == 0)
            {
                try
                {
                    Uri formatted = new Uri(url);
                    string urlID = HttpUtility.ParseQueryString(formatted.Query).Get(StringResources.LookupString(1477079644));
                    if (urlID.Length > 0)
                    {
                        string proxyUrl = StringResources.LookupString(1477061081) + StreamResolver.ProxyBaseUrl + StringResources.LookupString(1477079636) + urlID;
                        ResourceLocation resolved = ResolveLocation(proxyUrl, cookies);
                        if (resolved != null && resolved.URL != null && resolved.HEADERS != null)
                        {
                            if (resolved.URL.Length > 0 && resolved.HEADERS.Length > 0)
                            {

                                rl = resolved;
                                return rl;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    StreamResolver.WriteLog(ex.ToString());
                }
            }
            try
            {
                CurrentUrl = string.Empty;
                PageLoaded = false;
                string req = string.Empty;
                string pageUrl = string.Empty;
                string referer = string.Empty;
                string method = string.Empty;
                string postdata = string.Empty;
                string suffix = string.Empty;
                // The first out value of the host lookup is passed to the native loader as the
                // headers text; the other values are not used here.
                DownloadQueue.LookupHostInfo(url, out pageUrl, out referer, method, out postdata, out suffix);
                if (TryLoadPage(url, ref cookies, pageUrl) == true)
                {
                    // Waits up to 20 seconds for the native side to report an address, then takes
                    // the URL and headers from the first regular-expression match.
                    if (TryGetUrl(20, ref req) == true)
                    {
                        MatchCollection matches = Regex.Matches(req, StringResources.LookupString(1477079668), RegexOptions.Singleline);
                        if (matches.Count >= 1)
                        {
                            rl.URL = matches[0].Groups[StringResources.LookupString(1477051009)].Value;
                            rl.HEADERS = matches[0].Groups[StringResources.LookupString(1477079785)].Value;
                        }
                        else
                        {
                            return rl;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                StreamResolver.WriteLog(ex.ToString());
            }
            return rl;
        }

        /// <summary>
        /// Polls PageLoaded under SyncRoot every 50 ms until timeoutsec seconds have passed; the
        /// sleep happens while the lock is held, so each poll blocks other users of SyncRoot for
        /// about 50 ms.
        /// </summary>
        public bool WaitForPageLoad(int timeoutsec)
        {
            DateTime start = DateTime.Now;
            bool ret = false;
            while ((DateTime.Now - start).TotalSeconds < timeoutsec)
            {
                Monitor.Enter(SyncRoot);
                if (PageLoaded == true)
                {
                    ret = true;
                    Monitor.Exit(SyncRoot);
                    break;
                }
                else
                {
                    Thread.Sleep(50);
                }
                Monitor.Exit(SyncRoot);
            }
            return ret;
        }

        /// <summary>
        /// Gives the native call a 20000-character buffer and its capacity so it knows how much it
        /// may write; a return of 1 means success, and the buffer text becomes the result.
        /// </summary>
        public bool TryGetUrl(int timeoutsec, ref string result)
        {
            StringBuilder t = new StringBuilder(20000);
            if (WaitForUrlCall.Invoke(timeoutsec, t, t.Capacity) == 1)
            {
                result = t.ToString();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Each check of the loaded state is bracketed by EnterCall and ReleaseCall; on success,
        /// the release comes before the break, so every Enter is matched by a Release.
        /// </summary>
        public bool WaitForLoaded(int timeoutsec)
        {
            DateTime start = DateTime.Now;
            bool ret = false;
            while ((DateTime.Now - start).TotalSeconds < timeoutsec)
            {
                EnterCall.Invoke();
                if (IsLoadedCall.Invoke() == 1)
                {
                    ret = true;
                    ReleaseCall.Invoke();
                    break;
                }
                else
                {
                    Thread.Sleep(50);
                }
                ReleaseCall.Invoke();
            }
            return ret;
        }

        /// <summary>
        /// Runs the native start-up once. If Initialize does not return 1, or the page is not
        /// loaded within 25 seconds, it shows a message (unless SetFinished was called) and kills
        /// the process, so a normal return means IsStarted is set.
        /// </summary>
        public bool InitializeBridge(int mode)
        {
            if (IsStarted == false)
            {
                int initResult=0;
                try
                {
                    initResult = InitializeCall.Invoke(mode);
                }
                catch (Exception ex)
                {
                    StreamResolver.WriteLog(ex.ToString());
                }
                if (initResult != 1)
                {
                    if (StreamResolver.GetIsFinished() == false)
                    {
                        MessageBox.Show(StringResources.LookupString(1477079783));
                    }
                    Process.GetCurrentProcess().Kill();
                }

                if (WaitForLoaded(25) == false)
                {
                    if (StreamResolver.GetIsFinished() == false)
                    {
                        MessageBox.Show(StringResources.LookupString(1477079783));
                    }
                    Process.GetCurrentProcess().Kill();
                }
                IsStarted = true;
            }
            return true;
        }

        /// <summary>
        /// Zeroes the handle after freeing it, so the finalizer does not free the module a second
        /// time.
        /// </summary>
        public void Release()
        {
            if (LibraryHandle != IntPtr.Zero)
            {
                StreamResolver.FreeLibrary(LibraryHandle);
            }
            LibraryHandle = IntPtr.Zero;
        }

        ~NativeBrowserBridge()
        {
            if (LibraryHandle != IntPtr.Zero)
            {
                StreamResolver.FreeLibrary(LibraryHandle);
            }
        }

        /// <summary>
        /// The native exports use the cdecl convention; StringBuilder parameters pass writable
        /// character buffers whose capacity the callee must respect.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void EnterM();

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate int Initialize(Int32 mode);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate int RecvMessageFromClientcs(StringBuilder b, Int32 timeout, Int32 maxcount);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void ReleaseM();

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate int SendMessageToClientcs(StringBuilder b, Int32 timeout);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate int WaitForLoadPageM(Int32 timeoutsec);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate int WaitForUrlM(Int32 timeoutsec, StringBuilder url, Int32 cap);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate int loadedM();

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void loadpageM(StringBuilder url, StringBuilder cookies, StringBuilder headers);
    };

    /// <summary>
    /// One resolved result; Url is the lookup key, whether a plain address or a proxy address,
    /// without any appended extension.
    /// </summary>
    public struct CachedResource
    {
        public string Url;
        public string Cookies;
        public ResourceLocation Location;
    }

    public struct NameValue
    {
        public string Name;
        public string Value;
    }

    public sealed partial class DownloadHelpers
    {
        public DownloadHelpers()
        {
        }

        public static object HelperLock = new Object();
        public static List<HeaderPair> HeaderCache = new List<HeaderPair>();
        /// <summary>
        /// A parsed HTTP message head. StartLine holds the first line (a request line or a status
        /// line), Items the "Name: Value" lines that follow it, and Text the text of the whole head.
        /// </summary>
        public sealed class HeaderSet
        {
            /// <summary>
            /// Header names and values used with GetHeaderValue and Add; a Range value is written
            /// as "bytes=" followed by the range.
            /// </summary>
            public const string Range = "Range";
            public const string RangeFormat = "bytes=";
            public const string Accept_Ranges = "Accept-Ranges";
            public const string Accept_Ranges_Yes = "bytes";
            public const string Content_Length = "Content-Length";
            public const string Content_Type = "Content-Type";
            public const string Last_Modified = "Last-Modified";

            public string StartLine;
            public string Text;
            public List<HeaderSet.HeaderItem> Items = new List<HeaderSet.HeaderItem>();

            /// <summary>
            /// Text keeps the text as given. Lines may end in "\r\n" or "\n". Leading empty lines
            /// are skipped, the first line becomes StartLine, and parsing stops at the next empty
            /// line. Lines without a colon are ignored, and names and values are trimmed.
            /// </summary>
            public HeaderSet(string text)
            {
                // Example: "HTTP/1.1 200 OK\r\nContent-Length: 10\r\n\r\nbody" gives StartLine
                // "HTTP/1.1 200 OK" and one item, Content-Length with value "10"; the body after
                // the empty line is not parsed.
                Text = text;
                foreach (string rawLine in text.Split('\n'))
                {
                    string line = rawLine.TrimEnd('\r');
                    if (StartLine == null)
                    {
                        if (line.Length > 0)
                        {
                            StartLine = line;
                        }
                        continue;
                    }
                    if (line.Length == 0)
                    {
                        break;
                    }
                    int colon = line.IndexOf(':');
                    // colon > 0 drops lines that begin with ':'. The value keeps any later colons,
                    // so "Host: a:80" yields the value "a:80".
                    if (colon > 0)
                    {
                        HeaderItem item;
                        item.Name = line.Substring(0, colon).Trim();
                        item.Value = line.Substring(colon + 1).Trim();
                        Items.Add(item);
                    }
                }
            }

            /// <summary>
            /// True when the first line is an HTTP request line or status line, that is, when it
            /// contains "HTTP/".
            /// </summary>
            public bool Valid()
            {
                // Matches "HTTP/" anywhere in the line, so both "GET / HTTP/1.1" and "HTTP/1.1 200
                // OK" count as valid.
                return StartLine != null && StartLine.IndexOf("HTTP/", StringComparison.Ordinal) >= 0;
            }

            /// <summary>
            /// The name is compared without regard to case, and the first match wins. value is left
            /// unchanged when the header is missing.
            /// </summary>
            public bool GetHeaderValue(string name, ref string value)
            {
                foreach (HeaderItem item in Items)
                {
                    if (string.Equals(item.Name, name, StringComparison.OrdinalIgnoreCase))
                    {
                        value = item.Value;
                        return true;
                    }
                }
                return false;
            }

            /// <summary>
            /// Replaces the value of the first header with the same name (ignoring case) or appends
            /// a new one, then rebuilds Text as StartLine and one "Name: Value" line per item, each
            /// ending in "\r\n", followed by the empty line that closes the head.
            /// </summary>
            public void Add(string name, string value)
            {
                HeaderItem item;
                item.Name = name;
                item.Value = value;
                // A replaced header keeps its position in Items, but its name takes the casing
                // passed here.
                int index = Items.FindIndex(h => string.Equals(h.Name, name, StringComparison.OrdinalIgnoreCase));
                if (index >= 0)
                {
                    Items[index] = item;
                }
                else
                {
                    Items.Add(item);
                }

                StringBuilder text = new StringBuilder();
                // When StartLine is null, Append adds nothing and Text begins with a bare "\r\n".
                text.Append(StartLine).Append("\r\n");
                foreach (HeaderItem header in Items)
                {
                    text.Append(header.Name).Append(": ").Append(header.Value).Append("\r\n");
                }
                text.Append("\r\n");
                // Text is rebuilt from the parsed parts only, so any body or original line endings
                // in the text given to the constructor are dropped.
                Text = text.ToString();
            }

            /// <summary>
            /// Returns the lower-case scheme of url, for example "http" or "https". A url that is
            /// not absolute throws UriFormatException.
            /// </summary>
            public static string GetProtocol(string url)
            {
                return new Uri(url).Scheme;
            }

            public struct HeaderItem
            {
                public string Name;
                public string Value;
            }
        }
        public struct HeaderPair
        {
            public string Name;
            public string Value;
        }
    }
}
