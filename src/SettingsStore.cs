using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Security.Cryptography;
using Microsoft.Win32;
using System.Web;

/// <summary>
/// Settings singleton. Each setting is stored in a subkey of HKEY_CURRENT_USER, with an encrypted
/// value name and an encrypted value, and a checksum over all setting values guards the subkey. A
/// setting that is not in the registry falls back to the default table built by the constructor.
/// Access to the registry is serialized on the static SyncLock.
/// </summary>
internal sealed class SettingsStore
{
    private System.ComponentModel.PropertyChangedEventHandler propertyChanged;

    public bool Enabled = bool.Parse(StringResources.LookupString(1477066308));
    public string Label = string.Empty;
    public string Notes = string.Empty;
    public string Comment = string.Empty;
    public int Count = int.Parse(StringResources.LookupString(1477066320));
    public bool Visible = bool.Parse(StringResources.LookupString(1477066308));
    public string Description = string.Empty;
    public double Ratio = double.Parse(StringResources.LookupString(1477061057));
    public bool Active = bool.Parse(StringResources.LookupString(1477066308));
    public string Owner = string.Empty;
    public string Host = string.Empty;
    public string Address = string.Empty;
    public string Path = string.Empty;
    public string Token = string.Empty;
    public string Secret = string.Empty;
    public bool Locked = bool.Parse(StringResources.LookupString(1477066308));
    public bool Hidden = bool.Parse(StringResources.LookupString(1477066344));
    public int Level = int.Parse(StringResources.LookupString(1477066339));
    public bool Marked = bool.Parse(StringResources.LookupString(1477066308));
    public bool Pinned = bool.Parse(StringResources.LookupString(1477066344));
    public double Weight = double.Parse(StringResources.LookupString(1477066364));
    public string Alias = string.Empty;
    public bool Dirty = bool.Parse(StringResources.LookupString(1477066344));
    public int Width = int.Parse(StringResources.LookupString(1477066359));
    public long Timestamp = long.Parse(StringResources.LookupString(1477066242));
    public int Height = int.Parse(StringResources.LookupString(1477066271));
    public long Offset = long.Parse(StringResources.LookupString(1477066320));
    public int Index = int.Parse(StringResources.LookupString(1477066280));
    public int Depth = int.Parse(StringResources.LookupString(1477066320));
    public string Title = string.Empty;
    public string Created = string.Empty;
    public int Retries = int.Parse(StringResources.LookupString(1477066273));
    public string Prefix = StringResources.LookupString(1477066320);
    public string Suffix = string.Empty;
    public string Template = StringResources.LookupString(1477066298);
    public string Format = string.Empty;
    public bool Compact = bool.Parse(StringResources.LookupString(1477066344));
    public bool Expanded = bool.Parse(StringResources.LookupString(1477066344));
    public bool Sorted = bool.Parse(StringResources.LookupString(1477066344));
    public bool Filtered = bool.Parse(StringResources.LookupString(1477066308));
    public bool Grouped = bool.Parse(StringResources.LookupString(1477066308));
    public bool Wrapped = bool.Parse(StringResources.LookupString(1477066344));
    public bool Selected = bool.Parse(StringResources.LookupString(1477066308));
    public bool Editable = bool.Parse(StringResources.LookupString(1477066344));
    public bool Required = bool.Parse(StringResources.LookupString(1477066308));
    public bool Cached = bool.Parse(StringResources.LookupString(1477066308));
    public bool Pooled = bool.Parse(StringResources.LookupString(1477066308));
    public string Region = string.Empty;
    public string Locale = string.Empty;
    public string Encoding = string.Empty;
    public bool Verbose = bool.Parse(StringResources.LookupString(1477066344));
    public long Size = long.Parse(StringResources.LookupString(1477061057));
    public string Mode = StringResources.LookupString(1477066320);
    public string Theme = StringResources.LookupString(1477066308);
    public string Layout = StringResources.LookupString(1477066308);
    public string Skin = string.Empty;
    public string Shortcut = StringResources.LookupString(1477063986);
    public int Priority = int.Parse(StringResources.LookupString(1477063986));
    public bool Confirmed = bool.Parse(StringResources.LookupString(1477066308));

