using System;

/// <summary>
/// The reversible encoding in which SettingsStore keeps its registry value names and values: the
/// UTF-8 bytes are XORed with a fixed mask and written as Base64. The same text always gives the
/// same result, so an encoded name can be looked up again.
/// </summary>
internal sealed class MarkerA
{
	/// <summary>
	/// Changing these bytes makes every name and value already stored unreadable.
	/// </summary>
	private static readonly byte[] MaskSeed = { 0x4D, 0x61, 0x72, 0x6B, 0x65, 0x72, 0x41, 0x2A };

	/// <summary>
	/// With useHashing the mask is the MD5 hash of MaskSeed, otherwise MaskSeed itself. Decrypt
	/// must be called with the same value.
	/// </summary>
	public static string Encrypt(string text, bool useHashing)
	{
		byte[] data = System.Text.Encoding.UTF8.GetBytes(text);
		ApplyMask(data, useHashing);
		return Convert.ToBase64String(data);
	}

	/// <summary>
	/// Reverses Encrypt. Text that is not Base64 throws FormatException.
	/// </summary>
	public static string Decrypt(string text, bool useHashing)
	{
		byte[] data = Convert.FromBase64String(text);
		ApplyMask(data, useHashing);
		return System.Text.Encoding.UTF8.GetString(data);
	}

	private static void ApplyMask(byte[] data, bool useHashing)
	{
		byte[] mask = MaskSeed;
		if (useHashing)
		{
			using (System.Security.Cryptography.MD5 md5 = System.Security.Cryptography.MD5.Create())
			{
				// The MD5 hash is 16 bytes, so the hashed mask repeats every 16 bytes instead of
				// every 8.
				mask = md5.ComputeHash(MaskSeed);
			}
		}
		for (int i = 0; i < data.Length; i++)
		{
			// XOR undoes itself, so the same pass both encodes and decodes. Ten unhashed bytes use
			// mask bytes 0 to 7, then 0 and 1.
			data[i] ^= mask[i % mask.Length];
		}
	}
}
internal sealed class MarkerB
{
}
