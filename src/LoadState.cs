using System;
using System.IO;

internal sealed partial class LoadState
{
    /// <summary>
    /// Reads the source file; a missing or unreadable file throws.
    /// </summary>
    private void li(string path)
    {
        data = File.ReadAllBytes(path);
    }

    private void li(bool value)
    {
        succeeded = value;
    }

    private void li(Exception value)
    {
        error = value;
    }
}
