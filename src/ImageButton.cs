/*
 * Draws a picture button that switches between a normal, a hover and a disabled bitmap, and that
 * ignores clicks while grayed. Images come in through the setters. On the first paint, the normal,
 * disabled, scaled and bright images are resized once to 47 by 40. On every paint after that, the
 * normal and disabled images are shrunk again if they no longer fit the control. The hover bitmap
 * sets the control's size and also acts as a backdrop: while the mouse is over the button, the
 * normal image is stamped into it and the composite is drawn. Mouse enter and leave flip isHovered
 * and repaint.
 */
using System;
using System.Windows.Forms;

using System.Drawing;      // Pour le type Image

public sealed class ImageButton : Control
{
    private Image _normalImage;
    private Image _hoverImage;
    private Image _disabledImage;
    private Image _scaledImage;
    private Image _brightImage;

    public bool isHovered;

    public bool isGrayed;

    public bool grayedChanged;

    /// <summary>
    /// Guards the one-time resize in OnPaint. m_EnableResizeManager starts true and the first paint
    /// clears it, so images set after that first paint are never brought to 47 by 40 and only meet
    /// the per-paint shrink rule.
    /// </summary>
    private object resizeLock = new object();

    private bool m_EnableResizeManager = true;

    public ImageButton()
    {
        // Double buffering paints into an off-screen buffer, which avoids flicker when the hover
        // image replaces the normal one.
        DoubleBuffered = true;
    }

    #region Méthodes

    public bool IsGrayed()
    {
        return isGrayed;
    }

    /// <summary>
    /// This class never resets grayedChanged. Refresh repaints immediately instead of waiting for
    /// the next paint cycle.
    /// </summary>
    public void SetGrayed(bool Value)
    {
        grayedChanged = true;

        isGrayed = Value;

        Refresh();
    }

    /// <summary>
    /// Tints Img in place by stroking a translucent black or white line over it, then returns that
    /// same object; a Brightness of 50 leaves it as it was.
    /// </summary>
    private static Image IncreaseBrightness(Image Img, int Brightness)
    {
        Graphics g = Graphics.FromImage(Img);
        if (50 == Brightness)
        {
            return Img;
        }
        
        // Alpha drops by 5 per step below 50, so Brightness 40 gives a black wash of alpha 50, and
        // Brightness 0 gives alpha 250.
        if (Brightness < 50)
        {
            // Image plus sombre
            int Alpha = 250 - 5 * Brightness;
            // A pen twice the image width, drawn along the diagonal from corner to corner, covers
            // every pixel, so one stroke tints the whole bitmap.
            using (Pen p = new Pen(Color.FromArgb(Alpha, 0, 0, 0), Img.Width * 2))
            {
                g.DrawLine(p, new Point(0, 0), new Point(Img.Width, Img.Height));
            }
        }

        // Brightness 60, the only value this class passes, gives a white wash of alpha 5 × 10 =
        // 50. Color.FromArgb rejects alpha above 255, so only Brightness from -1 through 101 is
        // accepted.
        if (Brightness > 50)
        {
            // Image plus lumineuse
            int Alpha = 5 * (Brightness - 50);
            using (Pen p = new Pen(Color.FromArgb(Alpha, 255, 255, 255), Img.Width * 2))
            {
                g.DrawLine(p, new Point(0, 0), new Point(Img.Width, Img.Height));
            }
        }

        g.Save();
        g.Dispose();
        return Img;
    }

    #region GestionTaille
    public Size GetSize()
    {
        return Size;
    }

    public void SetSize(Size Value)
    {
        Size = Value;
    }
    #endregion

    #region Images
    public Image GetNormalImage()
    {
        return _normalImage;
    }

    public void SetNormalImage(Image Value)
    {
        _normalImage = Value;
    }

    public Image GetScaledImage()
    {
        return _scaledImage;
    }

    public void SetScaledImage(Image Value)
    {
        // The new Bitmap is a separate copy of Value, so IncreaseBrightness can draw on it without
        // touching the caller's image.
        _scaledImage = new Bitmap(Value);
        // IncreaseBrightness draws on the bitmap it is given and returns it, so both fields refer
        // to the one brightened copy.
        _brightImage = IncreaseBrightness(_scaledImage, 60);
    }

    public Image GetHoverImage()
    {
        return _hoverImage;
    }

    public void SetHoverImage(Image value)
    {
        _hoverImage = value;
    }

    public Image GetDisabledImage()
    {
        return _disabledImage;
    }

    public void SetDisabledImage(Image value)
    {
        _disabledImage = value;
    }
    #endregion

    protected override void OnMouseEnter(EventArgs e)
    {
        isHovered = true;
        // Invalidate marks the control dirty and Update paints it at once, so the hover image
        // appears without waiting; OnMouseLeave only invalidates.
        Invalidate();
        Update();
        base.OnMouseEnter(e);
    }

    protected override void OnMouseLeave(EventArgs e)
    {
        isHovered = false;
        Invalidate();
        base.OnMouseLeave(e);
    }

