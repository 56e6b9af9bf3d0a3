/*
 * A panel of one checkbox and three text fields: a path, a link and a file name. The fields and
 * the browse button are enabled only while the box is ticked. The constructor fills every field
 * from SettingsStore, and the getters hand back the current values. Picking a file through the
 * dialog fills the path. The file also holds ImageSubItem, a list view sub-item that draws an
 * optional picture and returns where the next drawing should start.
 */
using System;
using System.Windows.Forms;

public sealed class FileOptionsPanel : UserControl
{
    private System.ComponentModel.IContainer components;
    private CheckBox checkBoxDefaultFolder;
    private TextBox textBoxPath;
    private Button buttonSelect;
    private Label labelHLS;
    private TextBox textBoxngsLink;
    private Label label1;
    private TextBox textBoxArray;
    private OpenFileDialog openFileDialog;

    public FileOptionsPanel()
    {
        InitializeComponent();
        Text = "Enregistrer la vidéo sous";
        // GetEnabled, GetLabel, GetNotes and GetComment feed the checkbox, the path, the link and
        // the file-name fields, in that order.
        SetFileEnabled(SettingsStore.GetInstance().GetEnabled());
        SetFilePath(SettingsStore.GetInstance().GetLabel());
        SetHlsLink(SettingsStore.GetInstance().GetNotes());
        SetFileName(SettingsStore.GetInstance().GetComment());

        // Setting Checked raises CheckedChanged only when the value changes. If the stored value
        // is false, the default, no event fires, so this call is what disables the fields.
        RefreshState();
    }

    public bool IsFileEnabled()
    {
        return checkBoxDefaultFolder.Checked;
    }

    public void SetFileEnabled(bool value)
    {
        checkBoxDefaultFolder.Checked = value;
    }

    public string GetFilePath()
    {
        return textBoxPath.Text;
    }

    public void SetFilePath(string value)
    {
        textBoxPath.Text = value;
    }

    public string GetHlsLink()
    {
        return textBoxngsLink.Text;
    }

    public void SetHlsLink(string value)
    {
        textBoxngsLink.Text = value;
    }

    public string GetFileName()
    {
        return textBoxArray.Text;
    }

    public void SetFileName(string value)
    {
        textBoxArray.Text = value;
    }

    private void cbx_CheckedChanged(object sender, EventArgs e)
    {
        RefreshState();
    }

    private void RefreshState()
    {
        // The labels are left enabled; only the button and the three text boxes follow the
        // checkbox.
        buttonSelect.Enabled = checkBoxDefaultFolder.Checked;
        textBoxPath.Enabled = checkBoxDefaultFolder.Checked;
        textBoxngsLink.Enabled = checkBoxDefaultFolder.Checked;
        textBoxArray.Enabled = checkBoxDefaultFolder.Checked;
    }

