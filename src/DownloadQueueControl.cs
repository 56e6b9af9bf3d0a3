using System.Windows.Forms;

/// <summary>
/// A combo box at the foot of the link import dialogs. Both dialogs empty it once their links
/// have been added.
/// </summary>
public sealed class DownloadQueueControl : UserControl
{
    private ComboBox queueCombo;

    public DownloadQueueControl()
    {
        queueCombo = new ComboBox();
        SuspendLayout();

        queueCombo.Dock = DockStyle.Top;

        Controls.Add(queueCombo);
        ResumeLayout(false);
    }

    /// <summary>
    /// Clears both the list and the typed text; on an empty box it changes nothing.
    /// </summary>
    public void LimpiarCombo()
    {
        queueCombo.Items.Clear();
        queueCombo.Text = string.Empty;
    }
}
