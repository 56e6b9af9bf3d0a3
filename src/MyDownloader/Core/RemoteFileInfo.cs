using System;

namespace MyDownloader.Core
{
    /// <summary>
    /// What the server tells about a file. FileSize is -1 when the length is unknown.
    /// </summary>
    public partial class RemoteFileInfo
    {
        /// <summary>
        /// -1 means the length is unknown, so check for it before using this as a byte count.
        /// </summary>
        public long FileSize;
        /// <summary>
        /// False when the server does not say it serves byte ranges.
        /// </summary>
        public bool AcceptRanges;
        public string MimeType;
        public DateTime LastModified;
    }
}