    /// <summary>
    /// Adds one default entry per setting to the static list. Each key is the same resource lookup
    /// that the matching getter and setter use, so a new setting needs its entry added here with
    /// the identical id. Every construction appends again, and lookups use the first match.
    /// </summary>
    public SettingsStore()
    {
        entries.Add(new SettingEntry(StringResources.LookupString(1477066291), StringResources.LookupString(1477066308)));
        entries.Add(new SettingEntry(StringResources.LookupString(1477066457), string.Empty));
        entries.Add(new SettingEntry(StringResources.LookupString(1477066474), string.Empty));
        entries.Add(new SettingEntry(StringResources.LookupString(1477066490), string.Empty));
        entries.Add(new SettingEntry(StringResources.LookupString(1477066380), StringResources.LookupString(1477066320)));
        entries.Add(new SettingEntry(StringResources.LookupString(1477066394), StringResources.LookupString(1477066308)));
        entries.Add(new SettingEntry(StringResources.LookupString(1477066425), string.Empty));
        entries.Add(new SettingEntry(StringResources.LookupString(1477066059), StringResources.LookupString(1477061057)));
        entries.Add(new SettingEntry(StringResources.LookupString(1477066079), StringResources.LookupString(1477066308)));
        entries.Add(new SettingEntry(StringResources.LookupString(1477066095), string.Empty));
        entries.Add(new SettingEntry(StringResources.LookupString(1477065992), string.Empty));
        entries.Add(new SettingEntry(StringResources.LookupString(1477066003), string.Empty));
        entries.Add(new SettingEntry(StringResources.LookupString(1477066022), string.Empty));
        entries.Add(new SettingEntry(StringResources.LookupString(1477066186), string.Empty));
        entries.Add(new SettingEntry(StringResources.LookupString(1477066206), string.Empty));
        entries.Add(new SettingEntry(StringResources.LookupString(1477066208), StringResources.LookupString(1477066308)));
        entries.Add(new SettingEntry(StringResources.LookupString(1477066239), StringResources.LookupString(1477066344)));
        entries.Add(new SettingEntry(StringResources.LookupString(1477066136), StringResources.LookupString(1477066339)));
        entries.Add(new SettingEntry(StringResources.LookupString(1477066152), StringResources.LookupString(1477066308)));
        entries.Add(new SettingEntry(StringResources.LookupString(1477066171), StringResources.LookupString(1477066344)));
        entries.Add(new SettingEntry(StringResources.LookupString(1477065794), StringResources.LookupString(1477066364)));
        entries.Add(new SettingEntry(StringResources.LookupString(1477065808), string.Empty));
        entries.Add(new SettingEntry(StringResources.LookupString(1477065849), StringResources.LookupString(1477066344)));
        entries.Add(new SettingEntry(StringResources.LookupString(1477065738), StringResources.LookupString(1477066359)));
        entries.Add(new SettingEntry(StringResources.LookupString(1477065758), StringResources.LookupString(1477066242)));
        entries.Add(new SettingEntry(StringResources.LookupString(1477065763), StringResources.LookupString(1477066271)));
        entries.Add(new SettingEntry(StringResources.LookupString(1477065945), StringResources.LookupString(1477066320)));
        entries.Add(new SettingEntry(StringResources.LookupString(1477065962), StringResources.LookupString(1477066280)));
        entries.Add(new SettingEntry(StringResources.LookupString(1477065979), StringResources.LookupString(1477066320)));
        entries.Add(new SettingEntry(StringResources.LookupString(1477065869), string.Empty));
        entries.Add(new SettingEntry(StringResources.LookupString(1477065874), string.Empty));
        entries.Add(new SettingEntry(StringResources.LookupString(1477065890), StringResources.LookupString(1477066273)));
        entries.Add(new SettingEntry(StringResources.LookupString(1477065547), StringResources.LookupString(1477066320)));
        entries.Add(new SettingEntry(StringResources.LookupString(1477065555), string.Empty));
        entries.Add(new SettingEntry(StringResources.LookupString(1477065592), StringResources.LookupString(1477066298)));
        entries.Add(new SettingEntry(StringResources.LookupString(1477065485), string.Empty));
        entries.Add(new SettingEntry(StringResources.LookupString(1477065496), StringResources.LookupString(1477066344)));
        entries.Add(new SettingEntry(StringResources.LookupString(1477065519), StringResources.LookupString(1477066344)));
        entries.Add(new SettingEntry(StringResources.LookupString(1477065521), StringResources.LookupString(1477066344)));
        entries.Add(new SettingEntry(StringResources.LookupString(1477065664), StringResources.LookupString(1477066308)));
        entries.Add(new SettingEntry(StringResources.LookupString(1477065680), StringResources.LookupString(1477066308)));
        entries.Add(new SettingEntry(StringResources.LookupString(1477065697), StringResources.LookupString(1477066344)));
        entries.Add(new SettingEntry(StringResources.LookupString(1477065714), StringResources.LookupString(1477066308)));
        entries.Add(new SettingEntry(StringResources.LookupString(1477065614), StringResources.LookupString(1477066344)));
        entries.Add(new SettingEntry(StringResources.LookupString(1477059457), StringResources.LookupString(1477066308)));
        entries.Add(new SettingEntry(StringResources.LookupString(1477065619), StringResources.LookupString(1477066308)));
        entries.Add(new SettingEntry(StringResources.LookupString(1477065644), StringResources.LookupString(1477066308)));
        entries.Add(new SettingEntry(StringResources.LookupString(1477065637), string.Empty));
        entries.Add(new SettingEntry(StringResources.LookupString(1477065652), string.Empty));
        entries.Add(new SettingEntry(StringResources.LookupString(1477065293), string.Empty));
        entries.Add(new SettingEntry(StringResources.LookupString(1477065296), StringResources.LookupString(1477066344)));
        entries.Add(new SettingEntry(StringResources.LookupString(1477065327), StringResources.LookupString(1477061057)));
        entries.Add(new SettingEntry(StringResources.LookupString(1477065332), StringResources.LookupString(1477066320)));
        entries.Add(new SettingEntry(StringResources.LookupString(1477065218), StringResources.LookupString(1477066308)));
        entries.Add(new SettingEntry(StringResources.LookupString(1477065238), StringResources.LookupString(1477066308)));
        entries.Add(new SettingEntry(StringResources.LookupString(1477065279), string.Empty));
        entries.Add(new SettingEntry(StringResources.LookupString(1477065410), StringResources.LookupString(1477063986)));
        entries.Add(new SettingEntry(StringResources.LookupString(1477065425), StringResources.LookupString(1477063986)));
        entries.Add(new SettingEntry(StringResources.LookupString(1477065446), StringResources.LookupString(1477066308)));
    }

