/*
 * Fixed-size modal form that hosts a SpeedLimitControl above OK and Cancel buttons. The buttons'
 * DialogResult values close the form, and Enter and Esc map to them. After ShowDialog, callers
 * read the internal speedLimitControl's values.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

public sealed class SpeedLimitDialog : System.Windows.Forms.Form
{
    private System.ComponentModel.IContainer components = null;
    private Button cancelButton;
    private Button okButton;
    internal SpeedLimitControl speedLimitControl;

    public SpeedLimitDialog()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Realeses unmanaged resources and performs other cleanup operations before the
    /// component is reclaimed by garbage collection.
    /// </summary>
    /// <param name="disposing">If true then dispose the managed resources too</param>
    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        this.cancelButton = new Button();
        this.okButton = new Button();
        this.speedLimitControl = new SpeedLimitControl();
        this.SuspendLayout();
        this.cancelButton.DialogResult = DialogResult.Cancel;
        this.cancelButton.Location = new System.Drawing.Point(105, 88);
        this.cancelButton.Name = StringResources.LookupString(1477052491);
        this.cancelButton.Size = new System.Drawing.Size(75, 23);
        this.cancelButton.TabIndex = 2;
        this.cancelButton.Text = StringResources.LookupString(1477051424);
        this.cancelButton.UseVisualStyleBackColor = true;
        this.okButton.DialogResult = DialogResult.OK;
        this.okButton.Location = new System.Drawing.Point(24, 88);
        this.okButton.Name = StringResources.LookupString(1477052507);
        this.okButton.Size = new System.Drawing.Size(75, 23);
        this.okButton.TabIndex = 1;
        this.okButton.Text = StringResources.LookupString(1477051595);
        this.okButton.UseVisualStyleBackColor = true;
        this.speedLimitControl.Location = new System.Drawing.Point(8, 8);
        this.speedLimitControl.Name = StringResources.LookupString(1477067606);
        this.speedLimitControl.Size = new System.Drawing.Size(168, 71);
        this.speedLimitControl.TabIndex = 0;
        this.AcceptButton = this.okButton;
        this.AutoScaleDimensions = new SizeF(6F, 13F);
        this.AutoScaleMode = AutoScaleMode.Font;
        this.CancelButton = this.cancelButton;
        this.ClientSize = new System.Drawing.Size(186, 117);
        this.Controls.Add(this.speedLimitControl);
        this.Controls.Add(this.cancelButton);
        this.Controls.Add(this.okButton);
        this.FormBorderStyle = FormBorderStyle.FixedSingle;
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = StringResources.LookupString(1477067622);
        this.ShowIcon = false;
        this.ShowInTaskbar = false;
        this.StartPosition = FormStartPosition.CenterScreen;
        this.Text = StringResources.LookupString(1477067520);
        this.ResumeLayout(false);
    }
}
