/*
 * Hashes the application's per-user configuration file with MD5 and stores the result as text in a
 * registry value under the current user's hive. SaveHashToRegistry locates the file through
 * ConfigurationManager, hands its path to ComputeFileHash, and writes the returned string; any
 * failure on that path is swallowed.
 */
using System.IO;
using System.Security.Cryptography;
using System.Text;

public static class ConfigHasher
{

    /// <summary>
    /// recupera md5 di un file
    /// </summary>
    /// <param name="fileName"></param>
    /// <returns></returns>
    public static string ComputeFileHash(string fileName)
    {
        // Throws if the file is missing or unreadable. SaveHashToRegistry checks that the file
        // exists first, and its catch absorbs anything else.
        FileStream file = new FileStream(fileName, FileMode.Open, FileAccess.Read);

        System.Security.Cryptography.MD5 md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();

        byte[] retVal = md5.ComputeHash(file);

        file.Close();

        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < retVal.Length; i++)
        {
            // Each of the 16 MD5 bytes is formatted with the same looked-up format string and
            // appended in order.
            sb.Append(retVal[i].ToString(StringResources.LookupString(1477063948)));
        }

        return sb.ToString();
    }

    public static void SaveHashToRegistry()
    {
        try
        {
            // The file at PerUserRoamingAndLocal may not exist until settings have been saved. In
            // that case the File.Exists check skips hashing entirely.
            System.Configuration.Configuration c = System.Configuration.ConfigurationManager.OpenExeConfiguration(System.Configuration.ConfigurationUserLevel.PerUserRoamingAndLocal);

            string path = c.FilePath;

            if (System.IO.File.Exists(path))
            {
                string md5 = ComputeFileHash(path);

                Microsoft.Win32.RegistryKey registryMD5 = Microsoft.Win32.Registry.CurrentUser;

                registryMD5 = registryMD5.OpenSubKey(StringResources.LookupString(1477059269), true);

                // When the first subkey is missing, a parent subkey is opened for writing and a
                // child is created under it. If that parent is missing too, OpenSubKey returns
                // null, and the next call throws into the empty catch.
                if (registryMD5 == null)
                {
                    registryMD5 = Microsoft.Win32.Registry.CurrentUser;
                    registryMD5 = registryMD5.OpenSubKey(StringResources.LookupString(1477058980), true);
                    registryMD5 = registryMD5.CreateSubKey(StringResources.LookupString(1477058995));

                }

                // Overwrites any earlier hash stored under the same value name.
                registryMD5.SetValue(StringResources.LookupString(1477063941), md5);
                registryMD5.Close();
            }

        }
        catch { }


    }
}
