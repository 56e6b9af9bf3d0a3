/// <summary>
/// The kind of a line in the download log.
/// </summary>
public enum MessageKind
{
    /// <summary>
    /// Information is the default value, 0, of a MessageKind.
    /// </summary>
    Information,
    Error
}
