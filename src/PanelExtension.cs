/*
 * Exposes a named extension whose UI part is a SettingsExtensionUI, built anew on every read of
 * UIExtension.
 */
using System.Windows.Forms;
using MyDownloader.Core.Extensions;

public sealed class PanelExtension : IExtension
{
    public PanelExtension()
    {
    }

    public string Name
    {
        get
        {
            return Configurations.Resources.Torrent;
        }
    }
    public IUIExtension UIExtension
    {
        get
        {
            return new SettingsExtensionUI();
        }
    }
}
