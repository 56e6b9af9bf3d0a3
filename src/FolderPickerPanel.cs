/*
 * Lets the user type or browse for a folder path in a text box under a caption label. The
 * constructor fills the box from SettingsStore's stored title, the browse button replaces it with
 * the folder chosen in a FolderBrowserDialog, and GetNormalizedPath returns the box contents
 * through PathHelper.sanitizePath, which SettingsExtensionUI.PersistSettings saves back with
 * SetTitle.
 */
using System;
using System.IO;
using System.Windows.Forms;

public sealed class FolderPickerPanel : System.Windows.Forms.UserControl
{
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.Button mDownloadTemporaryFilePath;
    private System.Windows.Forms.TextBox mDownloadText;
    private System.Windows.Forms.Label mDownloadTemporaryFilePathLabel;
    private System.Windows.Forms.FolderBrowserDialog mFolderBrowserDialog;

    public FolderPickerPanel()
    {
        InitializeComponent();

        this.Text = Configurations.Resources.TorrentTemporaryLeanFilePath;
        // InitializeComponent must run first, since it creates the text box assigned here.
        mDownloadText.Text = SettingsStore.GetInstance().GetTitle();
    }

    protected override void Dispose(bool disposing)
    {
        try
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
        }
        finally
        {
            base.Dispose(disposing);
        }
    }

    #region Codice generato da Progettazione componenti

    /// <summary> 
    /// Metodo necessario per il supporto della finestra di progettazione. Non modificare 
    /// il contenuto del metodo con l'editor di codice.
    /// </summary>
    private void InitializeComponent()
    {
        this.mDownloadTemporaryFilePath = new System.Windows.Forms.Button();
        this.mDownloadText = new System.Windows.Forms.TextBox();
        this.mDownloadTemporaryFilePathLabel = new System.Windows.Forms.Label();
        this.mFolderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
        this.SuspendLayout();
        //
        // mDownloadTemporaryFilePath
        //
        this.mDownloadTemporaryFilePath.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
        this.mDownloadTemporaryFilePath.Location = new System.Drawing.Point(321, 19);
        this.mDownloadTemporaryFilePath.Name = "mDownloadTemporaryFilePath";
        this.mDownloadTemporaryFilePath.Size = new System.Drawing.Size(26, 23);
        this.mDownloadTemporaryFilePath.TabIndex = 2;
        this.mDownloadTemporaryFilePath.Text = "...";
        this.mDownloadTemporaryFilePath.UseVisualStyleBackColor = true;
        this.mDownloadTemporaryFilePath.Click += new System.EventHandler(this.mDownload_Select);
        //
        // mDownloadText
        //
        this.mDownloadText.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
        this.mDownloadText.Location = new System.Drawing.Point(0, 19);
        this.mDownloadText.Name = "mDownloadText";
        this.mDownloadText.Size = new System.Drawing.Size(319, 20);
        this.mDownloadText.TabIndex = 1;
        //
        // mDownloadTemporaryFilePathLabel
        //
        this.mDownloadTemporaryFilePathLabel.AutoSize = true;
        this.mDownloadTemporaryFilePathLabel.Location = new System.Drawing.Point(0, 2);
        this.mDownloadTemporaryFilePathLabel.Name = "mDownloadTemporaryFilePathLabel";
        this.mDownloadTemporaryFilePathLabel.Size = new System.Drawing.Size(122, 13);
        this.mDownloadTemporaryFilePathLabel.TabIndex = 0;
        this.mDownloadTemporaryFilePathLabel.Text = "Path of the default lean file";
        //
        // FolderPickerPanel
        //
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.Controls.Add(this.mDownloadTemporaryFilePath);
        this.Controls.Add(this.mDownloadText);
        this.Controls.Add(this.mDownloadTemporaryFilePathLabel);
        this.Name = "TorrentGUI/TorrentTemporaryFilePathPage";
        this.Size = new System.Drawing.Size(347, 50);
        this.ResumeLayout(false);
        this.PerformLayout();

    }
    #endregion

    public String GetCaption()
    {
        return mDownloadTemporaryFilePathLabel.Text;
    }

    public void SetCaption(String vString)
    {
        mDownloadTemporaryFilePathLabel.Text = vString;
    }

    public String GetNormalizedPath()
    {
        // The box keeps the raw typed text; only the returned string passes through sanitizePath.
        return PathHelper.sanitizePath(mDownloadText.Text);
    }

    private void mDownload_Select(object sender, EventArgs e)
    {
        // On Cancel the box keeps its previous text, whether typed or loaded.
        if (mFolderBrowserDialog.ShowDialog() == DialogResult.OK)
        {
            mDownloadText.Text = mFolderBrowserDialog.SelectedPath;
        }
    }
}
