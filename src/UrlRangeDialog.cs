/*
 * Builds a batch of download locations from one URL template. Each '*' is replaced either with a
 * zero-padded number from a range or with each character of a one-character range, and the result
 * is previewed in a list box. Every edit to the URL, the range boxes or the wildcard spinners
 * rebuilds the preview through BuildLocations. Switching mode also re-enables the matching inputs.
 * Pressing OK checks that the template maps to a protocol and keeps the dialog open if it does
 * not.
 */
using MyDownloader.Extension.Protocols;
using System;
using System.Windows.Forms;
using IO = System.IO;
using TabStrip;
using MyDownloader.Core.ProtocolProviders;
using MyDownloader.Core;
using System.Drawing;

public sealed class UrlRangeDialog : Form
{
    private System.ComponentModel.IContainer components;
    private NumericUpDown numericUpDownParts;
    private Label labelNbConn;
    private RadioButton radioButtonRange;
    private RadioButton radioButtonUrlsList;
    private Label labelRange2;
    private TextBox textboxRange2;
    private Label labelRange1;
    private TextBox textboxRange1;
    private Label labelUrls;
    private ListBox listBoxResult;
    private Button buttonCancel;
    private Button buttonOK;
    private Label labelWildcardRange;
    private NumericUpDown numericUpDownWildcardLength;
    private Label labelTo;
    private NumericUpDown numericUpDownWildcardMinimum;
    private NumericUpDown numericUpDownWildcardMaxValue;

    private SourceListControl uRLControl;
    private FolderPickerPanel saveToControl;
    private DownloadQueueControl captchaControl;

    public UrlRangeDialog()
    {                
        InitializeComponent();

        uRLControl.AddUrlTextChangedHandler(new EventHandler(this.txbxTxtChange));            
    }

    private static ResourceLocation ReplaceWildcard(ResourceLocation template, int i, int padlength)
    {
        // Cloning leaves the template untouched, so every call starts from the same URL. Replace
        // swaps every '*', so a template with two stars receives the value twice. PadLeft never
        // truncates: 7 with pad 2 gives 07, while 123 stays 123.
        ResourceLocation location = template.Clone();
        location.URL = template.URL.Replace("*", i.ToString().PadLeft(padlength, '0'));
        return location;
    }

    private ResourceLocation ReplaceWildcard(ResourceLocation template, string value)
    {
        ResourceLocation location = template.Clone();
        location.URL = template.URL.Replace("*", value);
        return location;
    }

    public string GetFolder()
    {
        return saveToControl.GetNormalizedPath();
    }

    public int GetSegmentCount()
    {
        // The designer value is 1, and no bounds are set, so the NumericUpDown default range of 0
        // to 100 applies.
        return (int)numericUpDownParts.Value;
    }

