/*
 * Supplies HTTP and HTTPS streams and file metadata to the downloader by one of two routes, chosen
 * per ResourceLocation. When AdditionalResourceInfo carries both a URL and a raw header block,
 * requests go through StreamResolver.DownloadHelpers with those headers plus a Range line, and the
 * socket is handed back through the tcp ref. Otherwise a plain HttpWebRequest goes to the
 * additional URL if there is one, or else to rl.URL. GetFileInfo and CreateStream apply the same
 * route test, so a resource probed one way is downloaded the same way. The static constructor sets
 * certificate validation once for the whole application domain.
 */
using System;
using System.Net;
using System.IO;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Net.Sockets;
using System.Security.Cryptography;
using MyDownloader.Core;
using MyDownloader.Core.ProtocolProviders;
using HeaderSet = StreamResolver.DownloadHelpers.HeaderSet;

namespace MyDownloader.Extension.Protocols
{
    public class HttpProtocolProvider : ProtocolProviderBase, IStreamSource
    {
        /// <summary>
        /// ServicePointManager's callback is shared by the whole application domain, so loading
        /// this type changes certificate checks for every HttpWebRequest made there.
        /// </summary>
        static HttpProtocolProvider()
        {
            ServicePointManager.ServerCertificateValidationCallback = ValidateServerCertificate;
        }

        public HttpProtocolProvider()
        {
        }

        /// <summary>
        /// Accepts a server certificate only when the platform reports no policy errors at all,
        /// such as a name mismatch or an untrusted chain.
        /// </summary>
        private static bool ValidateServerCertificate(object sender, X509Certificate certification, X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            return sslPolicyErrors == SslPolicyErrors.None;
        }

        /// <summary>
        /// A login "CORP\jo" gives domain "CORP" and user "jo". Only the first backslash splits the
        /// login, and no credentials are set unless Authenticate is true.
        /// </summary>
        private void ApplyCredentials(HttpWebRequest request, ResourceLocation rl)
        {
            if (rl.Authenticate)
            {
                string login = rl.Login;
                string domain = string.Empty;

                int slashPos = login.IndexOf('\\');
                if (slashPos >= 0)
                {
                    domain = login.Substring(0, slashPos);
                    login = login.Substring(slashPos + 1);
                }

                NetworkCredential credentials = new NetworkCredential(login, rl.Password);
                credentials.Domain = domain;
                request.Credentials = credentials;
            }
        }

        public virtual void Initialize(DownloadTask downloader)
        {
        }

        public virtual System.IO.Stream CreateStream(ResourceLocation rl, long initialPosition, long endPosition, ref TcpClient tcp, DownloadTask task)
        {
            // The custom route needs both a non-empty URL and a non-empty header block. With only
            // the URL, the else branch still requests that URL, but with no custom headers.
            if (rl.AdditionalResourceInfo != null && rl.AdditionalResourceInfo.URL != null && rl.AdditionalResourceInfo.URL.Length > 0 && rl.AdditionalResourceInfo.HEADERS != null && rl.AdditionalResourceInfo.HEADERS.Length > 0)
            {
                HeaderSet rlHeaders = new HeaderSet(rl.AdditionalResourceInfo.HEADERS);
                if (rlHeaders.Valid())
                {
                    // Each call adds its own Range line. A start of 0 and an end of 499 gives
                    // HeaderSet.RangeFormat followed by "0-499".
                    rlHeaders.Add(HeaderSet.Range, HeaderSet.RangeFormat + initialPosition.ToString() + "-" + endPosition.ToString());
                    string _Headers = rlHeaders.Text;
                    string _StatusLine = string.Empty;
                    Stream OutHTTPStream = default(Stream);
                    SslStream OutHTTPSStream = default(SslStream);
                    TcpClient _tcp = null;

                    // DownloadPartialPage fills either the plain or the TLS stream and may update
                    // rl through its ref. The stream to return is picked by the URL's scheme
                    // below.
                    if (StreamResolver.DownloadHelpers.DownloadPartialPage(rl.AdditionalResourceInfo.URL, _Headers, ref _StatusLine, ref rl, ref OutHTTPStream, ref OutHTTPSStream, initialPosition, endPosition, ref _tcp, task))
                    {
                        Stream _stream = null;
                        // The TcpClient is passed back to the caller even when no stream ends up
                        // being chosen.
                        tcp = _tcp;
                        string protocol = HeaderSet.GetProtocol(rl.AdditionalResourceInfo.URL);
                        if (protocol == "http")
                        {
                            _stream = OutHTTPStream;
                        }
                        else if (protocol == "https")
                        {
                            _stream = OutHTTPSStream;
                        }

                        if (_stream != null)
                        {
                            return _stream;
                        }
                    }
                }

                // Reached when the headers fail validation, the helper returns false, or the
                // scheme is neither "http" nor "https".
                throw new Exception("Failed to parse additional resource location info");
            }
            else
            {
                HttpWebRequest request = null;
                if (rl.AdditionalResourceInfo != null && rl.AdditionalResourceInfo.URL != null && rl.AdditionalResourceInfo.URL.Length > 0)
                {
                    request = (HttpWebRequest)WebRequest.Create(rl.AdditionalResourceInfo.URL);
                }
                else
                {
                    request = (HttpWebRequest)WebRequest.Create(rl.URL);
                }

                ApplyCredentials(request, rl);
                // An offset of 0 sends no Range header, so the whole resource is requested even if
                // endPosition is set. An offset of 1000 with an end of 0 asks for bytes 1000
                // onward. With an end of 1999 it asks for bytes 1000 through 1999 inclusive.
                if (initialPosition != 0)
                {
                    if (endPosition == 0)
                    {
                        request.AddRange(initialPosition);
                    }
                    else
                    {
                        request.AddRange(initialPosition, endPosition);
                    }
                }

                WebResponse response = request.GetResponse();
                return response.GetResponseStream();
            }
        }

