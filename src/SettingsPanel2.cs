/*
 * Edits four numbers in NumericUpDown boxes: allowed speed, maximum connections, seed ratio and
 * port. The constructor loads each box from the SettingsStore singleton, and the integer getters
 * read them back when SettingsExtensionUI.PersistSettings saves them. The speed box also shows its
 * value, formatted by SizeFormatter.ToSize, in a label beside it, refreshed on each ValueChanged.
 */
using System;
using System.Windows.Forms;

public sealed class SettingsPanel2 : UserControl
{
    private System.ComponentModel.IContainer components;

    private System.Windows.Forms.Label mDownloadSeedRatioLabel;
    private System.Windows.Forms.NumericUpDown mDownloadSeedRatioUpDown;
    private System.Windows.Forms.Label mDownloadForceAllowedSpeedLabel;
    private System.Windows.Forms.NumericUpDown mDownloadForceAllowedSpeedUpDown;
    private System.Windows.Forms.NumericUpDown mDownloadPortUpDown;
    private System.Windows.Forms.Label mDownloadPortLabel;
    private System.Windows.Forms.Label mDownloadMaximumConnectionLabel;
    private System.Windows.Forms.Label mDownloadForceAllowedSpeedLabel2;
    private System.Windows.Forms.NumericUpDown mDownloadMaximumConnectionUpDown;

    public SettingsPanel2()
    {
        this.Text = Configurations.Resources.TorrentServerConfiguration;

        // This must come before the value assignments below, because it creates the boxes and
        // raises the speed, connection and port maxima. A stored port of 8080 would throw against
        // the default maximum of 100.
        InitializeComponent();

        // NumericUpDown.Value throws unless the stored number lies between Minimum and Maximum.
        // The seed ratio box keeps the default range 0 to 100.
        mDownloadSeedRatioUpDown.Value = SettingsStore.GetInstance().GetOffset();
        mDownloadForceAllowedSpeedUpDown.Value = SettingsStore.GetInstance().GetTimestamp();
        mDownloadMaximumConnectionUpDown.Value = SettingsStore.GetInstance().GetDepth();
        mDownloadPortUpDown.Value = SettingsStore.GetInstance().GetIndex();

        // Assigning the stored speed fires ValueChanged only if it differs from the box's starting
        // value 0. A stored 0 would leave the label blank, so this call fills it in either way.
        mDownloadForceAllowedSpeedUpDown_ValueChanged(null, null);
    }

    public int GetPort()
    {
        // The cast cannot overflow, since each box's Maximum is at most int.MaxValue and its
        // Minimum is the default 0.
        return (int) mDownloadPortUpDown.Value;
    }

    public int GetForceAllowedSpeed()
    {
        return (int) mDownloadForceAllowedSpeedUpDown.Value;
    }

    public int GetMaximumConnections()
    {
        return (int) mDownloadMaximumConnectionUpDown.Value;
    }

    public int GetSeedRatio()
    {
        return (int) mDownloadSeedRatioUpDown.Value;
    }

