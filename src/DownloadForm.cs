using MyDownloader.Core;

/// <summary>
/// New-download window for a video page. OK queues the page on the main window, as a copied
/// video link is queued, so the main window's folder and format apply and the folder field is
/// not shown.
/// </summary>
public sealed class DownloadForm : LinkWindow
{
    public DownloadForm()
    {
        folderPicker.Visible = false;
    }

    public void SetDownloadLocation(ResourceLocation location)
    {
        SetResourceLocation(location);
    }

    protected override void AddDownload(MainForm mainWindow, ResourceLocation location, string folder)
    {
        // Only the page address is passed on; the folder argument is ignored, which is why the
        // folder picker is hidden.
        mainWindow.QueueDownload(location.URL, string.Empty, string.Empty, false, false, false);
    }
}
