using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Downloader.Tests
{
    /// <summary>
    /// Serves one file on 127.0.0.1, honouring a single "bytes=a-b" range.
    /// </summary>
    public sealed class TestServer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        public readonly byte[] Body;
        public readonly string Url;
        public string LastRange;
        public int ChunkDelay;

        /// <summary>
        /// Seeding with the size makes the body the same for every server of that size.
        /// </summary>
        public TestServer(int size) : this(new byte[size])
        {
            new Random(size).NextBytes(Body);
        }

        public TestServer(byte[] body)
        {
            Body = body;
            // Binding port 0 yields a free port. It is released at once so HttpListener can take
            // it.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Url = "http://127.0.0.1:" + port + "/media/file.bin";
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        private void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                // GetContext throws once the listener is closed, which ends this thread.
                try { context = listener.GetContext(); } catch { return; }
                long start = 0, end = Body.Length - 1;
                string range = context.Request.Headers["Range"];
                // Holds the Range header of the latest request, or null when none was sent.
                LastRange = range;
                HttpListenerResponse response = context.Response;
                if (range != null)
                {
                    // Expects "bytes=start-end" or "bytes=start-". An empty end means the end of
                    // the body.
                    string[] parts = range.Substring("bytes=".Length).Split('-');
                    start = long.Parse(parts[0]);
                    if (parts[1].Length > 0) end = long.Parse(parts[1]);
                    // A start past the body gets 416 and no body, e.g. 3000000000 on 5000 bytes.
                    if (start >= Body.Length) { response.StatusCode = 416; response.Close(); continue; }
                    response.StatusCode = 206;
                    response.Headers["Content-Range"] = "bytes " + start + "-" + end + "/" + Body.Length;
                }
                response.Headers["Accept-Ranges"] = "bytes";
                response.Headers["Last-Modified"] = DateTime.UtcNow.ToString("R");
                response.ContentType = "application/octet-stream";
                // The length covers the inclusive range: 100..149 gives 50. HEAD gets the length
                // but no body.
                response.ContentLength64 = end - start + 1;
                try
                {
                    // The body is written in 64 KiB chunks, pausing ChunkDelay ms after each so
                    // tests can slow the transfer.
                    for (long at = start; context.Request.HttpMethod != "HEAD" && at <= end; at += 65536)
                    {
                        response.OutputStream.Write(Body, (int)at, (int)Math.Min(65536, end - at + 1));
                        Thread.Sleep(ChunkDelay);
                    }
                    response.Close();
                }
                catch (Exception) { }
            }
        }

        public void Dispose()
        {
            listener.Close();
        }
    }
}
