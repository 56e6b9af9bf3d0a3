using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// Base of the main window. The designer code sets the window icon and the caption buttons
/// through these methods.
/// </summary>
public class FormBase : Form
{
    /// <summary>
    /// These forward straight to the inherited Form properties, with no checks or extra behaviour.
    /// </summary>
    public void SetIcon(Icon icon)
    {
        Icon = icon;
    }

    public Icon GetIcon()
    {
        return Icon;
    }

    public void SetMaximizeBox(bool value)
    {
        MaximizeBox = value;
    }

    public void SetMinimizeBox(bool value)
    {
        MinimizeBox = value;
    }
}
