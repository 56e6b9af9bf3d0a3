using System;
using System.Collections.Generic;
using System.Text;
using System.Diagnostics;
using System.Windows.Forms;
using System.IO;
using System.Threading;
using System.Drawing;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.ComponentModel;
using MyDownloader.Core;
using ResourceLocation = MyDownloader.Core.ResourceLocation;

public static class ClipboardUrlReader
{
    public static string GetClipboardUrl()
    {
        string result = string.Empty;
        // An empty string, not null, means the clipboard held no text or held text that is not a
        // URL.
        if (Clipboard.ContainsText())
        {
            string clipboardText = Clipboard.GetText();
            if (ResourceLocation.IsURL(clipboardText))
            {
                result = clipboardText;
            }
        }
        return result;
    }
}
