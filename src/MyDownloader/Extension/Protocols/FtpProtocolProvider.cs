/*
 * Fetches FTP resources for the downloader through FtpWebRequest, in two phases. GetFileInfo sends
 * a file-size request and then a separate timestamp request, and returns no stream. CreateStream
 * later opens a download that starts at a given byte offset. ApplyCredentials runs before every
 * request, so each connection carries the same login.
 */
using System;
using System.Net;
using System.IO;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Net.Sockets;
using MyDownloader.Core;
using MyDownloader.Core.ProtocolProviders;

namespace MyDownloader.Extension.Protocols
{
    public class FtpProtocolProvider : ProtocolProviderBase, IStreamSource
    {
        public FtpProtocolProvider()
        {
        }

        /// <summary>
        /// Splits a login of the form "CORP\jo" at the first backslash into domain "CORP" and user
        /// "jo". Without a backslash the domain stays empty. Nothing is set unless Authenticate is
        /// true.
        /// </summary>
        private void ApplyCredentials(FtpWebRequest request, ResourceLocation rl)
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

        public void Initialize(DownloadTask downloader)
        {
        }

        public System.IO.Stream CreateStream(ResourceLocation rl, long initialPosition, long endPosition, ref TcpClient tcp, DownloadTask task)
        {
            FtpWebRequest request = (FtpWebRequest)WebRequest.Create(rl.URL);
            ApplyCredentials(request, rl);
            request.Method = WebRequestMethods.Ftp.DownloadFile;
            // The server starts sending at this offset and continues to the end of the file.
            request.ContentOffset = initialPosition;

            WebResponse response = request.GetResponse();
            return response.GetResponseStream();
        }

        public RemoteFileInfo GetFileInfo(ResourceLocation rl, out System.IO.Stream stream, DownloadTask task)
        {
            RemoteFileInfo rfi = new RemoteFileInfo();
            // Range support is assumed for FTP rather than read from the server's reply.
            rfi.AcceptRanges = true;

            FtpWebRequest request;

            //Getting file size
            stream = null;
            // Each FtpWebRequest carries one command, so size and timestamp need two separate
            // requests, each with its own credentials.
            request = (FtpWebRequest)WebRequest.Create(rl.URL);
            request.Method = WebRequestMethods.Ftp.GetFileSize;
            ApplyCredentials(request, rl);
            using (FtpWebResponse fileSizeResponse = (FtpWebResponse)request.GetResponse())
            {
                rfi.FileSize = fileSizeResponse.ContentLength;
            }

            //Getting last modification date
            request = (FtpWebRequest)WebRequest.Create(rl.URL);
            request.Method = WebRequestMethods.Ftp.GetDateTimestamp;
            ApplyCredentials(request, rl);
            using (FtpWebResponse dateResponse = (FtpWebResponse)request.GetResponse())
            {
                rfi.LastModified = dateResponse.LastModified;
            }

            return rfi;
        }
    }
}
