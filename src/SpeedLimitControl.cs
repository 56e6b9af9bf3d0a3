using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

  
/// <summary>
/// Configure network speed
/// </summary>
public sealed class SpeedLimitControl : UserControl
{        
    private System.ComponentModel.IContainer components = null;
    private CheckBox limitCheckBox;
    private NumericUpDown limitUpDown;        
    private Label limitLabel;
    
    /// <summary>
    /// Configure network speed
    /// </summary>
    public SpeedLimitControl()
    {
        InitializeComponent();

        // Shows the current saved setting. The control itself never writes the setting back.
        Text = StringResources.LookupString(1477068002);
        limitCheckBox.Checked = SettingsStore.GetInstance().GetMarked();
        // The saved value is in bytes per second and is floored at 1024 so the box starts at its
        // minimum of 1 or more. For example, 5120 shows 5 and 500 shows 1; values above 1,024,000
        // exceed the maximum of 1000.
        limitUpDown.Value = (decimal)Math.Max(SettingsStore.GetInstance().GetWeight(), 1024) / 1024;
        // Setting Checked raises CheckedChanged only when the value changes. This explicit call
        // covers the case where it stays false.
        EnableLimit();
    }

    /// <summary>
    /// Realeses unmanaged resources and performs other cleanup operations before the
    /// component is reclaimed by garbage collection.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// This method is required for Windows Forms designer support.
    /// Do not change the method contents inside the source code editor. The Forms designer might
    /// not be able to load this method if it is changed.
    /// </summary>
    private void InitializeComponent()
    {
        this.limitCheckBox = new CheckBox();
        this.limitUpDown = new NumericUpDown();
        this.limitLabel = new Label();
        ((ISupportInitialize)(this.limitUpDown)).BeginInit();
        this.SuspendLayout();
        this.limitCheckBox.AutoSize = true;
        this.limitCheckBox.Location = new Point(0, 0);
        this.limitCheckBox.Name = StringResources.LookupString(1477067906);
        this.limitCheckBox.Size = new Size(111, 17);
        this.limitCheckBox.TabIndex = 0;
        this.limitCheckBox.Text = StringResources.LookupString(1477067927);
        this.limitCheckBox.UseVisualStyleBackColor = true;
        this.limitCheckBox.CheckedChanged += new System.EventHandler(this.OnLimitCheckedChanged);
        this.limitUpDown.Location = new Point(0, 48);
        this.limitUpDown.Maximum = new decimal(new int[] {
        1000,
        0,
        0,
        0});
        this.limitUpDown.Minimum = new decimal(new int[] {
        1,
        0,
        0,
        0});
        this.limitUpDown.Name = StringResources.LookupString(1477082093);
        this.limitUpDown.Size = new Size(96, 20);
        this.limitUpDown.TabIndex = 2;
        this.limitUpDown.Value = new decimal(new int[] {
        1,
        0,
        0,
        0});
        this.limitLabel.AutoSize = true;
        this.limitLabel.Location = new Point(-3, 32);
        this.limitLabel.Name = StringResources.LookupString(1477082110);
        this.limitLabel.Size = new Size(88, 13);
        this.limitLabel.TabIndex = 1;
        this.limitLabel.Text = StringResources.LookupString(1477067952);
        this.AutoScaleDimensions = new SizeF(6F, 13F);
        this.AutoScaleMode = AutoScaleMode.Font;
        this.Controls.Add(this.limitUpDown);
        this.Controls.Add(this.limitLabel);
        this.Controls.Add(this.limitCheckBox);
        this.Name = StringResources.LookupString(1477067591);
        this.Size = new Size(192, 71);
        ((ISupportInitialize)(this.limitUpDown)).EndInit();
        this.ResumeLayout(false);
        this.PerformLayout();
    }

    private void OnLimitCheckedChanged(object sender, EventArgs e)
    {
        EnableLimit();
    }

    /// <summary>
    /// Get speed limit in bytes/s
    /// </summary>
    public double GetLimitInBytes()
    {
        // The range is 1 to 1000 KB/s, giving 1024 to 1,024,000 bytes/s. The value is returned
        // even when the checkbox is clear, so check IsLimitEnabled first.
        return (double)limitUpDown.Value * 1024;
    }

    /// <summary>
    /// If speed limit is enabled
    /// </summary>
    public bool IsLimitEnabled()
    {
        return limitCheckBox.Checked;
    }

    /// <summary>
    /// Disable or enable the limit input based on the enabled checkbox state
    /// </summary>
    private void EnableLimit()
    {
        limitLabel.Enabled = limitCheckBox.Checked;
        limitUpDown.Enabled = limitCheckBox.Checked;
    }
}
