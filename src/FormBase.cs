using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// Base of the main window. The designer code sets the window icon and the caption buttons
/// through these methods.
/// </summary>
public class FormBase : Form
{
    public void nf(Icon icon)
    {
        Icon = icon;
    }

    public Icon cfm()
    {
        return Icon;
    }

    public void ng(bool value)
    {
        MaximizeBox = value;
    }

    public void nh(bool value)
    {
        MinimizeBox = value;
    }
}
