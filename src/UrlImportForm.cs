/*
 * A dialog for importing download links, with a file path box, a folder picker, a queue selector
 * and a source list that is enabled only in static mode. The two radio buttons pick the mode;
 * GetResourceLocations reads links from the file in file mode and otherwise goes through
 * AddStaticLinks. Both the results button and OK first check that the file path exists, and the
 * results button shows the collected links in a preview dialog.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using MyDownloader.Core;

public sealed class UrlImportForm : Form
{
    private IContainer components;

    private Button browse;

    private TextBox fichero;

    private Label label1;

    private Button cancelButton;

    private Button okButton;

    private OpenFileDialog openFileDialog;

    private FolderPickerPanel folderPicker;

    private DownloadQueueControl downloadQueueControl;

    private GroupBox groupBox1;

    private Button verBoton;

    private RadioButton archivoToggle;

    private RadioButton estaticoToggle;

    private SourceListControl sourceList;

    public UrlImportForm()
    {
        this.InitializeComponent();
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && this.components != null)
        {
            this.components.Dispose();
        }
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        this.browse = new Button();
        this.fichero = new TextBox();
        this.label1 = new Label();
        this.cancelButton = new Button();
        this.okButton = new Button();
        this.openFileDialog = new OpenFileDialog();
        this.groupBox1 = new GroupBox();
        this.archivoToggle = new RadioButton();
        this.estaticoToggle = new RadioButton();
        this.verBoton = new Button();
        this.sourceList = new SourceListControl();
        this.folderPicker = new FolderPickerPanel();
        this.downloadQueueControl = new DownloadQueueControl();
        this.groupBox1.SuspendLayout();
        base.SuspendLayout();
        this.browse.Location = new Point(429, 65);
        this.browse.Name = "browse";
        this.browse.Size = new Size(26, 23);
        this.browse.TabIndex = 4;
        this.browse.Text = "...";
        this.browse.UseVisualStyleBackColor = true;
        this.browse.Click += this.browse_Click;
        this.fichero.Location = new Point(5, 68);
        this.fichero.Name = "fichero";
        this.fichero.Size = new Size(422, 20);
        this.fichero.TabIndex = 3;
        this.label1.AutoSize = true;
        this.label1.Location = new Point(5, 51);
        this.label1.Name = "label1";
        this.label1.Size = new Size(69, 13);
        this.label1.TabIndex = 2;
        this.label1.Text = "Fichero Links:";
        this.cancelButton.DialogResult = DialogResult.Cancel;
        this.cancelButton.Location = new Point(383, 408);
        this.cancelButton.Name = "cancelButton";
        this.cancelButton.Size = new Size(75, 23);
        this.cancelButton.TabIndex = 9;
        this.cancelButton.Text = "Cancelar";
        this.cancelButton.UseVisualStyleBackColor = true;
        this.okButton.AllowDrop = true;
        this.okButton.DialogResult = DialogResult.OK;
        this.okButton.Location = new Point(302, 408);
        this.okButton.Name = "okButton";
        this.okButton.Size = new Size(75, 23);
        this.okButton.TabIndex = 8;
        this.okButton.Text = "Aceptar";
        this.okButton.UseVisualStyleBackColor = true;
        this.okButton.Click += this.okButton_Click;
        this.openFileDialog.FileName = "openFileDialog";
        this.openFileDialog.Filter = "Archivo de Links|*.mdl;*.dlc;*.ccf;*.rsdf;*.krz|Archivo de Texto|*.txt|Todos los archivos|*.*";
        this.groupBox1.Controls.Add(this.archivoToggle);
        this.groupBox1.Controls.Add(this.estaticoToggle);
        this.groupBox1.Location = new Point(8, 3);
        this.groupBox1.Name = "groupBox1";
        this.groupBox1.Size = new Size(449, 45);
        this.groupBox1.TabIndex = 0;
        this.groupBox1.TabStop = false;
        this.groupBox1.Text = "Grabar de...";
        this.archivoToggle.AutoSize = true;
        this.archivoToggle.Checked = true;
        this.archivoToggle.Location = new Point(6, 19);
        this.archivoToggle.Name = "archivoToggle";
        this.archivoToggle.Size = new Size(65, 17);
        this.archivoToggle.TabIndex = 0;
        this.archivoToggle.TabStop = true;
        this.archivoToggle.Text = "Archivo";
        this.archivoToggle.UseVisualStyleBackColor = true;
        this.archivoToggle.CheckedChanged += this.Estatico_Archivo;
        this.estaticoToggle.AutoSize = true;
        this.estaticoToggle.Location = new Point(172, 19);
        this.estaticoToggle.Name = "estaticoToggle";
        this.estaticoToggle.Size = new Size(74, 17);
        this.estaticoToggle.TabIndex = 1;
        this.estaticoToggle.Text = "Estàtico";
        this.estaticoToggle.UseVisualStyleBackColor = true;
        this.estaticoToggle.CheckedChanged += this.Estatico_Archivo;
        this.verBoton.Location = new Point(8, 408);
        this.verBoton.Name = "verBoton";
        this.verBoton.Size = new Size(110, 23);
        this.verBoton.TabIndex = 7;
        this.verBoton.Text = "Resultados...";
        this.verBoton.UseVisualStyleBackColor = true;
        this.verBoton.Click += this.verBoton_Click;
        this.sourceList.Enabled = false;
        this.sourceList.Location = new Point(5, 142);
        this.sourceList.Name = "LinkGrabber";
        this.sourceList.Size = new Size(449, 89);
        this.sourceList.TabIndex = 1;
        this.sourceList.SetTitle(StringResources.LookupString(1477056348));
        this.folderPicker.SetCaption(StringResources.LookupString(1477051211));
        this.folderPicker.Location = new Point(5, 94);
        this.folderPicker.Name = "ProxySelector";
        this.folderPicker.Size = new Size(450, 42);
        this.folderPicker.TabIndex = 5;
        this.downloadQueueControl.Location = new Point(5, 237);
        this.downloadQueueControl.Name = "downloadQueueSelector";
        this.downloadQueueControl.Size = new Size(450, 164);
        this.downloadQueueControl.TabIndex = 6;
        base.AcceptButton = this.okButton;
        base.AllowDrop = true;
        base.AutoScaleDimensions = new SizeF(6f, 13f);
        base.AutoScaleMode = AutoScaleMode.Font;
        base.CancelButton = this.cancelButton;
        base.ClientSize = new Size(463, 437);
        base.Controls.Add(this.sourceList);
        base.Controls.Add(this.verBoton);
        base.Controls.Add(this.groupBox1);
        base.Controls.Add(this.downloadQueueControl);
        base.Controls.Add(this.folderPicker);
        base.Controls.Add(this.cancelButton);
        base.Controls.Add(this.okButton);
        base.Controls.Add(this.browse);
        base.Controls.Add(this.fichero);
        base.Controls.Add(this.label1);
        base.FormBorderStyle = FormBorderStyle.FixedDialog;
        base.MaximizeBox = false;
        base.MinimizeBox = false;
        base.Name = "LinkGrabberForm";
        base.ShowInTaskbar = false;
        base.StartPosition = FormStartPosition.CenterScreen;
        this.Text = "Grabador de Links";
        this.groupBox1.ResumeLayout(false);
        this.groupBox1.PerformLayout();
        base.ResumeLayout(false);
        base.PerformLayout();
    }

    public string GetFolder()
    {
        return this.folderPicker.GetNormalizedPath();
    }

    public ResourceLocation[] GetResourceLocations()
    {
        List<ResourceLocation> list = new List<ResourceLocation>();
        if (this.archivoToggle.Checked)
        {
            this.AddLinksFromFile(list);
        }
        else
        {
            this.AddStaticLinks(list);
        }
        return list.ToArray();
    }

    private void AddStaticLinks(List<ResourceLocation> links)
    {
        using (File.OpenRead(this.fichero.Text))
        {
        }
    }

    private void AddLinksFromFile(List<ResourceLocation> links)
    {
        // Surrounding whitespace is trimmed first, so an indented URL is still accepted; blank
        // lines and lines that ResourceLocation.IsURL rejects are skipped.
        string[] lines = File.ReadAllLines(fichero.Text);

        foreach (var url in lines)
        {
            var linkNormalizado = url.Trim();

            if (!string.IsNullOrEmpty(linkNormalizado) && ResourceLocation.IsURL(linkNormalizado))
            {
                links.Add(ResourceLocation.FromURL(linkNormalizado, null));
            }
        }
    }

    private void browse_Click(object sender, EventArgs e)
    {
        if (this.openFileDialog.ShowDialog() == DialogResult.OK)
        {
            this.fichero.Text = this.openFileDialog.FileName;
        }
    }

    public void RefreshQueue()
    {
        this.downloadQueueControl.LimpiarCombo();
    }

    private void Estatico_Archivo(object sender, EventArgs e)
    {
        // Both radio buttons share this handler, so it runs twice per switch, but it reads only
        // estaticoToggle and gives the same result each time.
        this.sourceList.Enabled = this.estaticoToggle.Checked;
    }

    private bool CheckFichero()
    {
        if (!System.IO.File.Exists(this.fichero.Text))
        {
            // The message box takes its title from the main form reached through SessionHolder.
            MessageBox.Show(@"No se pudo abrir el archivo de links. El fichero no existe", SessionHolder.GetInstance().GetState().GetMainForm().Text, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            return false;
        }
        return true;
    }

    private void verBoton_Click(object sender, EventArgs e)
    {
        if (this.CheckFichero())
        {
            ResourceLocation[] links = this.GetResourceLocations();
            using (PreviewForm verLinks = new PreviewForm(links))
            {
                verLinks.ShowDialog();
            }
        }
    }

    private void okButton_Click(object sender, EventArgs e)
    {
        if (!this.CheckFichero())
        {
            // okButton has DialogResult OK, which would close the form after this handler;
            // resetting it to None keeps the dialog open when the file is missing.
            base.DialogResult = DialogResult.None;
        }
    }
}