    private static List<SettingEntry> entries = new List<SettingEntry>();
    /// <summary>
    /// Static field initializers run in textual order, so entries above must stay declared before
    /// this line. The constructor adds to entries, and if instance were built first, entries would
    /// still be null and the type initializer would throw.
    /// </summary>
    private static SettingsStore instance = new SettingsStore();
    public static object SyncLock = new object();

    /// <summary>
    /// MethodImplOptions.Synchronized on an instance method locks on this, not on SyncLock.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    public void AddPropertyChangedHandler(System.ComponentModel.PropertyChangedEventHandler value)
    {
        propertyChanged += value;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    public void RemovePropertyChangedHandler(System.ComponentModel.PropertyChangedEventHandler value)
    {
        propertyChanged -= value;
    }

    /// <summary>
    /// Returns the instance created by the type initializer. Constructing another store also
    /// appends a second copy of the defaults to the shared list.
    /// </summary>
    public static SettingsStore GetInstance()
    {
        return instance;
    }

    private void OnPropertyChanged(System.ComponentModel.PropertyChangedEventArgs e)
    {
        // A local copy keeps a handler removed on another thread from turning the delegate null
        // between the check and the call.
        System.ComponentModel.PropertyChangedEventHandler handler = propertyChanged;
        if (handler != null)
        {
            handler(this, e);
        }
    }

    public void RaisePropertyChanged(string propertyName)
    {
        OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(propertyName));
    }

    public void Refresh()
    {
    }

    /// <summary>
    /// Linear, case-sensitive search that returns the first match. An unknown key gives
    /// string.Empty, not null.
    /// </summary>
    private string GetDefaultValue(string key)
    {
        string result = string.Empty;
        foreach (SettingEntry entry in entries)
        {
            if (entry.Key == key)
            {
                result = entry.DefaultValue;
                break;
            }
        }
        return result;
    }

