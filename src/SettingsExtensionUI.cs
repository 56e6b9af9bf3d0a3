using System.Windows.Forms;

public sealed class SettingsExtensionUI : IUIExtension
{
    public SettingsExtensionUI()
    {
    }

    public Control[] CreateSettingsView()
    {
        return new Control[] { new SettingsPanel2(), new FolderPickerPanel() };
    }

    /// <summary>
    /// objs must be the array from CreateSettingsView(), in that order: SettingsPanel2 first,
    /// FolderPickerPanel second. Otherwise the casts throw.
    /// </summary>
    public void PersistSettings(Control[] objs)
    {
        SettingsPanel2 settingsPanel = (SettingsPanel2) objs[0];
        FolderPickerPanel folderPicker = (FolderPickerPanel) objs[1];

        SettingsStore.GetInstance().SetOffset(settingsPanel.GetSeedRatio());
        SettingsStore.GetInstance().SetTimestamp(settingsPanel.GetForceAllowedSpeed());
        SettingsStore.GetInstance().SetDepth(settingsPanel.GetMaximumConnections());
        SettingsStore.GetInstance().SetIndex(settingsPanel.GetPort());
        SettingsStore.GetInstance().SetTitle(folderPicker.GetNormalizedPath());
        // Runs once, after all five values are set.
        SettingsStore.GetInstance().Refresh();
    }
}
