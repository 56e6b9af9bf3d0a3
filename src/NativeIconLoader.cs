using System;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;

/// <summary>
/// Reads shell icons through SHGetFileInfo and returns managed copies whose native handles have
/// already been freed.
/// </summary>
public sealed class NativeIconLoader
{
    public enum IconState
    {
        Open = 0,
        Closed
    }

    public enum IconSizeKind
    {
        Large = 0,
        Small
    }

    [Flags]
    private enum IconFlags : uint
    {
        ADDOVERLAYS = 0x000000020,
        ATTR_SPECIFIED = 0x000020000,
        ATTRIBUTES = 0x000000800,
        DISPLAYNAME = 0x000000200,
        EXETYPE = 0x000002000,
        ICON = 0x000000100,
        ICONLOCATION = 0x000001000,
        LARGEICON = 0x000000000,
        LINKOVERLAY = 0x0000008000,      // get the link overlay added to the icon 
        OPENICON = 0x000000002,         // show icon in open folder state 
        PIDL = 0x000000008,
        SELECTED = 0x000010000,
        SHELLICONSIZE = 0x0000004,
        SMALLICON = 0x000000001,
        SYSICONINDEX = 0x000004000,
        TYPENAME = 0x000000400,
        USEFILEATTRIBUTES = 0x000000010
    }


    /// <summary>
    /// SHGetFileInfo structure
    /// </summary>
    struct ShellFileInfo
    {
        public IntPtr IconHandle;        // out: icon 
        public int IconIndex;            // out: icon index 
        public uint Attributes;          // out: SFGAO_ flags 

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
        public string DisplayName;       // out: display name (or path) 
        
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
        public string TypeName;          // out: type name 
    };

    [DllImport("User32.dll")]
    extern static int DestroyIcon(IntPtr hIcon);

    [DllImport("Shell32.dll")]
    extern static IntPtr SHGetFileInfo(
        string pszPath,
        uint dwFileAttributes,
        ref ShellFileInfo psfi,
        uint cbFileInfo,
        uint uFlags);

    public static Icon GetIconFromPath(string name, NativeIconLoader.IconSizeKind size, bool linkOverlay)
    {
        IconFlags flags =
        IconFlags.ICON |
        IconFlags.USEFILEATTRIBUTES;
        if (linkOverlay)
        {
            flags |= IconFlags.LINKOVERLAY;
        }
        // LARGEICON is 0, so the else branch adds nothing. Large is simply what the shell returns
        // when SMALLICON is absent.
        if (IconSizeKind.Small == size)
        {
            flags = flags | IconFlags.SMALLICON;
        }
        else
        {
            // Include the LARGEICON flag.
            flags = flags | IconFlags.LARGEICON;
        }

        // Declare a SHFILEINFO variable.
        ShellFileInfo shfi = new ShellFileInfo();
        // With USEFILEATTRIBUTES the shell does not open the file. It picks the icon from the
        // name's extension and the given attributes.
        SHGetFileInfo(
            name,   //The file name of the file from which to retrieve information.
            128,    // FILE_ATTRIBUTE_NORMAL
            ref shfi,   //A pointer to a SHFILEINFO structure to receive the file information.
            (uint)Marshal.SizeOf(shfi),  //The size, in bytes, of the SHFILEINFO structure pointed to by the psfi parameter.
            (uint)flags //The flags that specify the file information to retrieve.
            );

        // FromHandle does not own the handle. Cloning makes an independent icon, so the native one
        // can be destroyed without invalidating the result.
        Icon icon = (Icon)Icon.FromHandle(shfi.IconHandle).Clone();
        NativeIconLoader.DestroyIcon(shfi.IconHandle);
        return icon;
    }

    /// <summary>
    /// Gets an extension's icon by naming a temp file "&lt;temp dir&gt;&lt;32 hex
    /// digits&gt;&lt;ext&gt;". The GUID keeps concurrent calls from colliding.
    /// </summary>
    public static Icon GetIconViaTempFile(String ext, NativeIconLoader.IconSizeKind size, bool linkOverlay)
    {
        String pathTemp = Path.GetTempPath() + Guid.NewGuid().ToString("N") + ext;
        try
        {
            // One byte is written so that a real file with that extension exists while the icon is
            // looked up.
            File.WriteAllBytes(pathTemp, new byte[] { 0 });
            return GetIconFromPath(pathTemp, size, linkOverlay);
        }
        finally
        {
            try
            {
                // Failure to delete is ignored so that it never replaces the returned icon or an
                // exception already thrown.
                File.Delete(pathTemp);
            }
            catch (Exception) { }
        }
    }

    /// <summary>
    /// With a null path, the icon comes from the attributes alone.
    /// </summary>
    public static Icon GetStockIcon(NativeIconLoader.IconSizeKind size, NativeIconLoader.IconState folderType)
    {
        return NativeIconLoader.GetIconBySize(null, size, folderType);
    }

    public static Icon GetIconBySize(String driveName, NativeIconLoader.IconSizeKind size, NativeIconLoader.IconState folderType)
    {
        IconFlags flags =
        IconFlags.ICON |
        IconFlags.USEFILEATTRIBUTES;

        if (IconState.Open == folderType)
        {
            flags |= IconFlags.OPENICON;
        }
        if (IconSizeKind.Small == size)
        {
            flags |= IconFlags.SMALLICON;
        }
        else
        {
            // Include the LARGEICON flag.
            flags |= IconFlags.LARGEICON;
        }

        // Declare a SHFILEINFO variable.
        ShellFileInfo shfi = new ShellFileInfo();
        // 16 is FILE_ATTRIBUTE_DIRECTORY, so the shell returns the generic folder icon. OPENICON
        // selects the open-folder variant.
        SHGetFileInfo(
            driveName,
            16,
            ref shfi,
            (uint)Marshal.SizeOf(shfi),
            (uint)flags
            );

        Icon icon = (Icon)Icon.FromHandle(shfi.IconHandle).Clone();
        NativeIconLoader.DestroyIcon(shfi.IconHandle);
        return icon;
    }
}