    private void buttonSelect_Click(object sender, EventArgs e)
    {
        // Only an OK result replaces the path. The dialog's filter lists .txt files.
        if (openFileDialog.ShowDialog() == DialogResult.OK)
        {
            textBoxPath.Text = openFileDialog.FileName;
        }
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    #region Code généré par le Concepteur Windows Form
    /// <summary>
    /// Designer layout: the three text boxes are anchored left and right so they stretch with the
    /// panel, and the browse button stays anchored to the right edge.
    /// </summary>
    private void InitializeComponent()
    {
        this.checkBoxDefaultFolder = new System.Windows.Forms.CheckBox();
        this.textBoxPath = new System.Windows.Forms.TextBox();
        this.buttonSelect = new System.Windows.Forms.Button();
        this.labelHLS = new System.Windows.Forms.Label();
        this.textBoxngsLink = new System.Windows.Forms.TextBox();
        this.label1 = new System.Windows.Forms.Label();
        this.textBoxArray = new System.Windows.Forms.TextBox();
        this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
        this.SuspendLayout();
        // 
        // checkBoxDefaultFolder
        // 
        this.checkBoxDefaultFolder.AutoSize = true;
        this.checkBoxDefaultFolder.Location = new System.Drawing.Point(3, 3);
        this.checkBoxDefaultFolder.Name = "checkBoxDefaultFolder";
        this.checkBoxDefaultFolder.Size = new System.Drawing.Size(233, 17);
        this.checkBoxDefaultFolder.TabIndex = 0;
        this.checkBoxDefaultFolder.Text = "Remplacer les paramètres du programmes par les paramètres ci-dessous :";
        this.checkBoxDefaultFolder.UseVisualStyleBackColor = true;
        this.checkBoxDefaultFolder.CheckedChanged += new System.EventHandler(this.cbx_CheckedChanged);
        // 
        // textBoxPath
        // 
        this.textBoxPath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
        | System.Windows.Forms.AnchorStyles.Right)));
        this.textBoxPath.Location = new System.Drawing.Point(4, 21);
        this.textBoxPath.Name = "textBoxPath";
        this.textBoxPath.Size = new System.Drawing.Size(284, 20);
        this.textBoxPath.TabIndex = 1;
        // 
        // buttonSelect
        // 
        this.buttonSelect.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.buttonSelect.Location = new System.Drawing.Point(291, 20);
        this.buttonSelect.Name = "buttonSelect";
        this.buttonSelect.Size = new System.Drawing.Size(26, 23);
        this.buttonSelect.TabIndex = 2;
        this.buttonSelect.Text = "...";
        this.buttonSelect.UseVisualStyleBackColor = true;
        this.buttonSelect.Click += new System.EventHandler(this.buttonSelect_Click);
        // 
        // labelHLS
        // 
        this.labelHLS.AutoSize = true;
        this.labelHLS.Location = new System.Drawing.Point(0, 51);
        this.labelHLS.Name = "labelHLS";
        this.labelHLS.Size = new System.Drawing.Size(93, 13);
        this.labelHLS.TabIndex = 3;
        this.labelHLS.Text = "Lien API HLS";
        // 
        // textBoxngsLink
        // 
        this.textBoxngsLink.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
        | System.Windows.Forms.AnchorStyles.Right)));
        this.textBoxngsLink.Location = new System.Drawing.Point(3, 67);
        this.textBoxngsLink.Name = "textBoxngsLink";
        this.textBoxngsLink.Size = new System.Drawing.Size(314, 20);
        this.textBoxngsLink.TabIndex = 4;
        // 
        // label1
        // 
        this.label1.AutoSize = true;
        this.label1.Location = new System.Drawing.Point(0, 95);
        this.label1.Name = "label1";
        this.label1.Size = new System.Drawing.Size(58, 13);
        this.label1.TabIndex = 5;
        this.label1.Text = "Fichier";
        // 
        // textBoxArray
        // 
        this.textBoxArray.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
        | System.Windows.Forms.AnchorStyles.Right)));
        this.textBoxArray.Location = new System.Drawing.Point(3, 112);
        this.textBoxArray.Name = "textBoxArray";
        this.textBoxArray.Size = new System.Drawing.Size(314, 20);
        this.textBoxArray.TabIndex = 6;
        // 
        // openFileDialog
        // 
        this.openFileDialog.Filter = "Texte|*.txt";
        // 
        // FileOptionsPanel
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.Controls.Add(this.textBoxArray);
        this.Controls.Add(this.label1);
        this.Controls.Add(this.textBoxngsLink);
        this.Controls.Add(this.labelHLS);
        this.Controls.Add(this.buttonSelect);
        this.Controls.Add(this.textBoxPath);
        this.Controls.Add(this.checkBoxDefaultFolder);
        this.Name = "SaveToControl";
        this.Size = new System.Drawing.Size(320, 236);
        this.ResumeLayout(false);
        this.PerformLayout();
    }
    #endregion
}

public sealed class ImageSubItem : CustomSubItem
{
    private System.Drawing.Image _preview;

    public object userData;

    public ImageSubItem()
    {}

    public ImageSubItem(string text)
    {
        Text = text;
    }

    public ImageSubItem(System.Drawing.Image img)
    {
        _preview = img;
    }

    public ImageSubItem(System.Drawing.Image img, string text)
    {
        _preview = img;
        AddSubItem(text);
    }

    public ImageSubItem(string text, System.Drawing.Image img, string sortValue)
    {
        Text = text;
        _preview = img;
        AddSubItem(sortValue);
    }

    public System.Drawing.Image GetImage()
    {
        return _preview;
    }

    public void SetImage(System.Drawing.Image value)
    {
        _preview = value;
    }

    public override int Draw(DrawListViewSubItemEventArgs e, int startx, TaggedColumnHeader column)
    {
        if (GetImage() != null)
        {
            System.Drawing.Image preview = GetImage();
            // Centres the image vertically using integer halves. For example, bounds at Y 100 and
            // 20 high with a 16-pixel image give 100 + 10 − 8 = 102.
            int imageY = e.Bounds.Y + (e.Bounds.Height / 2) - (preview.Height / 2);
            e.Graphics.DrawImage(preview, new System.Drawing.Rectangle(startx, imageY, preview.Width, preview.Height));
            // Moves past the image plus a 2-pixel gap; with no image, startx comes back unchanged.
            startx += preview.Width + 2;
        }
        return startx;
    }
}
