using System;
using System.Drawing;
using System.Windows.Forms;
using MyDownloader.Core;

/// <summary>
/// A captioned box for one URL. In a URL template "*" stands for the part that varies.
/// </summary>
public sealed class SourceListControl : UserControl
{
    private Label titleLabel;
    private TextBox urlTextBox;

    public SourceListControl()
    {
        titleLabel = new Label();
        urlTextBox = new TextBox();
        SuspendLayout();

        titleLabel.AutoSize = true;
        titleLabel.Location = new Point(0, 2);

        // Anchored left and right, the box stretches with the control when it is resized.
        urlTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        urlTextBox.Location = new Point(0, 19);
        urlTextBox.Size = new Size(347, 20);

        Controls.Add(titleLabel);
        Controls.Add(urlTextBox);
        Size = new Size(347, 45);
        ResumeLayout(false);
        PerformLayout();
    }

    public void SetTitle(string title)
    {
        titleLabel.Text = title;
    }

    public void AddUrlTextChangedHandler(EventHandler handler)
    {
        urlTextBox.TextChanged += handler;
    }

    /// <summary>
    /// Returns a new location for the text as typed, with its protocol provider bound when the
    /// text is a URL.
    /// </summary>
    public ResourceLocation GetURL()
    {
        // Trimming first keeps spaces or line breaks from pasting out of the URL. Empty text is
        // still passed on.
        return ResourceLocation.FromURL(urlTextBox.Text.Trim(), null);
    }
}
