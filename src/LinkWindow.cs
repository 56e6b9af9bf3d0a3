using System;
using System.Drawing;
using System.Windows.Forms;
using MyDownloader.Core;

/// <summary>
/// New-download window: the link to fetch and the folder to save it in. OK adds the download to
/// the main window's list the way the list adds imported links, then closes the window. It is
/// shown modal or modeless.
/// </summary>
public class LinkWindow : Form
{
    private Label urlLabel;
    private TextBox urlTextBox;
    protected FolderPickerPanel folderPicker;
    private Button okButton;
    private Button cancelButton;

    public LinkWindow()
    {
        urlLabel = new Label();
        urlTextBox = new TextBox();
        folderPicker = new FolderPickerPanel();
        okButton = new Button();
        cancelButton = new Button();
        SuspendLayout();

        urlLabel.AutoSize = true;
        urlLabel.Location = new Point(8, 9);
        urlLabel.Text = "URL";

        urlTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        urlTextBox.Location = new Point(8, 26);
        urlTextBox.Size = new Size(448, 20);
        urlTextBox.TextChanged += new EventHandler(UrlTextBox_TextChanged);

        folderPicker.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        folderPicker.Location = new Point(8, 54);
        folderPicker.Size = new Size(448, 42);
        folderPicker.SetCaption("Save to");

        okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        // OK stays disabled until UrlTextBox_TextChanged finds text that IsURL accepts, so Enter
        // does nothing until then.
        okButton.Enabled = false;
        okButton.Location = new Point(300, 104);
        okButton.Size = new Size(75, 23);
        okButton.Text = "OK";
        okButton.Click += new EventHandler(OkButton_Click);

        cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        // This DialogResult closes a modal window; CancelButton_Click calls Close, which a
        // modeless window needs.
        cancelButton.DialogResult = DialogResult.Cancel;
        cancelButton.Location = new Point(381, 104);
        cancelButton.Size = new Size(75, 23);
        cancelButton.Text = "Cancel";
        cancelButton.Click += new EventHandler(CancelButton_Click);

        // Enter clicks OK and Escape clicks Cancel.
        AcceptButton = okButton;
        CancelButton = cancelButton;
        ClientSize = new Size(464, 135);
        Controls.Add(urlLabel);
        Controls.Add(urlTextBox);
        Controls.Add(folderPicker);
        Controls.Add(okButton);
        Controls.Add(cancelButton);
        FormBorderStyle = FormBorderStyle.FixedDialog;
        MaximizeBox = false;
        MinimizeBox = false;
        ShowInTaskbar = false;
        StartPosition = FormStartPosition.CenterScreen;
        Text = "New download";
        ResumeLayout(false);
        PerformLayout();
    }

    public void SetResourceLocation(ResourceLocation location)
    {
        // Setting Text raises TextChanged, so OK is enabled here when the location's URL passes
        // IsURL.
        urlTextBox.Text = location.URL;
    }

    /// <summary>
    /// Adds one download through the list's AddDownloads, with the main window's segment count.
    /// </summary>
    protected virtual void AddDownload(MainForm mainWindow, ResourceLocation location, string folder)
    {
        mainWindow.downloadList.AddDownloads(new ResourceLocation[] { location }, mainWindow.GetThreadCount(), folder, 0);
    }

    private void UrlTextBox_TextChanged(object sender, EventArgs e)
    {
        okButton.Enabled = ResourceLocation.IsURL(urlTextBox.Text);
    }

    /// <summary>
    /// Close is called as well as setting DialogResult, because a modeless window does not close
    /// on DialogResult alone.
    /// </summary>
    private void OkButton_Click(object sender, EventArgs e)
    {
        // The main form must be a MainForm or this cast throws. The text is trimmed so surrounding
        // spaces do not become part of the link.
        AddDownload((MainForm)MyDownloader.App.App.GetInstance().GetMainForm(), ResourceLocation.FromURL(urlTextBox.Text.Trim(), null), folderPicker.GetNormalizedPath());
        // DialogResult is set before Close, so a modal caller reads OK.
        DialogResult = DialogResult.OK;
        Close();
    }

    private void CancelButton_Click(object sender, EventArgs e)
    {
        Close();
    }
}
