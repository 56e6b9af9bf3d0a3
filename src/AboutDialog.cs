using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

/// <summary>
/// Shows the program's name and version, both read from the assembly.
/// </summary>
public sealed class AboutDialog : Form
{
    private Label nameLabel;
    private Button okButton;

    public AboutDialog()
    {
        // The assembly that holds this class supplies both the title and the version text.
        AssemblyName assembly = Assembly.GetExecutingAssembly().GetName();

        nameLabel = new Label();
        okButton = new Button();
        SuspendLayout();

        nameLabel.Location = new Point(12, 12);
        nameLabel.Size = new Size(256, 40);
        nameLabel.Text = assembly.Name + " " + assembly.Version;
        nameLabel.TextAlign = ContentAlignment.MiddleCenter;

        okButton.DialogResult = DialogResult.OK;
        okButton.Location = new Point(102, 60);
        okButton.Size = new Size(75, 23);
        okButton.Text = "OK";

        // Enter and Esc both press OK, so the dialog always closes with DialogResult.OK.
        AcceptButton = okButton;
        CancelButton = okButton;
        ClientSize = new Size(280, 95);
        Controls.Add(nameLabel);
        Controls.Add(okButton);
        FormBorderStyle = FormBorderStyle.FixedDialog;
        MaximizeBox = false;
        MinimizeBox = false;
        ShowInTaskbar = false;
        StartPosition = FormStartPosition.CenterParent;
        Text = assembly.Name;
        // Pending layout is not run here; the fixed positions set above need none.
        ResumeLayout(false);
    }
}