        /// <summary>
        /// Any exception on either route, including the one thrown below, is logged through
        /// StreamResolver.WriteLog and turned into a null result. Callers must therefore check for
        /// null.
        /// </summary>
        public virtual RemoteFileInfo GetFileInfo(ResourceLocation rl, out System.IO.Stream stream, DownloadTask task)
        {
            stream = null;
            try
            {
                if (rl.AdditionalResourceInfo != null && rl.AdditionalResourceInfo.URL != null && rl.AdditionalResourceInfo.URL.Length > 0 && rl.AdditionalResourceInfo.HEADERS != null && rl.AdditionalResourceInfo.HEADERS.Length > 0)
                {
                    stream = null;
                    string out_headers = string.Empty;
                    // Fetches the response headers of the additional URL using the stored request
                    // headers, and returns them as text in out_headers.
                    bool headersRead = StreamResolver.DownloadHelpers.GetResourceHeaders(rl.AdditionalResourceInfo.URL, rl.AdditionalResourceInfo.HEADERS, ref out_headers, ref rl, task);
                    if (headersRead)
                    {
                        HeaderSet rlHeaders = new HeaderSet(out_headers);
                        if (rlHeaders.Valid())
                        {
                            string value = string.Empty;
                            RemoteFileInfo rfi = new RemoteFileInfo();

                            // value is reused as the output buffer for every header lookup,
                            // so it holds only the most recently read value.
                            if (rlHeaders.GetHeaderValue(HeaderSet.Accept_Ranges, ref value) && value == HeaderSet.Accept_Ranges_Yes)
                            {
                                rfi.AcceptRanges = true;
                            }
                            else
                            {
                                rfi.AcceptRanges = false;
                            }

                            // A missing Content-Length leads to the exception below. A non-numeric
                            // value throws from long.Parse and is logged the same way.
                            if (rlHeaders.GetHeaderValue(HeaderSet.Content_Length, ref value))
                            {
                                rfi.FileSize = long.Parse(value);

                                // Content-Type and Last-Modified must both be present, yet only
                                // AcceptRanges and FileSize are filled on this route.
                                if (rlHeaders.GetHeaderValue(HeaderSet.Content_Type, ref value) && rlHeaders.GetHeaderValue(HeaderSet.Last_Modified, ref value))
                                {
                                    return rfi;
                                }
                            }
                        }
                    }
                }
                else
                {
                    HttpWebRequest request = null;
                    if (rl.AdditionalResourceInfo != null && rl.AdditionalResourceInfo.URL != null && rl.AdditionalResourceInfo.URL.Length > 0)
                    {
                        request = (HttpWebRequest)WebRequest.Create(rl.AdditionalResourceInfo.URL);
                    }
                    else
                    {
                        request = (HttpWebRequest)WebRequest.Create(rl.URL);
                    }

                    // The probe waits at most 3000 ms for a response.
                    request.Timeout = 3000;
                    ApplyCredentials(request, rl);
                    HttpWebResponse response = (HttpWebResponse)request.GetResponse();

                    RemoteFileInfo rfi = new RemoteFileInfo();
                    rfi.MimeType = response.ContentType;
                    rfi.LastModified = response.LastModified;
                    rfi.FileSize = response.ContentLength;
                    // Compares without regard to case. A missing header compares as null and
                    // leaves AcceptRanges false.
                    rfi.AcceptRanges = (string.Compare(response.Headers[HeaderSet.Accept_Ranges], HeaderSet.Accept_Ranges_Yes, true) == 0);
                    // The open response stream goes to the caller, who can read the body from it
                    // without a second request.
                    stream = response.GetResponseStream();
                    return rfi;
                }

                throw new Exception("Failed to parse additional resource location info");
            }
            catch (Exception ex)
            {
                StreamResolver.WriteLog(ex.ToString());
            }

            return null;
        }
    }
}
