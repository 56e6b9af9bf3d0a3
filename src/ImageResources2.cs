using System.Drawing;
using System.Drawing.Drawing2D;

/// <summary>
/// The sort arrows shown in the download list's column headers.
/// </summary>
internal static class ImageResources2
{
    private const int ArrowSize = 16;

    /// <summary>
    /// Arrow pointing down, for a descending sort.
    /// </summary>
    internal static Image GetSortDescendingImage()
    {
        // The triangle spans x 4 to 12 and y 6 to 11, centred on x = 8. The ascending arrow is the
        // same shape flipped vertically.
        return DrawArrow(new Point[] { new Point(4, 6), new Point(12, 6), new Point(8, 11) });
    }

    /// <summary>
    /// Arrow pointing up, for an ascending sort.
    /// </summary>
    internal static Image GetSortAscendingImage()
    {
        return DrawArrow(new Point[] { new Point(4, 11), new Point(12, 11), new Point(8, 6) });
    }

    /// <summary>
    /// Each call creates a new 16 by 16 bitmap, which the caller owns and should dispose.
    /// </summary>
    private static Image DrawArrow(Point[] triangle)
    {
        Bitmap bitmap = new Bitmap(ArrowSize, ArrowSize);
        using (Graphics graphics = Graphics.FromImage(bitmap))
        {
            graphics.Clear(Color.Transparent);
            graphics.SmoothingMode = SmoothingMode.AntiAlias;
            graphics.FillPolygon(Brushes.DimGray, triangle);
        }
        return bitmap;
    }
}