    /// <summary>
    /// Stretches the source to exactly toWidth by toHeight with default quality and does not keep
    /// the aspect ratio. OnPaint uses this method for its per-paint shrink.
    /// </summary>
    public static Bitmap ResizeBitmap(Bitmap SourceBitmap, int toWidth, int toHeight)
    {
        Bitmap dest = new Bitmap(toWidth, toHeight);

        using (Graphics g = Graphics.FromImage(dest))
        {
            g.DrawImage(SourceBitmap, 0, 0, toWidth, toHeight);
        }

        return dest;
    }

    /// <summary>
    /// While grayed, Click is swallowed, so a grayed button raises no Click event.
    /// </summary>
    protected override void OnClick(EventArgs e)
    {
        if (!IsGrayed())
        {
            base.OnClick(e);
        }
    }
    #endregion

    #region Redimensionnement
    /// <summary>
    /// Redimensionne l'image en haute qualité
    /// </summary>
    /// <param name="SourceBitmap">Image source</param>
    /// <param name="toWidth">Largeur de l'image</param>
    /// <param name="toHeight">Hauteur de l'image</param>
    /// <returns>Image sous forme de bitmap</returns>
    private static Bitmap ResizeImage(Bitmap SourceBitmap, int toWidth, int toHeight)
    {
        // A null image stays null, so the first-paint pass can run over images that were never
        // set.
        if (SourceBitmap == null)
        {
            return null;
        }

        Bitmap dest = new Bitmap(toWidth, toHeight);

        using (Graphics g = Graphics.FromImage(dest))
        {
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            g.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;
            g.DrawImage(SourceBitmap, new Rectangle(0, 0, toWidth, toHeight));
        }

        return dest;
    }
    #endregion

    #region Paint
    protected override void OnPaint(PaintEventArgs e)
    {
        // The flag is checked and cleared under the lock, so only one paint ever runs this block.
        lock (resizeLock)
        {
            if (m_EnableResizeManager)
            {
                m_EnableResizeManager = false;
                const int width = 47;
                const int height = 40;

                // Each cast needs the stored image to be a Bitmap, or it throws
                // InvalidCastException. The hover image is not part of this pass.
                _normalImage = ResizeImage((Bitmap)_normalImage, width, height);
                _disabledImage = ResizeImage((Bitmap)_disabledImage, width, height);
                _scaledImage = ResizeImage((Bitmap)_scaledImage, width, height);
                _brightImage = ResizeImage((Bitmap)_brightImage, width, height);
            }
        }

        ///////////////////////////////////////////
        // Si le contrôle sera redimensionné   

        const int LeftImageBase = 3;
        const int TopImageBase = 6;

        if (_normalImage != null)
        {
            // The image is shrunk to one pixel inside the control when either side no longer fits.
            // For example, a 47 by 40 image in a 40 by 40 control becomes 39 by 39. An image
            // exactly as wide or as tall as the control is shrunk too.
            if ((Size.Width <= _normalImage.Width) || (_normalImage.Height >= Size.Height))
            {
                _normalImage = ResizeBitmap((Bitmap)_normalImage, Size.Width - 1, Size.Height - 1);
            }
        }

        if (_disabledImage != null)
        {
            if ((Size.Width <= _disabledImage.Width) || (_disabledImage.Height >= Size.Height))
            {
                _disabledImage = ResizeBitmap((Bitmap)_disabledImage, Size.Width - 1, Size.Height - 1);
            }
        }

        // The control takes its size from the hover image, 3 pixels wider and 6 taller.
        // _hoverImage must be set before the first paint because it is read here without a null
        // check.
        Width = _hoverImage.Width + LeftImageBase;
        Height = _hoverImage.Height + TopImageBase;

        if ((isHovered) && (!IsGrayed()))
        {
            // This branch runs only when the button is not grayed, so baseImage ends up as the
            // normal image or stays null.
            Image baseImage = null;
            if (_normalImage != null && !IsGrayed())
            {
                baseImage = _normalImage;
            }
            else
            {
                if ((IsGrayed()) && (GetDisabledImage() != null))
                {
                    baseImage = GetDisabledImage();
                }
            }
            if (baseImage != null && _hoverImage != null)
            {
                // The normal image is drawn into the hover bitmap itself at (6, 4), so the hover
                // bitmap keeps it afterwards. Drawing the composite at (3, 6) puts the normal
                // image at (9, 10) on screen.
                using (Graphics Gr = Graphics.FromImage(_hoverImage))
                {
                    Gr.DrawImage(baseImage, LeftImageBase + 3, TopImageBase - 2);
                }
                e.Graphics.DrawImage(_hoverImage, LeftImageBase, TopImageBase);
            }
        }
        else
        {
            if (_normalImage != null && !IsGrayed())
            {
                // (3 × 2 + 3, 6 × 2 − 2) = (9, 10), the same spot the hovered composite uses, so
                // the picture does not shift on hover.
                e.Graphics.DrawImage(_normalImage, LeftImageBase * 2 + 3, TopImageBase * 2 - 2);
            }
            else
            {
                if ((IsGrayed()) && (GetDisabledImage() != null))
                {
                    e.Graphics.DrawImage(GetDisabledImage(), LeftImageBase * 2 + 3, TopImageBase * 2 - 2);
                }
            }
        }
    }
    #endregion
}
