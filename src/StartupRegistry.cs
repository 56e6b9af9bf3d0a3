/*
 * Adds or removes a per-user registry value named after the executable, whose data is a command
 * built from the executable's path. OpenRunKey creates or opens the subkey with full control
 * granted to the current user. IsStartupEnabled is true only when the stored command matches the
 * current one, ignoring case.
 */
using Microsoft.Win32;
using System.Security.AccessControl;

using System;
using System.Windows.Forms;
using System.IO;
using MyDownloader.Core;
using MyDownloader.Core.Extensions;

internal sealed class StartupRegistry
{
    public StartupRegistry()
    {
    }

    private static string GetAppName()
    {
        return Path.GetFileNameWithoutExtension(Application.ExecutablePath);
    }

    private static string GetStartupCommand()
    {

        // The looked-up template receives the executable path as {0}.
        return string.Format(StringResources.LookupString(1477074363), Application.ExecutablePath);
    }

    private static RegistryKey OpenRunKey()
    {
        // The identity combines domain and user name with a looked-up separator.
        string identity = Environment.UserDomainName + StringResources.LookupString(1477062295) + Environment.UserName;
        RegistrySecurity security = new RegistrySecurity();
        RegistryAccessRule rule = new RegistryAccessRule(identity, RegistryRights.FullControl, InheritanceFlags.ContainerInherit, PropagationFlags.None, AccessControlType.Allow);
        security.AddAccessRule(rule);
        return Registry.CurrentUser.CreateSubKey(StringResources.LookupString(1477073995), RegistryKeyPermissionCheck.ReadWriteSubTree, security);
    }

    public static bool IsStartupEnabled()
    {
        using (RegistryKey key = OpenRunKey())
        {
            string value = key.GetValue(GetAppName(), null) as string;
            // A value written for another executable path reads as disabled.
            return value != null && value.Equals(GetStartupCommand(), StringComparison.OrdinalIgnoreCase);
        }
    }

    public static void SetStartupEnabled(bool enabled)
    {
        using (RegistryKey key = OpenRunKey())
        {
            if (enabled)
            {
                key.SetValue(GetAppName(), GetStartupCommand(), RegistryValueKind.String);
            }
            else
            {
                // Passing false makes removal of an absent value a no-op instead of an exception.
                key.DeleteValue(GetAppName(), false);
            }
        }


    }



}
