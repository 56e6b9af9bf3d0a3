/*
 * Opens a DownloadForm for an optional URL, either as a modal dialog or as a topmost window. It
 * contributes no settings controls, so CreateSettingsView returns null and PersistSettings does
 * nothing.
 */
using System.Windows.Forms;

public sealed class DownloadWindowLauncher : IUIExtension
{
    #region IUIExtension Members

    public Control[] CreateSettingsView()
    {
        return null;
    }

    public void PersistSettings(Control[] controls)
    {
    }

    public void ShowDownloadWindow(string url, bool modal)
    {
        if (modal == true)
        {
            DownloadForm form = new DownloadForm();

            try
            {
                // A null or empty URL opens the form without a preset location.
                if (!string.IsNullOrEmpty(url))
                    form.SetDownloadLocation(MyDownloader.Core.ResourceLocation.FromURL(url, null));

                form.ShowDialog();
            }
            finally
            {
                // Disposed even if setting the location or showing the dialog throws.
                form.Dispose();
            }
        }
        else
        {
            DownloadForm form = new DownloadForm();

            if (!string.IsNullOrEmpty(url))
                form.SetDownloadLocation(MyDownloader.Core.ResourceLocation.FromURL(url, null));

            form.ShowInTaskbar = true;
            form.MinimizeBox = true;

            // The modeless form is not disposed here; it stays open after this method returns.
            form.Show();

            form.Focus();
            form.TopMost = true;

        }
    }

    #endregion
}
