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
		// A read failure never escapes the constructor. It is recorded in succeeded and error, and
		// data stays null.
		try
		{
			ReadData(source);
			SetSucceeded(true);
		}
		catch (Exception ex)
		{
			SetSucceeded(false);
			SetError(ex);
		}
	}

	/// <summary>
	/// Reads the source file; a missing or unreadable file throws.
	/// </summary>
	private void ReadData(string path)
	{
		data = File.ReadAllBytes(path);
	}

	private void SetSucceeded(bool value)
	{
		succeeded = value;
	}

	private void SetError(Exception value)
	{
		error = value;
	}
}
