using System;
using System.IO;
using System.Net.Sockets;
using MyDownloader.Core;
using MyDownloader.Extension.Protocols;
using Xunit;

namespace Downloader.Tests
{
    public class HttpProviderTests
    {
        /// <summary>
        /// Reads the inclusive range start..end through the provider's ranged stream. The loop
        /// stops early at end of stream, so a short body leaves zeros at the tail of the buffer.
        /// </summary>
        private static byte[] ReadRange(HttpProtocolProvider provider, ResourceLocation location, long start, long end)
        {
            TcpClient tcp = null;
            using (Stream stream = provider.CreateStream(location, start, end, ref tcp, null))
            {
                // Both ends are inclusive, so 100..149 needs 50 bytes.
                byte[] buffer = new byte[end - start + 1];
                int total = 0, read;
                while (total < buffer.Length && (read = stream.Read(buffer, total, buffer.Length - total)) > 0)
                {
                    total += read;
                }
                // CreateStream may hand back the TcpClient it opened; it is closed here once the
                // bytes are read.
                if (tcp != null) tcp.Close();
                return buffer;
            }
        }

        [Fact]
        public void SizeAndRangeThroughTheRawHeaderBlock()
        {
            using (TestServer server = new TestServer(5000))
            {
                Uri uri = new Uri(server.Url);
                ResourceLocation location = new ResourceLocation { URL = "http://127.0.0.1/page" };
                // The outer URL does not carry the test server's port. The size and range checks
                // can only pass if the request goes out through this raw header block and the URL
                // beside it.
                location.AdditionalResourceInfo = new ResourceLocation { URL = server.Url, HEADERS = "GET " + uri.PathAndQuery + " HTTP/1.1\r\nHost: " + uri.Authority + "\r\nConnection: close\r\n" };
                HttpProtocolProvider provider = new HttpProtocolProvider();
                Stream stream;

                RemoteFileInfo info = provider.GetFileInfo(location, out stream, null);

                Assert.Equal(5000, info.FileSize);
                Assert.True(info.AcceptRanges);
                Assert.Equal(new ArraySegment<byte>(server.Body, 100, 50), ReadRange(provider, location, 100, 149));
                Assert.Equal("bytes=100-149", server.LastRange);
            }
        }

        [Fact]
        public void SizeAndRangeThroughAWebRequest()
        {
            using (TestServer server = new TestServer(5000))
            {
                ResourceLocation location = ResourceLocation.FromURL(server.Url, null);
                HttpProtocolProvider provider = new HttpProtocolProvider();
                Stream stream;

                RemoteFileInfo info = provider.GetFileInfo(location, out stream, null);
                // The stream returned with the file info is closed before the ranged reads open
                // their own streams.
                stream.Close();

                Assert.Equal(5000, info.FileSize);
                Assert.Equal(new ArraySegment<byte>(server.Body, 4000, 1000), ReadRange(provider, location, 4000, 4999));
                Assert.Equal("bytes=4000-4999", server.LastRange);
                // 3000000000 does not fit in an int and lies past the 5000-byte body. The server
                // answers 416, which surfaces as a WebException. LastRange shows the offset was
                // sent in full.
                Assert.Throws<System.Net.WebException>(() => ReadRange(provider, location, 3000000000, 3000000099));
                Assert.Equal("bytes=3000000000-3000000099", server.LastRange);
            }
        }
    }
}