    /// <summary>
    /// When encrypted is true, returns the raw stored string only if the integrity check passes,
    /// and exits the process otherwise. When false, it just reads the value. Null means the subkey
    /// or the value is absent.
    /// </summary>
    private string ReadRegistryValue(string key, bool encrypted)
    {
        object keyvalue = null;

        RegistryKey rk = Registry.CurrentUser;

        RegistryKey subKey = rk.OpenSubKey(StringResources.LookupString(1477059269), false);

        if (subKey != null)
        {
            // RegistryKey.GetValue returns object. A value stored as a non-string kind makes this
            // cast throw InvalidCastException.
            string value = (string)subKey.GetValue(key);

            if (value != null)
            {
                keyvalue = value;
            }
        }

        // Integrity check. It rebuilds the checksum from the stored values and compares it with
        // the stored one. Any exception thrown inside the try, including a mismatch, ends the
        // process below. A missing key then yields null only when the check passes.
        if (encrypted)
        {
            bool fTamper = false;

            try
            {
                string[] names = subKey.GetValueNames();

                string checksum = string.Empty;
                // The checksum is the plain concatenation of the raw, still-encrypted values, in
                // the order GetValueNames returns them. Only values whose decrypted name starts
                // with the setting prefix count, so the checksum entries themselves are left out.
                // WriteRegistryValue builds the string the same way, and the two must stay
                // identical or every encrypted read exits.
                foreach (string value in names)
                {
                    try
                    {
                        // A name that cannot be decrypted is skipped by the empty catch instead of
                        // failing the whole check.
                        string keyname = MarkerA.Decrypt(value, true);
                        if (keyname.IndexOf(StringResources.LookupString(1477065345)) == 0)
                        {
                            // This nested read passes false, so it skips the integrity check.
                            // Passing true would run the full check again for every value.
                            checksum += ReadRegistryValue(value, false);
                        }
                    }
                    catch
                    {
                    }
                }

                // Both sides are URL-decoded, because WriteRegistryValue stores the checksum
                // URL-encoded.
                string calChecksum = HttpUtility.UrlDecode(ComputeMd5Hex(checksum));
                string checksum1 = HttpUtility.UrlDecode((string)subKey.GetValue(StringResources.LookupString(1477065369)));
                if (calChecksum != checksum1)
                {
                    // With no stored checksum, the read still passes if the value under the second
                    // name equals the URL-encoded hash of a fixed resource string. Any other
                    // mismatch throws.
                    if (string.IsNullOrEmpty(checksum1))
                    {
                        checksum = ReadRegistryValue(StringResources.LookupString(1477065364), false);
                        string digsig = HttpUtility.UrlEncode(ComputeMd5Hex(StringResources.LookupString(1477061057)));
                        if (checksum != digsig)
                        {
                            throw new Exception();
                        }
                    }
                    else
                    {
                        throw new Exception();
                    }
                }
            }
            catch
            {
                fTamper = true;
            }

            if (fTamper)
            {
                // Exit code 0. The process ends here and the method never returns.
                Environment.Exit(0);
            }
        }

        return (string)keyvalue;
    }

    /// <summary>
    /// Copies the UTF-16 code units as raw bytes. For example, "AB" gives 4 bytes, and on a
    /// little-endian machine those are 0x41 0x00 0x42 0x00. An empty string gives an empty array.
    /// Any change here changes every stored checksum.
    /// </summary>
    private static byte[] GetStringToBytes(string value)
    {
        byte[] bytes = new byte[value.Length * sizeof(char)];
        System.Buffer.BlockCopy(value.ToCharArray(), 0, bytes, 0, bytes.Length);
        return bytes;
    }

    /// <summary>
    /// Hashes the string's UTF-16 bytes with MD5 and formats each of the 16 hash bytes with a
    /// format string taken from resources. Both reading and writing rely on this exact output.
    /// </summary>
    public static string ComputeMd5Hex(string dataToCheck)
    {
        MD5 md5 = new MD5CryptoServiceProvider();

        byte[] checksum = md5.ComputeHash(GetStringToBytes(dataToCheck));

        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        for (int i = 0; i < checksum.Length; i++)
        {
            sb.Append(checksum[i].ToString(StringResources.LookupString(1477063948)));
        }

        return (sb.ToString());
    }

