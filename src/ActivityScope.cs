using System;

public enum ActivityKind
{
    ProcessLaunch
}

/// <summary>
/// Marks the span of an activity, such as launching a helper process, for the current thread.
/// </summary>
public sealed class ActivityScope : IDisposable
{
    /// <summary>
    /// One value per thread. Dispose restores the kind seen at construction, so nested scopes must
    /// end innermost first.
    /// </summary>
    [ThreadStatic]
    private static ActivityKind? current;

    private ActivityKind? previous;

    public ActivityScope(ActivityKind kind)
    {
        previous = current;
        current = kind;
    }

    public void Dispose()
    {
        current = previous;
    }
}
