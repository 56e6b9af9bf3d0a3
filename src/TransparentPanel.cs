using System.Windows.Forms;

public sealed class TransparentPanel : Panel
{
	protected override CreateParams CreateParams
	{
		get
		{
			CreateParams cp = base.CreateParams;
			// Setting this extended style makes the panel transparent to the mouse and lets
			// siblings beneath show through; the background paint is skipped for the same reason.
			cp.ExStyle |= 32;
			return cp;
		}
	}

	public TransparentPanel()
	{
	}

	protected override void OnPaintBackground(PaintEventArgs e)
	{
	}
}
public sealed class TransparentOverlayPanel : Panel
{
	protected override CreateParams CreateParams
	{
		get
		{
			CreateParams cp = base.CreateParams;
			cp.ExStyle |= 32;
			return cp;
		}
	}

	public TransparentOverlayPanel()
	{
	}

	protected override void OnPaintBackground(PaintEventArgs e)
	{
	}
}
