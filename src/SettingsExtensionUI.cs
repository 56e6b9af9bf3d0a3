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
        SettingsPanel2 vSettingsPanel2 = (SettingsPanel2) objs[0];
        FolderPickerPanel vFolderPickerPanel = (FolderPickerPanel) objs[1];

        SettingsStore.GetInstance().SetOffset(vSettingsPanel2.GetCount());
        SettingsStore.GetInstance().SetTimestamp(vSettingsPanel2.GetSize());
        SettingsStore.GetInstance().SetDepth(vSettingsPanel2.GetWindow());
        SettingsStore.GetInstance().SetIndex(vSettingsPanel2.GetLimit());
        SettingsStore.GetInstance().SetTitle(vFolderPickerPanel.GetNormalizedPath());
        // Runs once, after all five values are set.
        SettingsStore.GetInstance().Refresh();
    }
}
