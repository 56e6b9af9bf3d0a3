/*
 * Abstract HTTP protocol provider for video sites: each subclass turns a page URL into the real
 * media location through ResolveVideoURL. GetFileInfo downloads the page, resolves it, and stores
 * the result in currentLocation; CreateStream then reads from that stored location. The size and
 * range support come either from a header probe, when the resolved location carries extra headers,
 * or from a direct web request. Initialize hooks each task's download-finished event to
 * DownloadQueue.PrepareDownload. BuildFileName builds a file name from the resolved title.
 */
using System;
using System.Text.RegularExpressions;
using System.IO;
using System.Net.Sockets;
using System.Net;
using System.Threading;
using MyDownloader.Core;
using System.Web;
using System.Windows.Forms;
using MyDownloader.Extension.Protocols;

/// <summary>
/// This is the base extension that handle site videos
/// </summary>
public abstract class ProtocolPlugin : HttpProtocolProvider
{
    /// <summary>
    /// Guards sessionLog, which all instances of all subclasses share.
    /// </summary>
    public static Object syncRoot = new Object();
    /// <summary>
    /// Grows by one entry for each size read in the header branch of GetFileInfo, built from the
    /// URL, the size and looked-up separators.
    /// </summary>
    public static string sessionLog = string.Empty;

    /// <summary>
    /// Set by GetFileInfo and BuildFileName and read by CreateStream. There is one value per plugin
    /// instance, so each resolve replaces the previous one.
    /// </summary>
    private ResourceLocation currentLocation;

    /// <summary>
    /// Handle a extended event by preparing the download.
    /// </summary>
    private void OnDownloadEvent(object sender, EventArgs e)
    {
        DownloadTask task = (DownloadTask)sender;
        // sender must be the DownloadTask that Initialize attached this handler to; any other type
        // throws InvalidCastException.
        DownloadQueue.PrepareDownload(task);
    }

    #region ProtocolProvider Members

    /// <summary>
    /// Initialize the download by adding the handler for the intercept
    /// </summary>
    public override void Initialize(DownloadTask task)
    {
        base.Initialize(task);
        // Runs after the base setup. Each Initialize call on the same task attaches one more
        // handler.
        task.AddDownloadFinishedHandler(new EventHandler(OnDownloadEvent));
    }

    /// <summary>
    /// Create a stream where you can read the file.
    /// </summary>
    /// <param name="location">URL</param>
    /// <param name="initialPosition">Initial position</param>
    /// <param name="endPosition">length</param>
    /// <returns>Stream</returns>
    public override Stream CreateStream(ResourceLocation location, long initialPosition, long endPosition, ref TcpClient client, DownloadTask task)
    {
        ResourceLocation previous = null;
        // A location without AdditionalResourceInfo is used as given for this call.
        // currentLocation is restored afterwards only when it held a value, so a null
        // currentLocation stays set to location. In other cases the resolved location is used, or
        // location when nothing was resolved.
        if (location != null)
        {
            if (location.AdditionalResourceInfo == null)
            {
                previous = currentLocation;
                currentLocation = location;
            }
        }
        Stream stream = base.CreateStream(currentLocation ?? location, initialPosition, endPosition, ref client, task);
        if (previous != null)
        {
            currentLocation = previous;
        }
        return stream;
    }