    private void WriteRegistryValue(String key, String value)
    {

        try
        {
            RegistryKey rk = Registry.CurrentUser;

            RegistryKey subkey = rk.OpenSubKey(StringResources.LookupString(1477059269), true);

            // When the subkey does not exist yet, the parent is opened writable and the child is
            // created. Both names come from resources.
            if (subkey == null)
            {
                rk = Registry.CurrentUser;
                rk = rk.OpenSubKey(StringResources.LookupString(1477058980), true);
                subkey = rk.CreateSubKey(StringResources.LookupString(1477058995));
            }

            // The new value is written before the checksum is computed, so the checksum covers the
            // set of values as it is after this write. Reversing the order would leave the stored
            // checksum stale, and the next encrypted read would exit.
            subkey.SetValue(key, value);


            string[] names = subkey.GetValueNames();

            string checksum = string.Empty;
            foreach (string v in names)
            {
                try
                {
                    string keyname = MarkerA.Decrypt(v, true);
                    if (keyname.IndexOf(StringResources.LookupString(1477065345)) == 0)
                    {
                        checksum += ReadRegistryValue(v, false);
                    }
                }
                catch
                {
                }
            }

            // Stored URL-encoded. ReadRegistryValue decodes it before comparing.
            string digsig = HttpUtility.UrlEncode(ComputeMd5Hex(checksum));
            subkey.SetValue(StringResources.LookupString(1477065369), digsig);

            // The second name always gets the hash of a fixed resource string, not of the data.
            checksum = HttpUtility.UrlEncode(ComputeMd5Hex(StringResources.LookupString(1477063986)));
            subkey.SetValue(StringResources.LookupString(1477065364), checksum);

            subkey.Close();
        }
        catch
        {
        }

    }

    /// <summary>
    /// pKey is the encrypted registry name and pName is the plain key for the default table.
    /// Defaults are returned as they are, while stored values are decrypted.
    /// </summary>
    private string getProperty(string pKey, string pName)
    {
        string ret = ReadRegistryValue(pKey, true);

        if (ret == null)
        {
            return GetDefaultValue(pName);
        }

        return MarkerA.Decrypt(ret, true);
    }

    private void StoreProperty(string key, string value)
    {
        WriteRegistryValue(key, value);
    }

    public string GetSetting(string key)
    {
        string result = string.Empty;
        try
        {
            object __Object;
            // This is the expanded form of a lock statement. SyncLock is static, so all instances
            // share one lock for every registry access.
            System.Threading.Monitor.Enter(__Object = SettingsStore.SyncLock);
            try
            {
                // The registry name is the encrypted form of the prefix plus the key. The prefix
                // is what the checksum loop filters on, so a name written without it would not be
                // covered by the checksum.
                result = getProperty(MarkerA.Encrypt(StringResources.LookupString(1477065345) + key, true), key);
            }
            finally
            {
                System.Threading.Monitor.Exit(__Object);
            }
        }
        catch (Exception ex)
        {
            // Errors are shown to the user and the method returns string.Empty. A typed getter
            // then fails to parse that empty string.
            MessageBox.Show(ex.ToString());
        }
        return result;
    }

    public void SetSetting(string key, string value)
    {
        try
        {
            object __Object;
            System.Threading.Monitor.Enter(__Object = SettingsStore.SyncLock);
            try
            {
                // A null value throws here, inside the try, so the message box reports it. Setters
                // that call value.ToString() themselves throw to their caller before reaching this
                // line.
                StoreProperty(MarkerA.Encrypt(StringResources.LookupString(1477065345) + key, true), MarkerA.Encrypt(value.ToString(), true));
            }
            finally
            {
                System.Threading.Monitor.Exit(__Object);
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.ToString());
        }
        // Raised outside the lock and after any error has been reported, so handlers are notified
        // even when nothing was stored. Handlers run on the calling thread.
        RaisePropertyChanged(key);
    }

    public bool GetEnabled()
    {
        // The typed getters use Parse, not TryParse, so a stored or default text that does not
        // parse throws FormatException to the caller.
        return bool.Parse(GetSetting(StringResources.LookupString(1477066291)));
    }

    public void SetEnabled(bool value)
    {
        SetSetting(StringResources.LookupString(1477066291), value.ToString());
    }

    public string GetLabel()
    {
        return GetSetting(StringResources.LookupString(1477066457));
    }

    public void SetLabel(string value)
    {
        SetSetting(StringResources.LookupString(1477066457), value);
    }

    public string GetNotes()
    {
        return GetSetting(StringResources.LookupString(1477066474));
    }

    public void SetNotes(string value)
    {
        SetSetting(StringResources.LookupString(1477066474), value);
    }

    public string GetComment()
    {
        return GetSetting(StringResources.LookupString(1477066490));
    }

    public void SetComment(string value)
    {
        SetSetting(StringResources.LookupString(1477066490), value);
    }

    public int GetCount()
    {
        return int.Parse(GetSetting(StringResources.LookupString(1477066380)));
    }

    public void SetCount(int value)
    {
        SetSetting(StringResources.LookupString(1477066380), value.ToString());
    }

    public bool GetVisible()
    {
        return bool.Parse(GetSetting(StringResources.LookupString(1477066394)));
    }

