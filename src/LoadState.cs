using System;
using System.IO;

internal sealed class LoadState
{
	private byte[] data;

	private object content;

	private string source;

	private Exception error;

	private bool succeeded;

	public LoadState(string source)
	{
		this.source = source;
		try
		{
			li(source);
			li(true);
		}
		catch (Exception ex)
		{
			li(false);
			li(ex);
		}
	}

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
