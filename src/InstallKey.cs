using System.Security.Cryptography;
using System.Text;

/// <summary>
/// The characters an install key is made of.
/// </summary>
public enum ff
{
    Alphanumeric
}

/// <summary>
/// Makes the random key written to the install file when an account is registered.
/// </summary>
public static class fg
{
    private const int KeyLength = 16;

    private const string AlphanumericChars = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";

    public static string azk(ff kind)
    {
        string alphabet = AlphanumericChars;
        byte[] random = new byte[KeyLength];
        using (RNGCryptoServiceProvider generator = new RNGCryptoServiceProvider())
        {
            generator.GetBytes(random);
        }

        StringBuilder key = new StringBuilder(KeyLength);
        foreach (byte value in random)
        {
            // Each random byte picks one of the 62 characters by its remainder: byte 200 gives 200
            // % 62 = 14, which is 'O'. The key is always 16 characters long.
            key.Append(alphabet[value % alphabet.Length]);
        }
        return key.ToString();
    }
}