    /// <summary>
    /// Builds one location per wildcard value from the current template. In range mode the bounds
    /// are numericUpDownWildcardMinimum and numericUpDownWildcardMaxValue and the pad width is
    /// numericUpDownWildcardLength: min 1, max 3, pad 2 gives *=01, 02, 03. If the lower bound is
    /// above the upper, only the two bounds are returned, in the order entered. The result is empty
    /// when list mode has both boxes empty.
    /// </summary>
    public ResourceLocation[] BuildLocations()
    {            
        ResourceLocation[] urls = new ResourceLocation[0];            
        ResourceLocation resourceBase = uRLControl.GetURL();
        if (radioButtonRange.Checked)
        {
            // The minimum and padding spinners keep the default range of 0 to 100, while the
            // maximum spinner goes up to 100000, so one range can produce up to 100001 locations.
            int min = (int)numericUpDownWildcardMinimum.Value;
            int max = (int)numericUpDownWildcardMaxValue.Value;
            int padding = (int)numericUpDownWildcardLength.Value;
            if (min <= max)
            {
                // On sait combien on a d'url                    
                urls = new ResourceLocation[(max - min) + 1];
                int count = 0;
                for (int i = min; i <= max; i++)
                {
                    urls[count] = ReplaceWildcard(resourceBase, i, padding);
                    count++;
                }                                        
            }
            else
            {
                // Sinon on ajoute juste les 2 bornes
                urls = new ResourceLocation[2];
                urls[0] = ReplaceWildcard(resourceBase, min, padding);
                urls[1] = ReplaceWildcard(resourceBase, max, padding);                    
            }
        }
        else
        {
            string wildMin = textboxRange1.Text;
            string wildMax = textboxRange2.Text;
            // A single filled box, whichever one it is, gives exactly one location from its text.
            if (string.IsNullOrEmpty(wildMax) && !string.IsNullOrEmpty(wildMin))
            {
                urls = new ResourceLocation[1];
                urls[0] = ReplaceWildcard(resourceBase, wildMin);
            }
            else if (!string.IsNullOrEmpty(wildMax) && string.IsNullOrEmpty(wildMin))
            {
                urls = new ResourceLocation[1];
                urls[0] = ReplaceWildcard(resourceBase, wildMax);
            }
            else if (!string.IsNullOrEmpty(wildMax) && !string.IsNullOrEmpty(wildMin))
            {
                // Only the first character of each box counts (MaxLength is 1), and the range
                // walks char codes. For example, 'a' to 'c' gives 99 − 97 + 1 = 3 locations: a, b,
                // c. '9' to 'A' also yields : ; < = > ? @ between the bounds.
                char wildMinChar = wildMin[0];
                char wildMaxChar = wildMax[0];
                if (wildMinChar <= wildMaxChar)
                {
                    // On sait combien on a d'url
                    urls = new ResourceLocation[wildMaxChar - wildMinChar + 1];
                    int index = 0;
                    for (char i = wildMinChar; i <= wildMaxChar; i++)
                    {
                        urls[index++] = ReplaceWildcard(resourceBase, i.ToString());
                    }
                }
                else
                {
                    // Sinon on ajoute juste les 2 bornes
                    urls = new ResourceLocation[2];
                    urls[0] = ReplaceWildcard(resourceBase, wildMin);
                    urls[1] = ReplaceWildcard(resourceBase, wildMax);
                }
            }                
        }
        return urls;
    }        

    private void RefreshResults()
    {
        // BeginUpdate and EndUpdate hold off redrawing while DataSource is replaced. With no
        // DisplayMember set, each entry shows its ToString.
        listBoxResult.BeginUpdate();
        listBoxResult.DataSource = BuildLocations();
        listBoxResult.EndUpdate();
    }

    /// <summary>
    /// This handler is shared by the URL text, both range boxes and the three wildcard spinners;
    /// numericUpDownParts is not wired to it.
    /// </summary>
    private void txbxTxtChange(object sender, EventArgs e)
    {
        RefreshResults();
    }

    private void radio_CheckedChanged(object sender, EventArgs e)
    {
        // Switching mode raises CheckedChanged on both radios, so this runs twice for each switch.
        ActiveGroup();
        RefreshResults();
    }

    private void ActiveGroup()
    {
        numericUpDownWildcardMinimum.Enabled = radioButtonRange.Checked;
        numericUpDownWildcardLength.Enabled = radioButtonRange.Checked;
        numericUpDownWildcardMaxValue.Enabled = radioButtonRange.Checked;
        textboxRange1.Enabled = radioButtonUrlsList.Checked;
        textboxRange2.Enabled = radioButtonUrlsList.Checked;
    }

    private void DownloadDialog_Load(object sender, EventArgs e)
    {
        // The designer sets radioButtonRange.Checked before subscribing radio_CheckedChanged, so
        // no event fires for the start-up state, and this call sets which inputs are enabled.
        ActiveGroup();
    }

    public void RefreshQueue()
    {            
        captchaControl.LimpiarCombo();
    }

