public sealed class VideoExtension : MyDownloader.Core.Extensions.IExtension
{
    public VideoExtension()
    {
    }

    #region . IExtension Members .

    public string Name
    {
        get
        {
            return StringResources.LookupString(1477074293);
        }
    }

    public IUIExtension UIExtension
    {
        get
        {
            // A new SettingsPage is returned on every access.
            return new SettingsPage();
        }
    }

    #endregion
}
