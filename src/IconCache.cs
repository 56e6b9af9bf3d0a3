/*
 * Keeps one shared 16x16, 32-bit ImageList keyed by lowercased extension or folder state, and
 * fills it lazily with shell icons so callers can refer to an icon by index or by image. Every
 * lookup first calls GetImageList to create the list on demand, then loads an icon only when its
 * key is missing, so later requests for the same key reuse the entry.
 */
using System;
using MyDownloader.Core;
using System.Windows.Forms;
using System.Drawing;

public sealed class IconCache
{
    private static ImageList list;

    public static ImageList GetImageList()
    {
        if (list == null)
        {
            list = new ImageList();
            list.TransparentColor = Color.Black;
            list.TransparentColor = Color.Transparent;
            list.ColorDepth = ColorDepth.Depth32Bit;
            list.ImageSize = new Size(16, 16);
        }
        return list;
    }

    public static int GetIconIndex(string ext)
    {
        // Called only to create the list if needed; the static field is used directly afterwards.
        GetImageList();
        // Lowercasing makes ".TXT" and ".txt" share one entry.
        ext = ext.ToLower();
        if (!list.Images.ContainsKey(ext))
        {
            Icon icon = NativeIconLoader.GetIconViaTempFile(ext, NativeIconLoader.IconSizeKind.Small, false);
            list.Images.Add(ext, icon);
        }

        return list.Images.IndexOfKey(ext);
    }

    public static System.Drawing.Image GetIcon(string ext)
    {
        GetImageList();
        ext = ext.ToLower();
        if (!list.Images.ContainsKey(ext))
        {
            Icon icon = NativeIconLoader.GetIconViaTempFile(ext, NativeIconLoader.IconSizeKind.Small, false);
            list.Images.Add(ext, icon);
        }

        return list.Images[list.Images.IndexOfKey(ext)];
    }

    public static int GetFlagIconIndex(bool folder)
    {
        GetImageList();

        String ext;
        if (folder)
            ext = "folder";
        else
            ext = "closedfolder";
        
        if (!list.Images.ContainsKey(ext))
        {
            Icon icon = NativeIconLoader.GetStockIcon(NativeIconLoader.IconSizeKind.Small, folder ? NativeIconLoader.IconState.Open : NativeIconLoader.IconState.Closed);
            list.Images.Add(ext, icon);
        }

        return list.Images.IndexOfKey(ext);
    }
}
