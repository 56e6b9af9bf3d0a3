using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// Shown on its own thread when a feature needs a registered account: batch downloads while
/// unregistered, or a login the server does not accept. It offers the same purchase link as the
/// main window's buy label.
/// </summary>
public sealed class HiddenApplicationForm : Form
{
    private LinkLabel buyLink;

    public HiddenApplicationForm()
    {
        buyLink = new LinkLabel();
        // Layout stays suspended until every property is set. ResumeLayout(false) then resumes
        // without forcing an immediate layout pass.
        SuspendLayout();

        buyLink.Dock = DockStyle.Fill;
        // Uses the form's font family at 12 points bold, not the label's default font.
        buyLink.Font = new Font(Font.FontFamily, 12f, FontStyle.Bold);
        buyLink.Text = StringResources.LookupString(1477075362);
        buyLink.TextAlign = ContentAlignment.MiddleCenter;
        buyLink.LinkClicked += new LinkLabelLinkClickedEventHandler(BuyLink_LinkClicked);

        ClientSize = new Size(320, 90);
        Controls.Add(buyLink);
        FormBorderStyle = FormBorderStyle.FixedToolWindow;
        MaximizeBox = false;
        MinimizeBox = false;
        StartPosition = FormStartPosition.CenterScreen;
        Text = StringResources.LookupString(1477055198);
        TopMost = true;
        ResumeLayout(false);
    }

    private void BuyLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
        // The link is opened before the form closes; if Process.Start throws, Close is not
        // reached.
        Process.Start(StringResources.LookupString(1477054832));
        Close();
    }
}
