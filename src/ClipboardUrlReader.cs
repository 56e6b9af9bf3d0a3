using System.Windows.Forms;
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
            // IsURL decides what counts; accepted text is returned exactly as read, not trimmed.
            if (ResourceLocation.IsURL(clipboardText))
            {
                result = clipboardText;
            }
        }
        return result;
    }
}