    /// <summary>
    /// Get information about the file
    /// </summary>
    /// <param name="location">URL</param>
    /// <param name="stream">A initial stream</param>
    /// <param name="task">Associed downloader</param>
    /// <returns>File information</returns>
    public override RemoteFileInfo GetFileInfo(ResourceLocation location, out Stream stream, DownloadTask task)
    {
        stream = null;
        // Cleared first so that an earlier resolve can't remain. When ResolveVideoURL returns
        // null, the page URL itself is used.
        currentLocation = null;
        string title;
        string page = DownloadPage(location);
        currentLocation = ResolveVideoURL(location.URL, page, out title, string.Empty);

        if (currentLocation == null)
        {
            currentLocation = location;
        }

        // Locations that carry extra headers are probed through GetResourceHeaders; all others go
        // through a direct web request in the else branch.
        if (currentLocation.AdditionalResourceInfo != null &&
            currentLocation.AdditionalResourceInfo.HEADERS != null &&
            currentLocation.AdditionalResourceInfo.HEADERS.Length > 0)
        {
            string rawHeaders = string.Empty;
            // location is passed by ref, so the helper may replace it, and the log line below then
            // uses the replaced location.
            if (StreamResolver.DownloadHelpers.GetResourceHeaders(currentLocation.AdditionalResourceInfo.URL, currentLocation.AdditionalResourceInfo.HEADERS, ref rawHeaders, ref location, task))
            {
                StreamResolver.DownloadHelpers.HeaderSet headerSet = new StreamResolver.DownloadHelpers.HeaderSet(rawHeaders);

                if (headerSet.Valid())
                {
                    string value = string.Empty;

                    RemoteFileInfo info = new RemoteFileInfo();

                    if (headerSet.GetHeaderValue(StringResources.LookupString(1477068063), ref value))
                    {
                        // The match is exact and case-sensitive here, whereas the request branch
                        // compares without case. A missing header also leaves AcceptRanges false.
                        if (value == StringResources.LookupString(1477068067))
                        {
                            info.AcceptRanges = true;
                        }
                        else
                        {
                            info.AcceptRanges = false;
                        }
                    }
                    else
                    {
                        info.AcceptRanges = false;
                    }

                    if (headerSet.GetHeaderValue(StringResources.LookupString(1477068095), ref value))
                    {
                        // Int64.Parse throws FormatException on a non-numeric value. Without this
                        // header, the method falls through to the exception at the end.
                        info.FileSize = Int64.Parse(value);
                        lock (syncRoot)
                        {
                            sessionLog += location.URL + StringResources.LookupString(1477067561) + info.FileSize + StringResources.LookupString(1477056166);
                        }
                        return info;
                    }
                }
            }
        }
        else
        {
            WebRequest request = null;
            if (currentLocation.AdditionalResourceInfo != null && currentLocation.AdditionalResourceInfo.URL != null && currentLocation.AdditionalResourceInfo.URL.Length > 0)
            {
                request = CreateRequest(currentLocation.AdditionalResourceInfo);
            }
            else
            {
                request = CreateRequest(currentLocation);
            }
            // The timeout is 2000 ms. GetResponse throws WebException on a timeout or an error
            // status, and that exception leaves this method.
            request.Timeout = 2000;


            HttpWebResponse response = (HttpWebResponse)request.GetResponse();
            try
            {
                RemoteFileInfo info = new RemoteFileInfo();
                // ContentLength is -1 when the response gives no length.
                info.FileSize = response.ContentLength;
                info.AcceptRanges = string.Compare(response.Headers[StringResources.LookupString(1477068063)], StringResources.LookupString(1477068067), true) == 0;

                // The final response URI, after any redirects, overwrites the URL that was
                // requested. In that case stream stays null.
                if (response.ResponseUri != null)
                {
                    if (currentLocation.AdditionalResourceInfo != null && currentLocation.AdditionalResourceInfo.URL != null && currentLocation.AdditionalResourceInfo.URL.Length > 0)
                    {
                        currentLocation.AdditionalResourceInfo.URL = response.ResponseUri.OriginalString;
                    }
                    else
                    {
                        currentLocation.URL = response.ResponseUri.OriginalString;
                    }
                }
                else
                {
                    stream = response.GetResponseStream();
                }
                return info;
            }
            finally
            {
                if (response != null)
                    response.Dispose();
            }
        }
        // Reached only from the header branch, when the headers can't be fetched, aren't valid, or
        // lack the size header.
        throw new Exception(StringResources.LookupString(1477067555));
    }

    #endregion

    /// <summary>
    /// Abstact methods
    /// </summary>
    public abstract ResourceLocation ResolveVideoURL(string url, string pageData, out string videoTitle, string cookies);

    public abstract string GetSiteName();

    private string DownloadPage(ResourceLocation location)
    {
        return StreamResolver.DownloadHelpers.GetPageContent(location.URL, string.Empty, false);
    }

    public string BuildFileName(ResourceLocation location)
    {
        string page = DownloadPage(location);
        string title;

        // Resolving here also sets currentLocation, in the same way as GetFileInfo.
        currentLocation = ResolveVideoURL(location.URL, page, out title, string.Empty);

        if (currentLocation == null)
        {
            currentLocation = location;
        }

        // URL decoding runs before HTML decoding. For example, "%26amp%3B" becomes "&amp;" and
        // then "&".
        title = HttpUtility.UrlDecode(title);
        title = HttpUtility.HtmlDecode(title);
        // Both arguments are looked-up strings, and the second one is also the replacement at the
        // last step.
        title = title.Replace(StringResources.LookupString(1477067739), StringResources.LookupString(1477067735));

        string cleaned = title;
        // The pattern is a looked-up format string filled with the escaped invalid file-name and
        // path characters; every match is removed.
        Regex invalidChars = new Regex(String.Format(StringResources.LookupString(1477067759), Regex.Escape(new String(Path.GetInvalidFileNameChars()) + new String(Path.GetInvalidPathChars()))));
        cleaned = invalidChars.Replace(cleaned, String.Empty);
        title = cleaned;
        Regex finalPattern = new Regex(StringResources.LookupString(1477067771));
        title = finalPattern.Replace(title, StringResources.LookupString(1477067735));
        return title;
    }


    public abstract ResourceLocation ResolveVideoURL2(string url, string pageData, string cookies);

    public abstract bool OldType();
}