    public void SetVisible(bool value)
    {
        SetSetting(StringResources.LookupString(1477066394), value.ToString());
    }

    public string GetDescription()
    {
        return GetSetting(StringResources.LookupString(1477066425));
    }

    public void SetDescription(string value)
    {
        SetSetting(StringResources.LookupString(1477066425), value.ToString());
    }

    public double GetRatio()
    {
        return double.Parse(GetSetting(StringResources.LookupString(1477066059)));
    }

    /// <summary>
    /// The double and DateTime setters format with the current culture, and the getters parse with
    /// the current culture. A value written under one culture may not parse, or may parse
    /// differently, under another.
    /// </summary>
    public void SetRatio(double value)
    {
        SetSetting(StringResources.LookupString(1477066059), value.ToString());
    }

    public bool GetActive()
    {
        return bool.Parse(GetSetting(StringResources.LookupString(1477066079)));
    }

    public void SetActive(bool value)
    {
        SetSetting(StringResources.LookupString(1477066079), value.ToString());
    }

    public string GetOwner()
    {
        return GetSetting(StringResources.LookupString(1477066095));
    }

    public void SetOwner(string value)
    {
        SetSetting(StringResources.LookupString(1477066095), value.ToString());
    }

    public string GetHost()
    {
        return GetSetting(StringResources.LookupString(1477065992));
    }

    public void SetHost(string value)
    {
        SetSetting(StringResources.LookupString(1477065992), value.ToString());
    }

    public string GetAddress()
    {
        return GetSetting(StringResources.LookupString(1477066003));
    }

    public void SetAddress(string value)
    {
        SetSetting(StringResources.LookupString(1477066003), value.ToString());
    }

    public string GetPath()
    {
        return GetSetting(StringResources.LookupString(1477066022));
    }

    public void SetPath(string value)
    {
        SetSetting(StringResources.LookupString(1477066022), value.ToString());
    }

    public string GetToken()
    {
        return GetSetting(StringResources.LookupString(1477066186));
    }

    public void SetToken(string value)
    {
        SetSetting(StringResources.LookupString(1477066186), value.ToString());
    }

    public string GetSecret()
    {
        return GetSetting(StringResources.LookupString(1477066206));
    }

    public void SetSecret(string value)
    {
        SetSetting(StringResources.LookupString(1477066206), value.ToString());
    }

    public bool GetLocked()
    {
        return bool.Parse(GetSetting(StringResources.LookupString(1477066208)));
    }

    public void SetLocked(bool value)
    {
        SetSetting(StringResources.LookupString(1477066208), value.ToString());
    }

    public bool GetHidden()
    {
        return bool.Parse(GetSetting(StringResources.LookupString(1477066239)));
    }

    public void SetHidden(bool value)
    {
        SetSetting(StringResources.LookupString(1477066239), value.ToString());
    }

    public int GetLevel()
    {
        return int.Parse(GetSetting(StringResources.LookupString(1477066136)));
    }

    public void SetLevel(int value)
    {
        SetSetting(StringResources.LookupString(1477066136), value.ToString());
    }

    public bool GetMarked()
    {
        return bool.Parse(GetSetting(StringResources.LookupString(1477066152)));
    }

    public void SetMarked(bool value)
    {
        SetSetting(StringResources.LookupString(1477066152), value.ToString());
    }

    public bool GetPinned()
    {
        return bool.Parse(GetSetting(StringResources.LookupString(1477066171)));
    }

    public void SetPinned(bool value)
    {
        SetSetting(StringResources.LookupString(1477066171), value.ToString());
    }

    public double GetWeight()
    {
        return double.Parse(GetSetting(StringResources.LookupString(1477065794)));
    }

    public void SetWeight(double value)
    {
        SetSetting(StringResources.LookupString(1477065794), value.ToString());
    }

    public string GetAlias()
    {
        return GetSetting(StringResources.LookupString(1477065808));
    }

    public void SetAlias(string value)
    {
        SetSetting(StringResources.LookupString(1477065808), value.ToString());
    }

    public bool GetDirty()
    {
        return bool.Parse(GetSetting(StringResources.LookupString(1477065849)));
    }

    public void SetDirty(bool value)
    {
        SetSetting(StringResources.LookupString(1477065849), value.ToString());
    }

    public int GetWidth()
    {
        return int.Parse(GetSetting(StringResources.LookupString(1477065738)));
    }

    public void SetWidth(int value)
    {
        SetSetting(StringResources.LookupString(1477065738), value.ToString());
    }

