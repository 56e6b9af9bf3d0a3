using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using MyDownloader.Core.Extensions;

/// <summary>
/// One tab per settings page of every registered extension. OK hands each extension's pages back
/// to the same IUIExtension object that built them, as the array it returned, so it can save
/// them. Extensions without a UI, or whose CreateSettingsView() returns null, add no tab.
/// </summary>
public sealed class OptionsDialog : Form
{
    private TabControl pagesTabs;
    private Button okButton;
    private Button cancelButton;

    /// <summary>
    /// owners and pages grow together, so index i of one list belongs to index i of the other. OK
    /// relies on that pairing.
    /// </summary>
    private List<IUIExtension> owners = new List<IUIExtension>();
    private List<Control[]> pages = new List<Control[]>();

    public OptionsDialog()
    {
        pagesTabs = new TabControl();
        okButton = new Button();
        cancelButton = new Button();
        SuspendLayout();

        pagesTabs.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        pagesTabs.Location = new Point(8, 8);
        pagesTabs.Size = new Size(464, 300);

        okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        okButton.Location = new Point(316, 316);
        okButton.Size = new Size(75, 23);
        okButton.Text = "OK";
        okButton.Click += new EventHandler(OkButton_Click);

        cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        // Cancel closes through DialogResult alone, so no PersistSettings call is made.
        cancelButton.DialogResult = DialogResult.Cancel;
        cancelButton.Location = new Point(397, 316);
        cancelButton.Size = new Size(75, 23);
        cancelButton.Text = "Cancel";

        AcceptButton = okButton;
        CancelButton = cancelButton;
        ClientSize = new Size(480, 347);
        Controls.Add(pagesTabs);
        Controls.Add(okButton);
        Controls.Add(cancelButton);
        MaximizeBox = false;
        MinimizeBox = false;
        ShowInTaskbar = false;
        StartPosition = FormStartPosition.CenterParent;
        Text = "Options";
        ResumeLayout(false);

        // The pages are built once, when the dialog is created. An extension added later shows up
        // only in a new dialog.
        AddPages();
    }

    /// <summary>
    /// UIExtension is read once per extension: some extensions build a new object on every read,
    /// and only the object that built the pages can save them.
    /// </summary>
    private void AddPages()
    {
        foreach (IExtension extension in MyDownloader.App.App.GetInstance().Extensions)
        {
            IUIExtension ui = extension.UIExtension;
            if (ui == null)
            {
                continue;
            }

            Control[] controls = ui.CreateSettingsView();
            if (controls == null || controls.Length == 0)
            {
                continue;
            }

            owners.Add(ui);
            pages.Add(controls);

            foreach (Control control in controls)
            {
                // Every untitled page of one extension gets the extension's name, so several tabs
                // can share a title.
                TabPage page = new TabPage(string.IsNullOrEmpty(control.Text) ? extension.Name : control.Text);
                // Fill makes the page follow the anchored TabControl when the dialog is resized.
                control.Dock = DockStyle.Fill;
                page.Controls.Add(control);
                pagesTabs.TabPages.Add(page);
            }
        }
    }

    private void OkButton_Click(object sender, EventArgs e)
    {
        for (int i = 0; i < owners.Count; i++)
        {
            owners[i].PersistSettings(pages[i]);
        }

        // PersistSettings runs first, so an exception from any extension leaves the dialog open
        // without a result.
        DialogResult = DialogResult.OK;
    }
}
