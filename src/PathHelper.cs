using System.IO;

/// <summary>
/// Folder and path texts as the download forms store and combine them.
/// </summary>
public static class PathHelper
{
    /// <summary>
    /// Ends a folder with a directory separator, so that a file name can simply be appended to
    /// it: "C:\dl" gives "C:\dl\". A folder that already ends with one, and an empty folder, are
    /// returned unchanged.
    /// </summary>
    public static string NormalizeFolder(string folder)
    {
        if (string.IsNullOrEmpty(folder))
        {
            return folder;
        }
        char last = folder[folder.Length - 1];
        // Both separators count, so "C:/dl/" is returned as is instead of getting a second
        // separator.
        if (last == Path.DirectorySeparatorChar || last == Path.AltDirectorySeparatorChar)
        {
            return folder;
        }
        return folder + Path.DirectorySeparatorChar;
    }

    /// <summary>
    /// Removes the characters that are not allowed in a path, and the white space around it.
    /// </summary>
    public static string sanitizePath(string path)
    {
        foreach (char invalid in Path.GetInvalidPathChars())
        {
            // Each invalid character is removed wherever it occurs. A null path throws here.
            path = path.Replace(invalid.ToString(), string.Empty);
        }
        // Trim runs last, so white space left at the ends by the removals is dropped too.
        return path.Trim();
    }
}