    public long GetTimestamp()
    {
        return long.Parse(GetSetting(StringResources.LookupString(1477065758)));
    }

    public void SetTimestamp(long value)
    {
        SetSetting(StringResources.LookupString(1477065758), value.ToString());
    }

    public int GetHeight()
    {
        return int.Parse(GetSetting(StringResources.LookupString(1477065763)));
    }

    public void SetHeight(int value)
    {
        SetSetting(StringResources.LookupString(1477065763), value.ToString());
    }

    public long GetOffset()
    {
        return long.Parse(GetSetting(StringResources.LookupString(1477065945)));
    }

    public void SetOffset(long value)
    {
        SetSetting(StringResources.LookupString(1477065945), value.ToString());
    }

    public int GetIndex()
    {
        return int.Parse(GetSetting(StringResources.LookupString(1477065962)));
    }

    public void SetIndex(int value)
    {
        SetSetting(StringResources.LookupString(1477065962), value.ToString());
    }

    public int GetDepth()
    {
        return int.Parse(GetSetting(StringResources.LookupString(1477065979)));
    }

    public void SetDepth(int value)
    {
        SetSetting(StringResources.LookupString(1477065979), value.ToString());
    }

    public string GetTitle()
    {
        return GetSetting(StringResources.LookupString(1477065869));
    }

    public void SetTitle(string value)
    {
        SetSetting(StringResources.LookupString(1477065869), value.ToString());
    }

    /// <summary>
    /// The default for this setting is empty, so this throws until SetCreated has stored a value.
    /// Callers must handle the exception.
    /// </summary>
    public DateTime GetCreated()
    {
        string value = GetSetting(StringResources.LookupString(1477065874));
        if (string.IsNullOrEmpty(value))
        {
            throw new NullReferenceException();
        }
        return DateTime.Parse(value);
    }

    public void SetCreated(DateTime value)
    {
        SetSetting(StringResources.LookupString(1477065874), value.ToString());
    }

    public int GetRetries()
    {
        return int.Parse(GetSetting(StringResources.LookupString(1477065890)));
    }

    public void SetRetries(int value)
    {
        SetSetting(StringResources.LookupString(1477065890), value.ToString());
    }

    public string GetPrefix()
    {
        return GetSetting(StringResources.LookupString(1477065547));
    }

    public void SetPrefix(string value)
    {
        SetSetting(StringResources.LookupString(1477065547), value.ToString());
    }

    public string GetSuffix()
    {
        return GetSetting(StringResources.LookupString(1477065555));
    }

    public void SetSuffix(string value)
    {
        SetSetting(StringResources.LookupString(1477065555), value.ToString());
    }

    public string GetTemplate()
    {
        return GetSetting(StringResources.LookupString(1477065592));
    }

    public void SetTemplate(string value)
    {
        SetSetting(StringResources.LookupString(1477065592), value.ToString());
    }

    public string GetFormat()
    {
        return GetSetting(StringResources.LookupString(1477065485));
    }

    public void SetFormat(string value)
    {
        SetSetting(StringResources.LookupString(1477065485), value.ToString());
    }

    public bool GetCompact()
    {
        return bool.Parse(GetSetting(StringResources.LookupString(1477065496)));
    }

    public void SetCompact(bool value)
    {
        SetSetting(StringResources.LookupString(1477065496), value.ToString());
    }

    public bool GetExpanded()
    {
        return bool.Parse(GetSetting(StringResources.LookupString(1477065519)));
    }

    public void SetExpanded(bool value)
    {
        SetSetting(StringResources.LookupString(1477065519), value.ToString());
    }

    public bool GetSorted()
    {
        return bool.Parse(GetSetting(StringResources.LookupString(1477065521)));
    }

    public void SetSorted(bool value)
    {
        SetSetting(StringResources.LookupString(1477065521), value.ToString());
    }

    public bool GetFiltered()
    {
        return bool.Parse(GetSetting(StringResources.LookupString(1477065664)));
    }

    public void SetFiltered(bool value)
    {
        SetSetting(StringResources.LookupString(1477065664), value.ToString());
    }

    public bool GetGrouped()
    {
        return bool.Parse(GetSetting(StringResources.LookupString(1477065680)));
    }

    public void SetGrouped(bool value)
    {
        SetSetting(StringResources.LookupString(1477065680), value.ToString());
    }

    public bool GetWrapped()
    {
        return bool.Parse(GetSetting(StringResources.LookupString(1477065697)));
    }

