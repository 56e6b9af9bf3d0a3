/*
 * Lists serializable video output formats, with None as zero.
 */
using System;

namespace MyDownloader.Extension.Video
{
    [Serializable]
    public enum VideoFormat
    {
        None = 0,
        AVI = 1,
        MPEG = 2,
        MP3 = 3,
        MP4 = 4
    }
}