    /// <summary>
    /// buttonOK carries DialogResult.OK, which the button applies to the form before Click runs.
    /// Setting None here cancels the close and keeps the dialog open.
    /// </summary>
    private void ButtonOk_Click(object sender, EventArgs e)
    {
        try
        {
            ResourceLocation url = uRLControl.GetURL();
            url.BindProtocolProviderType();
            // A null provider type after binding is treated as an unknown protocol. Only the
            // template URL is checked here, not the locations that BuildLocations produces.
            if (url.ProtocolProviderType == null)
            {
                System.Windows.Forms.MessageBox.Show("La localisation de la ressource ne correspond à aucun protocole.", SessionHolder.GetInstance().GetState().GetMainForm().Text, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                DialogResult = System.Windows.Forms.DialogResult.None;
            }
        }
        catch
        {
            // Any exception thrown while reading or binding the URL lands here and is reported as
            // an invalid resource.
            DialogResult = System.Windows.Forms.DialogResult.None;
            System.Windows.Forms.MessageBox.Show("La ressource indiquée est invalide.", SessionHolder.GetInstance().GetState().GetMainForm().Text, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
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
    /// Designer layout. Both radio buttons sit directly on the form, so checking one unchecks the
    /// other. numericUpDownWildcardLength gets its value of 2 before its ValueChanged handler is
    /// attached, so that value raises no refresh.
    /// </summary>
    private void InitializeComponent()
    {
        this.numericUpDownParts = new System.Windows.Forms.NumericUpDown();
        this.labelNbConn = new System.Windows.Forms.Label();
        this.radioButtonRange = new System.Windows.Forms.RadioButton();
        this.radioButtonUrlsList = new System.Windows.Forms.RadioButton();
        this.labelRange2 = new System.Windows.Forms.Label();
        this.textboxRange2 = new System.Windows.Forms.TextBox();
        this.labelRange1 = new System.Windows.Forms.Label();
        this.textboxRange1 = new System.Windows.Forms.TextBox();
        this.labelUrls = new System.Windows.Forms.Label();
        this.listBoxResult = new System.Windows.Forms.ListBox();
        this.buttonCancel = new System.Windows.Forms.Button();
        this.buttonOK = new System.Windows.Forms.Button();
        this.labelWildcardRange = new System.Windows.Forms.Label();
        this.numericUpDownWildcardLength = new System.Windows.Forms.NumericUpDown();
        this.labelTo = new System.Windows.Forms.Label();
        this.numericUpDownWildcardMinimum = new System.Windows.Forms.NumericUpDown();
        this.numericUpDownWildcardMaxValue = new System.Windows.Forms.NumericUpDown();
        this.saveToControl = new FolderPickerPanel();
        this.uRLControl = new SourceListControl();
        this.captchaControl = new DownloadQueueControl();
        ((System.ComponentModel.ISupportInitialize)(this.numericUpDownParts)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.numericUpDownWildcardLength)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.numericUpDownWildcardMinimum)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.numericUpDownWildcardMaxValue)).BeginInit();
        this.SuspendLayout();
        // 
        // numericUpDownParts
        // 
        this.numericUpDownParts.Location = new System.Drawing.Point(401, 110);
        this.numericUpDownParts.Name = "numericUpDownParts";
        this.numericUpDownParts.Size = new System.Drawing.Size(75, 20);
        this.numericUpDownParts.TabIndex = 13;
        this.numericUpDownParts.Value = new decimal(new int[] {
        1,
        0,
        0,
        0});
        // 
        // labelNbConn
        // 
        this.labelNbConn.AutoSize = true;
        this.labelNbConn.Location = new System.Drawing.Point(398, 94);
        this.labelNbConn.Name = "labelNbConn";
        this.labelNbConn.Size = new System.Drawing.Size(54, 13);
        this.labelNbConn.TabIndex = 12;
        this.labelNbConn.Text = "Nb. conn.";
        // 
        // radioButtonRange
        // 
        this.radioButtonRange.AutoSize = true;
        this.radioButtonRange.Checked = true;
        this.radioButtonRange.Location = new System.Drawing.Point(7, 95);
        this.radioButtonRange.Name = "radioButtonRange";
        this.radioButtonRange.Size = new System.Drawing.Size(45, 17);
        this.radioButtonRange.TabIndex = 1;
        this.radioButtonRange.TabStop = true;
        this.radioButtonRange.Text = "De :";
        this.radioButtonRange.UseVisualStyleBackColor = true;
        this.radioButtonRange.CheckedChanged += new System.EventHandler(this.radio_CheckedChanged);
        // 
        // radioButtonUrlsList
        // 
        this.radioButtonUrlsList.AutoSize = true;
        this.radioButtonUrlsList.Location = new System.Drawing.Point(7, 124);
        this.radioButtonUrlsList.Name = "radioButtonUrlsList";
        this.radioButtonUrlsList.Size = new System.Drawing.Size(45, 17);
        this.radioButtonUrlsList.TabIndex = 7;
        this.radioButtonUrlsList.TabStop = true;
        this.radioButtonUrlsList.Text = "De :";
        this.radioButtonUrlsList.UseVisualStyleBackColor = true;
        this.radioButtonUrlsList.CheckedChanged += new System.EventHandler(this.radio_CheckedChanged);
        // 
        // labelRange2
        // 
        this.labelRange2.AutoSize = true;
        this.labelRange2.Location = new System.Drawing.Point(117, 99);
        this.labelRange2.Name = "labelRange2";
        this.labelRange2.Size = new System.Drawing.Size(16, 13);
        this.labelRange2.TabIndex = 3;
        this.labelRange2.Text = "à :";
        // 
        // textboxRange2
        // 
        this.textboxRange2.Location = new System.Drawing.Point(139, 123);
        this.textboxRange2.MaxLength = 1;
        this.textboxRange2.Name = "textboxRange2";
        this.textboxRange2.Size = new System.Drawing.Size(52, 20);
        this.textboxRange2.TabIndex = 10;
        this.textboxRange2.TextChanged += new System.EventHandler(this.txbxTxtChange);
        // 
        // labelRange1
        // 
        this.labelRange1.AutoSize = true;
        this.labelRange1.Location = new System.Drawing.Point(117, 127);
        this.labelRange1.Name = "labelRange1";
        this.labelRange1.Size = new System.Drawing.Size(16, 13);
        this.labelRange1.TabIndex = 9;
        this.labelRange1.Text = "à :";
        // 
        // textboxRange1
        // 
        this.textboxRange1.Location = new System.Drawing.Point(59, 123);
        this.textboxRange1.MaxLength = 1;
        this.textboxRange1.Name = "textboxRange1";
        this.textboxRange1.Size = new System.Drawing.Size(52, 20);
        this.textboxRange1.TabIndex = 8;
        this.textboxRange1.TextChanged += new System.EventHandler(this.txbxTxtChange);
        // 
        // labelUrls
        // 
        this.labelUrls.AutoSize = true;
        this.labelUrls.Location = new System.Drawing.Point(4, 194);
        this.labelUrls.Name = "labelUrls";
        this.labelUrls.Size = new System.Drawing.Size(113, 13);
        this.labelUrls.TabIndex = 15;
        this.labelUrls.Text = "Résultats : Urls à traiter";
        // 
        // listBoxResult
        // 
        this.listBoxResult.FormattingEnabled = true;
        this.listBoxResult.Location = new System.Drawing.Point(8, 208);
        this.listBoxResult.Name = "listBoxResult";
        this.listBoxResult.Size = new System.Drawing.Size(468, 95);
        this.listBoxResult.TabIndex = 16;
        // 
        // buttonCancel
        // 
        this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        this.buttonCancel.Location = new System.Drawing.Point(400, 472);
        this.buttonCancel.Name = "buttonCancel";
        this.buttonCancel.Size = new System.Drawing.Size(75, 23);
        this.buttonCancel.TabIndex = 19;
        this.buttonCancel.Text = "Annuler";
        this.buttonCancel.UseVisualStyleBackColor = true;
        // 
        // buttonOK
        // 
        this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
        this.buttonOK.Location = new System.Drawing.Point(319, 472);
        this.buttonOK.Name = "buttonOK";
        this.buttonOK.Size = new System.Drawing.Size(75, 23);
        this.buttonOK.TabIndex = 18;
        this.buttonOK.Text = "D&époser";
        this.buttonOK.UseVisualStyleBackColor = true;
        this.buttonOK.Click += new System.EventHandler(this.ButtonOk_Click);
        // 
        // labelWildcardRange
        // 
        this.labelWildcardRange.AutoSize = true;
        this.labelWildcardRange.Location = new System.Drawing.Point(197, 98);
        this.labelWildcardRange.Name = "labelWildcardRange";
        this.labelWildcardRange.Size = new System.Drawing.Size(97, 13);
        this.labelWildcardRange.TabIndex = 5;
        this.labelWildcardRange.Text = "longueur maximale";
        // 
        // numericUpDownWildcardLength
        // 
        this.numericUpDownWildcardLength.Location = new System.Drawing.Point(300, 94);
        this.numericUpDownWildcardLength.Name = "numericUpDownWildcardMaximum";
        this.numericUpDownWildcardLength.Size = new System.Drawing.Size(75, 20);
        this.numericUpDownWildcardLength.TabIndex = 6;
        this.numericUpDownWildcardLength.Value = new decimal(new int[] {
        2,
        0,
        0,
        0});
        this.numericUpDownWildcardLength.ValueChanged += new System.EventHandler(this.txbxTxtChange);
        // 
        // labelTo
        // 
        this.labelTo.AutoSize = true;
        this.labelTo.Location = new System.Drawing.Point(197, 127);
        this.labelTo.Name = "labelTo";
        this.labelTo.Size = new System.Drawing.Size(80, 13);
        this.labelTo.TabIndex = 11;
        this.labelTo.Text = "caractère égal à ";
        // 
        // numericUpDownWildcardMinimum
        // 
        this.numericUpDownWildcardMinimum.Location = new System.Drawing.Point(59, 94);
        this.numericUpDownWildcardMinimum.Name = "numericUpDownWildcardMinimum";
        this.numericUpDownWildcardMinimum.Size = new System.Drawing.Size(52, 20);
        this.numericUpDownWildcardMinimum.TabIndex = 2;
        this.numericUpDownWildcardMinimum.ValueChanged += new System.EventHandler(this.txbxTxtChange);
        // 
        // numericUpDownWildcardMaxValue
        // 
        this.numericUpDownWildcardMaxValue.Location = new System.Drawing.Point(139, 94);
        this.numericUpDownWildcardMaxValue.Maximum = new decimal(new int[] {
        100000,
        0,
        0,
        0});
        this.numericUpDownWildcardMaxValue.Name = "numericUpDownWildcardMaxStrLength";
        this.numericUpDownWildcardMaxValue.Size = new System.Drawing.Size(52, 20);
        this.numericUpDownWildcardMaxValue.TabIndex = 4;
        this.numericUpDownWildcardMaxValue.ValueChanged += new System.EventHandler(this.txbxTxtChange);
        // 
        // saveToControl
        // 
        this.saveToControl.SetCaption("Enregistrer la vidéo sous");
        this.saveToControl.Location = new System.Drawing.Point(7, 149);
        this.saveToControl.Name = "saveToControl";
        this.saveToControl.Size = new System.Drawing.Size(468, 42);
        this.saveToControl.TabIndex = 14;
        // 
        // uRLControl
        // 
        this.uRLControl.Location = new System.Drawing.Point(7, 0);
        this.uRLControl.Name = "uRLControl";
        this.uRLControl.Size = new System.Drawing.Size(468, 87);
        this.uRLControl.TabIndex = 0;
        this.uRLControl.SetTitle("URL");
        // 
        // captchaControl
        // 
        this.captchaControl.Location = new System.Drawing.Point(8, 304);
        this.captchaControl.Name = "captchaControl";
        this.captchaControl.Size = new System.Drawing.Size(468, 164);
        this.captchaControl.TabIndex = 17;
        // 
        // UrlRangeDialog
        // 
        this.AcceptButton = this.buttonOK;
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.CancelButton = this.buttonCancel;
        this.ClientSize = new System.Drawing.Size(482, 499);
        this.Controls.Add(this.captchaControl);
        this.Controls.Add(this.saveToControl);
        this.Controls.Add(this.uRLControl);
        this.Controls.Add(this.numericUpDownWildcardMaxValue);
        this.Controls.Add(this.numericUpDownWildcardMinimum);
        this.Controls.Add(this.labelTo);
        this.Controls.Add(this.numericUpDownWildcardLength);
        this.Controls.Add(this.labelWildcardRange);
        this.Controls.Add(this.buttonCancel);
        this.Controls.Add(this.buttonOK);
        this.Controls.Add(this.listBoxResult);
        this.Controls.Add(this.labelUrls);
        this.Controls.Add(this.textboxRange2);
        this.Controls.Add(this.labelRange1);
        this.Controls.Add(this.textboxRange1);
        this.Controls.Add(this.labelRange2);
        this.Controls.Add(this.radioButtonUrlsList);
        this.Controls.Add(this.radioButtonRange);
        this.Controls.Add(this.numericUpDownParts);
        this.Controls.Add(this.labelNbConn);
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = "DownloadDialog";
        this.ShowIcon = false;
        this.ShowInTaskbar = false;
        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
        this.Text = "Add Download";
        this.Load += new System.EventHandler(this.DownloadDialog_Load);
        ((System.ComponentModel.ISupportInitialize)(this.numericUpDownParts)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.numericUpDownWildcardLength)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.numericUpDownWildcardMinimum)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.numericUpDownWildcardMaxValue)).EndInit();
        this.ResumeLayout(false);
        this.PerformLayout();

    }
    #endregion
}