    public void SetWrapped(bool value)
    {
        SetSetting(StringResources.LookupString(1477065697), value.ToString());
    }

    public bool GetSelected()
    {
        return bool.Parse(GetSetting(StringResources.LookupString(1477065714)));
    }

    public void SetSelected(bool value)
    {
        SetSetting(StringResources.LookupString(1477065714), value.ToString());
    }

    public bool GetEditable()
    {
        return bool.Parse(GetSetting(StringResources.LookupString(1477065614)));
    }

    public void SetEditable(bool value)
    {
        SetSetting(StringResources.LookupString(1477065614), value.ToString());
    }

    public bool GetRequired()
    {
        return bool.Parse(GetSetting(StringResources.LookupString(1477059457)));
    }

    public void SetRequired(bool value)
    {
        SetSetting(StringResources.LookupString(1477059457), value.ToString());
    }

    public bool GetCached()
    {
        return bool.Parse(GetSetting(StringResources.LookupString(1477065619)));
    }

    public void SetCached(bool value)
    {
        SetSetting(StringResources.LookupString(1477065619), value.ToString());
    }

    public bool GetPooled()
    {
        return bool.Parse(GetSetting(StringResources.LookupString(1477065644)));
    }

    public void SetPooled(bool value)
    {
        SetSetting(StringResources.LookupString(1477065644), value.ToString());
    }

    public string GetRegion()
    {
        return GetSetting(StringResources.LookupString(1477065637));
    }

    public void SetRegion(string value)
    {
        SetSetting(StringResources.LookupString(1477065637), value.ToString());
    }

    public string GetLocale()
    {
        return GetSetting(StringResources.LookupString(1477065652));
    }

    public void SetLocale(string value)
    {
        SetSetting(StringResources.LookupString(1477065652), value.ToString());
    }

    public string GetEncoding()
    {
        return GetSetting(StringResources.LookupString(1477065293));
    }

    public void SetEncoding(string value)
    {
        SetSetting(StringResources.LookupString(1477065293), value.ToString());
    }

    public bool GetVerbose()
    {
        return bool.Parse(GetSetting(StringResources.LookupString(1477065296)));
    }

    public void SetVerbose(bool value)
    {
        SetSetting(StringResources.LookupString(1477065296), value.ToString());
    }

    public long GetSize()
    {
        return long.Parse(GetSetting(StringResources.LookupString(1477065327)));
    }

    public void SetSize(long value)
    {
        SetSetting(StringResources.LookupString(1477065327), value.ToString());
    }

    public string GetMode()
    {
        return GetSetting(StringResources.LookupString(1477065332));
    }

    public void SetMode(string value)
    {
        SetSetting(StringResources.LookupString(1477065332), value.ToString());
    }

    public string GetTheme()
    {
        return GetSetting(StringResources.LookupString(1477065218));
    }

    public void SetTheme(string value)
    {
        SetSetting(StringResources.LookupString(1477065218), value.ToString());
    }

    public string GetLayout()
    {
        return GetSetting(StringResources.LookupString(1477065238));
    }

    public void SetLayout(string value)
    {
        SetSetting(StringResources.LookupString(1477065238), value.ToString());
    }

    public string GetSkin()
    {
        return GetSetting(StringResources.LookupString(1477065279));
    }

    public void SetSkin(string value)
    {
        SetSetting(StringResources.LookupString(1477065279), value.ToString());
    }

    public string GetShortcut()
    {
        return GetSetting(StringResources.LookupString(1477065410));
    }

    public void SetShortcut(string value)
    {
        SetSetting(StringResources.LookupString(1477065410), value.ToString());
    }

    public int GetPriority()
    {
        return int.Parse(GetSetting(StringResources.LookupString(1477065425)));
    }

    public void SetPriority(int value)
    {
        SetSetting(StringResources.LookupString(1477065425), value.ToString());
    }

    public bool GetConfirmed()
    {
        return bool.Parse(GetSetting(StringResources.LookupString(1477065446)));
    }

    public void SetConfirmed(bool value)
    {
        SetSetting(StringResources.LookupString(1477065446), value.ToString());
    }

    /// <summary>
    /// One default for one setting. Key is the plain setting name, not the encrypted registry name.
    /// </summary>
    private sealed class SettingEntry
    {
        public string Key;
        public string DefaultValue;

        public SettingEntry(String key, String defaultValue)
        {
            Key = key;
            DefaultValue = defaultValue;
        }
    }
}
