/*
 * Pairs a label and a target type with a URL pattern. The pattern is compiled once in the
 * constructor, case-insensitive, multiline and ignoring pattern whitespace.
 */
using System;
using System.Text.RegularExpressions;

public sealed class ResourceHandler
{
    private string pattern;
    private string label;
    private Type targetType;

    private Regex regex;

    public ResourceHandler(string label, string pattern, Type targetType)
    {
        SetLabel(label);
        SetPattern(pattern);
        SetTargetType(targetType);

        RegexOptions ro = RegexOptions.Multiline | RegexOptions.IgnoreCase | RegexOptions.IgnorePatternWhitespace;
        // An invalid or null pattern throws here. A later SetPattern changes only the stored text;
        // Matches keeps using this compiled regex.
        regex = new Regex(GetPattern(), ro);
    }
    public string GetLabel()
    {
        return label;
    }
    public void SetLabel(string value)
    {
        label = value;
    }
    public string GetPattern()
    {
        return pattern;
    }
    public void SetPattern(string value)
    {
        pattern = value;
    }
    public Type GetTargetType()
    {
        return targetType;
    }
    public void SetTargetType(Type value)
    {
        targetType = value;
    }

    public bool Matches(string url)
    {
        // A null URL throws ArgumentNullException.
        return regex.IsMatch(url);
    }

    public override string ToString()
    {
        return GetLabel();
    }
}
