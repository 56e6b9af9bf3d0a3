/*
 * Extends the tagged column header with four image references (up, alternate, standard and down),
 * a marked flag and a free Metadata object. Each image and the flag live in a field read and
 * written only through its own Get/Set pair, and the class neither draws nor disposes the images.
 * The constructors differ only in which of text, width and images they set, and each first calls
 * gInit to clear the marked flag.
 */
using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// Column header with four optional images, up, alternate, standard and down, and a marked flag.
/// </summary>
public sealed class ImageColumnHeader : TaggedColumnHeader
{
    private System.Drawing.Image mImageColumnUp;
    private System.Drawing.Image mImageColumnAlternate;
    private System.Drawing.Image mImageColumnStandard;
    private System.Drawing.Image mImageColumnDown;
    /// <summary>
    /// Backs GetIsMarked and SetIsMarked, and starts false through gInit.
    /// </summary>
    private bool mIsInSort;
    /// <summary>
    /// Separate from the inherited Payload field, though both hold arbitrary objects.
    /// </summary>
    public object Metadata;

    #region Costruttori
    public ImageColumnHeader()
        : base()
    {
        gInit();
    }
    public ImageColumnHeader(string text)
        : base()
    {
        gInit();
        this.Text = text;
    }

    public ImageColumnHeader(string text, int width)
        : base()
    {
        gInit();
        this.Text = text;
        this.Width = width;
    }

    /// <summary>
    /// Leaves the alternate image null and the width at the base default.
    /// </summary>
    public ImageColumnHeader(string text, System.Drawing.Image imgUp, System.Drawing.Image imgDown, System.Drawing.Image imgStd)
        : base()
    {
        gInit();
        this.Text = text;
        this.mImageColumnUp = imgUp;
        this.mImageColumnDown = imgDown;
        this.mImageColumnStandard = imgStd;
    }

    /// <summary>
    /// Unlike the three-image overload, this one sets no standard image but does set the width.
    /// </summary>
    public ImageColumnHeader(string text, System.Drawing.Image imgUp, System.Drawing.Image imgDown, int width)
        : base()
    {
        gInit();
        this.Text = text;
        this.mImageColumnUp = imgUp;
        this.mImageColumnDown = imgDown;
        this.Width = width;
    }

    private void gInit()
    {
        this.mIsInSort = false;
    }
    #endregion

    public System.Drawing.Image GetUpImage()
    {
        return this.mImageColumnUp;
    }

    public void SetUpImage(System.Drawing.Image value)
    {
        this.mImageColumnUp = value;
    }

    public System.Drawing.Image GetAlternateImage()
    {
        return this.mImageColumnAlternate;
    }

    public void SetAlternateImage(System.Drawing.Image value)
    {
        this.mImageColumnAlternate = value;
    }

    public Image GetStandardImage()
    {
        return this.mImageColumnStandard;
    }

    public void SetStandardImage(Image value)
    {
        this.mImageColumnStandard = value;
    }

    public System.Drawing.Image GetDownImage()
    {
        return this.mImageColumnDown;
    }

    public void SetDownImage(System.Drawing.Image value)
    {
        this.mImageColumnDown = value;
    }

    public bool GetIsMarked()
    {
        return this.mIsInSort;
    }

    public void SetIsMarked(bool value)
    {
        this.mIsInSort = value;
    }
}
