using System;

[Flags]
internal enum CallerFlags
{
    SameAssembly = 1,
    ForeignCaller = 2,
    NoCaller = 4,
    ReflectionCaller = 8
}

internal static class SystemInfo
{
    /// <summary>
    /// A value of the running system that StringResources mixes into its lookups; this build
    /// gives none.
    /// </summary>
    public static long bpq()
    {
        return 0;
    }
}
