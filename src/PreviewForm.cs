using System;
using System.Drawing;
using System.Windows.Forms;
using MyDownloader.Core;

/// <summary>
/// Lists the links read from a links file, one per line, before they are added.
/// </summary>
public sealed class PreviewForm : Form
{
    private ListBox linksList;
    private Button closeButton;

    public PreviewForm(ResourceLocation[] links)
    {
        linksList = new ListBox();
        closeButton = new Button();
        SuspendLayout();

        linksList.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        linksList.HorizontalScrollbar = true;
        // Without integral height the list keeps its exact anchored size instead of snapping to
        // whole rows.
        linksList.IntegralHeight = false;
        linksList.Location = new Point(8, 8);
        linksList.Size = new Size(448, 260);
        // Each item shows the location's ToString(). A null array throws here.
        linksList.Items.AddRange(links);

        closeButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        closeButton.DialogResult = DialogResult.OK;
        closeButton.Location = new Point(381, 276);
        closeButton.Size = new Size(75, 23);
        closeButton.Text = "Aceptar";

        AcceptButton = closeButton;
        // The single button serves both Enter and Esc, and both close with OK.
        CancelButton = closeButton;
        ClientSize = new Size(464, 307);
        Controls.Add(linksList);
        Controls.Add(closeButton);
        MaximizeBox = false;
        MinimizeBox = false;
        ShowInTaskbar = false;
        StartPosition = FormStartPosition.CenterParent;
        Text = "Resultados";
        ResumeLayout(false);
    }
}
