using System;
using System.Windows.Forms;
using System.Drawing;

/// <summary>
/// Draws its own text and paints no background. Setting Text, Font, RightToLeft or the alignment
/// recreates the window handle, even when the value is unchanged.
/// </summary>
public sealed class GridFitLabel : System.Windows.Forms.Control
{
    private ContentAlignment textAlignment = ContentAlignment.TopLeft;

    public GridFitLabel()
    {
        // The label never takes focus through the Tab key.
        TabStop = false;
    }

    protected override void OnTextChanged(EventArgs e)
    {
        base.OnTextChanged(e);
    }

    protected override CreateParams CreateParams
    {
        get
        {
            CreateParams createParams = base.CreateParams;
            // Bit 32 is added on top of the extended style from the base class, whose bits are
            // kept.
            createParams.ExStyle |= 32;
            return createParams;
        }
    }

    /// <summary>
    /// Left empty so this control draws no background; only the text pixels are painted.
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
        try
        {
            // Errors during paint or message handling are swallowed, so a drawing failure never
            // escapes the message loop.
            base.WndProc(ref m);
            // After the base has handled message 15, the text is drawn again, on top of the draw
            // from OnPaint.
            if (m.Msg == 15)
            {
                DrawText();
            }
        }
        catch (Exception)
        {
        }
    }

    private void DrawText()
    {
        // Draws through CreateGraphics rather than the paint event's graphics, so the drawing is
        // not limited to the paint clip.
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
                        // Centred vertically: a height of 20 and text 14 tall give y = 3. Top
                        // alignments keep y = 0.
                        y = (Height - sizeF.Height) / 2f;
                        break;
                    case ContentAlignment.BottomLeft:
                    case ContentAlignment.BottomCenter:
                    case ContentAlignment.BottomRight:
                        y = Height - sizeF.Height;
                        break;
                }
                // The start value of -1 places left-aligned text one pixel left of the edge.
                x = -1f;
                switch (textAlignment)
                {
                    case ContentAlignment.TopLeft:
                    case ContentAlignment.MiddleLeft:
                    case ContentAlignment.BottomLeft:
                        // Right to left moves left alignment to the right edge: a width of 100 and
                        // text 40 wide give x = 60.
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
                // Grid-fitted one-bit text has no antialiased edges, which would otherwise blend
                // against the background that is not painted.
                graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.SingleBitPerPixelGridFit;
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
            // Recreating the handle makes the control redraw with the new value. This runs on
            // every set, including repeated identical values.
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
/// <summary>
/// Same drawing code as GridFitLabel, kept as a separate copy, so a change to one class is not seen
/// in the other.
/// </summary>
public sealed class GridFitCaptionLabel : System.Windows.Forms.Control
{
    private ContentAlignment textAlignment = ContentAlignment.TopLeft;

    public GridFitCaptionLabel()
    {
        TabStop = false;
    }

    protected override void OnTextChanged(EventArgs e)
    {
        base.OnTextChanged(e);
    }

    protected override CreateParams CreateParams
    {
        get
        {
            CreateParams createParams = base.CreateParams;
            createParams.ExStyle |= 32;
            return createParams;
        }
    }

    protected override void OnPaintBackground(PaintEventArgs e)
    {
    }

    protected override void OnPaint(PaintEventArgs e)
    {
        DrawText();
    }

    protected override void WndProc(ref Message m)
    {
        try
        {
            base.WndProc(ref m);
            if (m.Msg == 15)
            {
                DrawText();
            }
        }
        catch (Exception)
        {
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
                graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.SingleBitPerPixelGridFit;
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
