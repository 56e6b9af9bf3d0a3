/// <summary>
/// Settings of the stream resolver; StreamResolver.Settings holds none by default.
/// </summary>
public sealed class ResolverSettings
{
}

/// <summary>
/// The plugin that DownloadManager.ScanHosts scans a link for.
/// </summary>
public sealed class HostScanPlugin
{
}
