using System;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Text;

using MyDownloader.Core;

public static partial class StreamResolver
{
    public sealed partial class DownloadHelpers
    {
        /// <summary>
        /// Fetches url with a GET and returns the body read as UTF-8. A non-empty cookies string
        /// is sent as the Cookie header. noCache adds "Cache-Control: no-cache" and
        /// "Pragma: no-cache", so the answer cannot come from a cache on the way. Any failure,
        /// including an error status, returns string.Empty, never null.
        /// </summary>
        public static string GetPageContent(string url, string cookies, bool noCache)
        {
            try
            {
                // A non-HTTP address makes this cast throw; the catch turns that into
                // string.Empty.
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                if (!string.IsNullOrEmpty(cookies))
                {
                    request.Headers[HttpRequestHeader.Cookie] = cookies;
                }
                if (noCache)
                {
                    request.Headers[HttpRequestHeader.CacheControl] = "no-cache";
                    request.Headers[HttpRequestHeader.Pragma] = "no-cache";
                }
                // GetResponse throws for an error status, which is how such answers reach the
                // catch.
                using (WebResponse response = request.GetResponse())
                using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                {
                    // Decoded as UTF-8 whatever charset the response declares.
                    return reader.ReadToEnd();
                }
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Sends the raw request head rawHeaders, unchanged apart from its closing empty line, to
        /// the host and port of url, and puts the response head, from the status line through the
        /// closing empty line, in responseHeaders. The body is not read and the connection is
        /// closed. Returns true only for a 2xx status. rl and task are not used.
        /// </summary>
        public static bool GetResourceHeaders(string url, string rawHeaders, ref string responseHeaders, ref ResourceLocation rl, DownloadTask task)
        {
            TcpClient client = new TcpClient();
            try
            {
                string head;
                using (Stream stream = SendHead(client, url, rawHeaders, out head))
                {
                    responseHeaders = head;
                    return IsSuccess(new HeaderSet(head).StartLine);
                }
            }
            catch
            {
                return false;
            }
            finally
            {
                client.Close();
            }
        }

        /// <summary>
        /// Sends rawHeaders the same way as GetResourceHeaders. The block must already carry the
        /// Range header, so start and end are not used here, and neither are rl and task.
        /// statusLine gets the response's first line. On a 2xx status the open stream is handed
        /// back positioned at the first byte of the body, in http for an http url or in https for
        /// an https url, and tcp gets the connection, which the caller must close. On any other
        /// status or failure the connection is closed and false is returned.
        /// </summary>
        public static bool DownloadPartialPage(string url, string rawHeaders, ref string statusLine, ref ResourceLocation rl, ref Stream http, ref SslStream https, long start, long end, ref TcpClient tcp, DownloadTask task)
        {
            TcpClient client = new TcpClient();
            try
            {
                string head;
                // On success the stream is not disposed here; it goes to the caller together with
                // the connection.
                Stream stream = SendHead(client, url, rawHeaders, out head);
                statusLine = new HeaderSet(head).StartLine;
                if (IsSuccess(statusLine))
                {
                    if (stream is SslStream)
                    {
                        https = (SslStream)stream;
                    }
                    else
                    {
                        http = stream;
                    }
                    tcp = client;
                    return true;
                }
            }
            catch
            {
            }
            // Reached for a non-2xx status or any exception; closing client ends the connection.
            client.Close();
            return false;
        }

        /// <summary>
        /// Connects client to url (with TLS for https), writes the request head and reads the
        /// response head byte by byte, so the returned stream stops exactly at the body.
        /// </summary>
        private static Stream SendHead(TcpClient client, string url, string rawHeaders, out string head)
        {
            Uri uri = new Uri(url);
            // uri.Port is the scheme's default, 80 or 443, when the address names none.
            client.Connect(uri.Host, uri.Port);
            Stream stream = client.GetStream();
            if (uri.Scheme == Uri.UriSchemeHttps)
            {
                // false: disposing the SslStream also closes the network stream under it.
                SslStream ssl = new SslStream(stream, false);
                // The host name is checked against the server certificate.
                ssl.AuthenticateAsClient(uri.Host);
                stream = ssl;
            }

            // Trailing CR and LF are trimmed and exactly one blank line is added, so "...Host:
            // h\r\n" becomes "...Host: h\r\n\r\n".
            byte[] request = Encoding.UTF8.GetBytes(rawHeaders.TrimEnd('\r', '\n') + "\r\n\r\n");
            stream.Write(request, 0, request.Length);
            stream.Flush();

            StringBuilder text = new StringBuilder();
            int b;
            // One byte at a time, so nothing past the head is consumed and the body stays in the
            // stream. If the stream ends first, head holds whatever arrived.
            while ((b = stream.ReadByte()) != -1)
            {
                // Each byte becomes one char, so non-ASCII header bytes are not decoded as UTF-8.
                text.Append((char)b);
                // The end of the head is tested only after a line feed, not on every byte. Bare LF
                // line ends are accepted too.
                if (b == '\n')
                {
                    string received = text.ToString();
                    if (received.EndsWith("\r\n\r\n") || received.EndsWith("\n\n"))
                    {
                        break;
                    }
                }
            }
            head = text.ToString();
            return stream;
        }

        /// <summary>
        /// True for a status line such as "HTTP/1.1 206 Partial Content" whose code is 2xx.
        /// </summary>
        private static bool IsSuccess(string statusLine)
        {
            if (statusLine == null)
            {
                return false;
            }
            // "HTTP/1.1 206 Partial Content" splits to parts[1] = "206"; a short or empty line
            // gives false.
            string[] parts = statusLine.Split(' ');
            int code;
            return parts.Length >= 2 && parts[0].StartsWith("HTTP/", StringComparison.Ordinal) && int.TryParse(parts[1], out code) && code >= 200 && code < 300;
        }
    }
}