    private void mDownloadForceAllowedSpeedUpDown_ValueChanged(object sender, EventArgs e)
    {
        mDownloadForceAllowedSpeedLabel2.Text = SizeFormatter.ToSize((int) mDownloadForceAllowedSpeedUpDown.Value);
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
        this.mDownloadSeedRatioLabel = new System.Windows.Forms.Label();
        this.mDownloadSeedRatioUpDown = new System.Windows.Forms.NumericUpDown();
        this.mDownloadForceAllowedSpeedLabel = new System.Windows.Forms.Label();
        this.mDownloadForceAllowedSpeedUpDown = new System.Windows.Forms.NumericUpDown();
        this.mDownloadPortUpDown = new System.Windows.Forms.NumericUpDown();
        this.mDownloadPortLabel = new System.Windows.Forms.Label();
        this.mDownloadForceAllowedSpeedLabel2 = new System.Windows.Forms.Label();
        this.mDownloadMaximumConnectionLabel = new System.Windows.Forms.Label();
        this.mDownloadMaximumConnectionUpDown = new System.Windows.Forms.NumericUpDown();
        ((System.ComponentModel.ISupportInitialize)(this.mDownloadSeedRatioUpDown)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.mDownloadForceAllowedSpeedUpDown)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.mDownloadPortUpDown)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.mDownloadMaximumConnectionUpDown)).BeginInit();
        this.SuspendLayout();
        //
        // mDownloadSeedRatioLabel
        //
        this.mDownloadSeedRatioLabel.AutoSize = true;
        this.mDownloadSeedRatioLabel.Location = new System.Drawing.Point(-3, 95);
        this.mDownloadSeedRatioLabel.Name = "mDownloadSeedRatioLabel";
        this.mDownloadSeedRatioLabel.Size = new System.Drawing.Size(65, 13);
        this.mDownloadSeedRatioLabel.TabIndex = 5;
        this.mDownloadSeedRatioLabel.Text = "Seed ratio";
        //
        // mDownloadSeedRatioUpDown
        //
        this.mDownloadSeedRatioUpDown.Location = new System.Drawing.Point(0, 112);
        this.mDownloadSeedRatioUpDown.Name = "mDownloadSeedRatioUpDown";
        this.mDownloadSeedRatioUpDown.Size = new System.Drawing.Size(96, 20);
        this.mDownloadSeedRatioUpDown.TabIndex = 6;
        //
        // mDownloadForceAllowedSpeedLabel
        //
        this.mDownloadForceAllowedSpeedLabel.AutoSize = true;
        this.mDownloadForceAllowedSpeedLabel.Location = new System.Drawing.Point(-3, 0);
        this.mDownloadForceAllowedSpeedLabel.Name = "mDownloadForceAllowedSpeedLabel";
        this.mDownloadForceAllowedSpeedLabel.Size = new System.Drawing.Size(95, 13);
        this.mDownloadForceAllowedSpeedLabel.TabIndex = 0;
        this.mDownloadForceAllowedSpeedLabel.Text = "Allowed download speed";
        //
        // mDownloadForceAllowedSpeedUpDown
        //
        this.mDownloadForceAllowedSpeedUpDown.Location = new System.Drawing.Point(0, 17);
        this.mDownloadForceAllowedSpeedUpDown.Maximum = new decimal(new int[] { int.MaxValue, 0, 0, 0 });
        this.mDownloadForceAllowedSpeedUpDown.Name = "mDownloadForceAllowedSpeedUpDown";
        this.mDownloadForceAllowedSpeedUpDown.Size = new System.Drawing.Size(116, 20);
        this.mDownloadForceAllowedSpeedUpDown.TabIndex = 1;
        this.mDownloadForceAllowedSpeedUpDown.ValueChanged += new System.EventHandler(this.mDownloadForceAllowedSpeedUpDown_ValueChanged);
        //
        // mDownloadPortUpDown
        //
        this.mDownloadPortUpDown.Location = new System.Drawing.Point(0, 160);
        this.mDownloadPortUpDown.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
        this.mDownloadPortUpDown.Name = "mDownloadPortUpDown";
        this.mDownloadPortUpDown.Size = new System.Drawing.Size(96, 20);
        this.mDownloadPortUpDown.TabIndex = 8;
        //
        // mDownloadPortLabel
        //
        this.mDownloadPortLabel.AutoSize = true;
        this.mDownloadPortLabel.Location = new System.Drawing.Point(-3, 143);
        this.mDownloadPortLabel.Name = "mDownloadPortLabel";
        this.mDownloadPortLabel.Size = new System.Drawing.Size(129, 13);
        this.mDownloadPortLabel.TabIndex = 7;
        this.mDownloadPortLabel.Text = "Port for servers to receive connections";
        //
        // mDownloadForceAllowedSpeedLabel2
        //
        this.mDownloadForceAllowedSpeedLabel2.AutoSize = true;
        this.mDownloadForceAllowedSpeedLabel2.Location = new System.Drawing.Point(122, 19);
        this.mDownloadForceAllowedSpeedLabel2.Name = "mDownloadForceAllowedSpeedLabel2";
        this.mDownloadForceAllowedSpeedLabel2.Size = new System.Drawing.Size(54, 13);
        this.mDownloadForceAllowedSpeedLabel2.TabIndex = 2;
        this.mDownloadForceAllowedSpeedLabel2.Text = " ";
        //
        // mDownloadMaximumConnectionLabel
        //
        this.mDownloadMaximumConnectionLabel.AutoSize = true;
        this.mDownloadMaximumConnectionLabel.Location = new System.Drawing.Point(-3, 48);
        this.mDownloadMaximumConnectionLabel.Name = "mDownloadMaximumConnectionLabel";
        this.mDownloadMaximumConnectionLabel.Size = new System.Drawing.Size(80, 13);
        this.mDownloadMaximumConnectionLabel.TabIndex = 3;
        this.mDownloadMaximumConnectionLabel.Text = "Maximum connection";
        //
        // mDownloadMaximumConnectionUpDown
        //
        this.mDownloadMaximumConnectionUpDown.Location = new System.Drawing.Point(0, 65);
        this.mDownloadMaximumConnectionUpDown.Maximum = new decimal(new int[] { int.MaxValue, 0, 0, 0 });
        this.mDownloadMaximumConnectionUpDown.Name = "mDownloadMaximumConnectionUpDown";
        this.mDownloadMaximumConnectionUpDown.Size = new System.Drawing.Size(116, 20);
        this.mDownloadMaximumConnectionUpDown.TabIndex = 4;
        //
        // SettingsPanel2
        //
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.Controls.Add(this.mDownloadMaximumConnectionLabel);
        this.Controls.Add(this.mDownloadMaximumConnectionUpDown);
        this.Controls.Add(this.mDownloadPortUpDown);
        this.Controls.Add(this.mDownloadPortLabel);
        this.Controls.Add(this.mDownloadSeedRatioLabel);
        this.Controls.Add(this.mDownloadForceAllowedSpeedLabel2);
        this.Controls.Add(this.mDownloadSeedRatioUpDown);
        this.Controls.Add(this.mDownloadForceAllowedSpeedLabel);
        this.Controls.Add(this.mDownloadForceAllowedSpeedUpDown);
        this.Name = "TorrentGUI/TorrentServerConfigurationPage";
        this.Size = new System.Drawing.Size(363, 282);
        ((System.ComponentModel.ISupportInitialize)(this.mDownloadSeedRatioUpDown)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.mDownloadForceAllowedSpeedUpDown)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.mDownloadPortUpDown)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.mDownloadMaximumConnectionUpDown)).EndInit();
        this.ResumeLayout(false);
        this.PerformLayout();
    }
    #endregion
}
