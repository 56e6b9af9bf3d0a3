/*
 * Lists three serializable enable modes: active, active with a limit, and disabled.
 */
using System;

namespace MyDownloader.Extension.AutoDownloads
{
    [Serializable]
    public enum EnableMode
    {
        Active = 1,
        ActiveWithLimit = 2,
        Disabled = 3
    }
}
