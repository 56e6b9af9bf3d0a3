using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// A settings file in the INI layout: "[section]" lines, each followed by "key=value" lines.
/// </summary>
public class SettingsFile
{
    private readonly string path;

    public SettingsFile(string path)
    {
        this.path = path;
    }

    /// <summary>
    /// Returns the value of key in section, or an empty string when the file, the section or the
    /// key is missing. Section and key names are compared without regard to case.
    /// </summary>
    public string ReadValue(string section, string key)
    {
        if (!File.Exists(path))
        {
            return string.Empty;
        }

        string current = null;
        foreach (string raw in File.ReadAllLines(path))
        {
            string line = raw.Trim();
            if (line.StartsWith("[") && line.EndsWith("]"))
            {
                // Keys above the first header belong to no section. They are found only when
                // section is null.
                current = line.Substring(1, line.Length - 2).Trim();
                continue;
            }

            // equals > 0 skips lines without '=' and lines with no key, such as "=x". The first
            // matching key wins.
            int equals = line.IndexOf('=');
            if (equals > 0 && string.Equals(current, section, StringComparison.OrdinalIgnoreCase) && string.Equals(line.Substring(0, equals).Trim(), key, StringComparison.OrdinalIgnoreCase))
            {
                // The value may itself contain '=', so "a=b=c" gives key "a" and value "b=c".
                return line.Substring(equals + 1).Trim();
            }
        }
        return string.Empty;
    }

    /// <summary>
    /// Writes key=value into section, replacing an existing value, adding the section at the end
    /// when it is missing, and creating the file when needed.
    /// </summary>
    public void WriteValue(string section, string key, string value)
    {
        List<string> lines = File.Exists(path) ? new List<string>(File.ReadAllLines(path)) : new List<string>();
        string entry = key + "=" + value;

        string current = null;
        int insertAt = -1;
        for (int i = 0; i < lines.Count; i++)
        {
            string line = lines[i].Trim();
            if (line.StartsWith("[") && line.EndsWith("]"))
            {
                current = line.Substring(1, line.Length - 2).Trim();
                if (string.Equals(current, section, StringComparison.OrdinalIgnoreCase))
                {
                    // If the section appears twice, the later header takes over. Each non-empty
                    // line in it moves insertAt down, so a new key goes after the last entry and
                    // before any trailing blank lines.
                    insertAt = i + 1;
                }
                continue;
            }

            if (!string.Equals(current, section, StringComparison.OrdinalIgnoreCase))
            {
                continue;
            }

            int equals = line.IndexOf('=');
            if (equals > 0 && string.Equals(line.Substring(0, equals).Trim(), key, StringComparison.OrdinalIgnoreCase))
            {
                // Only the first match is replaced, and the rewritten line loses its original
                // indentation.
                lines[i] = entry;
                File.WriteAllLines(path, lines.ToArray());
                return;
            }
            if (line.Length > 0)
            {
                insertAt = i + 1;
            }
        }

        if (insertAt >= 0)
        {
            lines.Insert(insertAt, entry);
        }
        else
        {
            // A missing section is appended as a new header, with the entry, at the end of the
            // file.
            lines.Add("[" + section + "]");
            lines.Add(entry);
        }
        File.WriteAllLines(path, lines.ToArray());
    }
}
