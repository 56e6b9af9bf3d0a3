public sealed class SessionHolder
{
    private ApplicationState state;

    private SessionHolder()
    {
    }

    /// <summary>
    /// The instance is created eagerly by the static initializer. The state starts as null until
    /// SetState is called.
    /// </summary>
    private static SessionHolder instance = new SessionHolder();
    public static SessionHolder GetInstance()
    {
        return instance;
    }
    
    public ApplicationState GetState()
    {
        return state;
    }

    /// <summary>
    /// This replaces any earlier state without disposing it.
    /// </summary>
    public void SetState(ApplicationState newState)
    {
        state = newState;
    }
}
