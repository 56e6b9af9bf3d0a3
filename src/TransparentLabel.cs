using System.Windows.Forms;
using System.Drawing;

public sealed class TransparentLabel : System.Windows.Forms.Control
{
    private ContentAlignment textAlignment = ContentAlignment.TopLeft;

    public TransparentLabel()
    {
        TabStop = false;
    }

    protected override CreateParams CreateParams
    {
        get
        {
            CreateParams createParams = base.CreateParams;
            // Extended style 32 is WS_EX_TRANSPARENT, so the parent is drawn first and shows
            // through behind the text.
            createParams.ExStyle |= 32;
            return createParams;
        }
    }

    /// <summary>
    /// The background is left unpainted so that the parent shows through. Painting it would cover
    /// the transparency.
    /// </summary>
    protected override void OnPaintBackground(PaintEventArgs e)
    {
    }

    protected override void OnPaint(PaintEventArgs e)
    {
        DrawText();
    }

    protected override void WndProc(ref Message m)
    {
        base.WndProc(ref m);
        // Message 15 is WM_PAINT. The text is drawn again after the default handling, so it stays
        // on top of what the parent drew.
        if (m.Msg == 15)
        {
            DrawText();
        }
    }

    private void DrawText()
    {
        using (Graphics graphics = CreateGraphics())
        {
            SolidBrush solidBrush = new SolidBrush(ForeColor);
            try
            {
                SizeF sizeF = graphics.MeasureString(Text, Font);
                float y = 0f;
                float x;
                switch (textAlignment)
                {
                    case ContentAlignment.MiddleLeft:
                    case ContentAlignment.MiddleCenter:
                    case ContentAlignment.MiddleRight:
                        y = (Height - sizeF.Height) / 2f;
                        break;
                    case ContentAlignment.BottomLeft:
                    case ContentAlignment.BottomCenter:
                    case ContentAlignment.BottomRight:
                        y = Height - sizeF.Height;
                        break;
                }
                // The value -1 moves left-aligned text one pixel to the left. In right-to-left
                // layout, the left and right placements swap.
                x = -1f;
                switch (textAlignment)
                {
                    case ContentAlignment.TopLeft:
                    case ContentAlignment.MiddleLeft:
                    case ContentAlignment.BottomLeft:
                        x = (RightToLeft == RightToLeft.Yes) ? Width - sizeF.Width : -1f;
                        break;
                    case ContentAlignment.TopCenter:
                    case ContentAlignment.MiddleCenter:
                    case ContentAlignment.BottomCenter:
                        x = (Width - sizeF.Width) / 2f;
                        break;
                    case ContentAlignment.TopRight:
                    case ContentAlignment.MiddleRight:
                    case ContentAlignment.BottomRight:
                        x = (RightToLeft == RightToLeft.Yes) ? -1f : Width - sizeF.Width;
                        break;
                }
                graphics.DrawString(Text, Font, solidBrush, x, y);
            }
            finally
            {
                solidBrush.Dispose();
            }
        }
    }

    public override string Text
    {
        get
        {
            return base.Text;
        }
        set
        {
            base.Text = value;
            // The handle is recreated so the window is invalidated and redrawn with the parent
            // behind it. Without this, the old text would stay visible under the new text.
            RecreateHandle();
        }
    }

    public override RightToLeft RightToLeft
    {
        get
        {
            return base.RightToLeft;
        }
        set
        {
            base.RightToLeft = value;
            RecreateHandle();
        }
    }

    public override System.Drawing.Font Font
    {
        get
        {
            return base.Font;
        }
        set
        {
            base.Font = value;
            RecreateHandle();
        }
    }

    public ContentAlignment GetTextAlignment()
    {
        return textAlignment;
    }

    public void SetTextAlignment(System.Drawing.ContentAlignment alignment)
    {
        textAlignment = alignment;
        RecreateHandle();
    }
}
