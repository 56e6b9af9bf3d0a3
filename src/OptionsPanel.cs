using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

public sealed class OptionsPanel : UserControl
{
    private IContainer components;
    private CheckBox checkShareDownloadLink;
    private CheckBox checkShareStreamMediaLink;

    public OptionsPanel()
    {
        // The title and the names are looked up by id, so they are only available once the string
        // resource can be read.
        Text = StringResources.LookupString(1477081065);
        // Text is set before the child controls exist. InitializeComponent later sets Name from
        // the same string id.
        InitializeComponent();
    }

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
        checkShareDownloadLink = new CheckBox();
        checkShareStreamMediaLink = new CheckBox();
        SuspendLayout();
        checkShareDownloadLink.AutoSize = true;
        checkShareDownloadLink.Location = new Point(4, 4);
        checkShareDownloadLink.Name = StringResources.LookupString(1477052790);
        checkShareDownloadLink.Size = new Size(114, 17);
        checkShareDownloadLink.TabIndex = 0;
        checkShareDownloadLink.Text = StringResources.LookupString(1477081083);
        checkShareDownloadLink.UseVisualStyleBackColor = true;
        checkShareStreamMediaLink.AutoSize = true;
        checkShareStreamMediaLink.Location = new Point(4, 27);
        checkShareStreamMediaLink.Name = StringResources.LookupString(1477075624);
        checkShareStreamMediaLink.Size = new Size(146, 17);
        checkShareStreamMediaLink.TabIndex = 1;
        checkShareStreamMediaLink.Text = StringResources.LookupString(1477080964);
        checkShareStreamMediaLink.UseVisualStyleBackColor = true;
        AutoScaleDimensions = new SizeF(6F, 13F);
        AutoScaleMode = AutoScaleMode.Font;
        Controls.Add(checkShareStreamMediaLink);
        Controls.Add(checkShareDownloadLink);
        Name = StringResources.LookupString(1477081065);
        Size = new Size(214, 150);
        ResumeLayout(false);
        PerformLayout();
    }
}
