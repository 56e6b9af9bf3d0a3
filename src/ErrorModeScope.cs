using System;

public static partial class StreamResolver
{
    public partial struct ErrorModeScope
    {
        /// <summary>
        /// Flags for SetErrorMode.
        /// </summary>
        [Flags]
        public enum ErrorModes
        {
            /// <summary>
            /// The values combine with OR; both together give 0x0003.
            /// </summary>
            SEM_FAILCRITICALERRORS = 0x0001,
            SEM_NOGPFAULTERRORBOX = 0x0002
        }

        public enum SleepBlockerKind
        {
            CTRL_C_TYPE
        }

        /// <summary>
        /// Used around starting the encoder. It sets the same critical-error and fault-box
        /// suppression as ErrorModeScope(ErrorModes), so a failing start cannot block on a modal
        /// box. Where the system library or the call is missing, nothing is changed.
        /// </summary>
        public ErrorModeScope(SleepBlockerKind kind)
        {
            // Assigned before the call, so it still holds 0 if SetErrorMode throws, and Dispose
            // then passes 0 back.
            previousMode = 0;
            try
            {
                // The kind argument is not read. SetErrorMode returns the mode that was in effect,
                // which Dispose restores.
                previousMode = SetErrorMode((int)(ErrorModes.SEM_FAILCRITICALERRORS | ErrorModes.SEM_NOGPFAULTERRORBOX));
            }
            catch (DllNotFoundException)
            {
            }
            catch (EntryPointNotFoundException)
            {
            }
        }

        /// <summary>
        /// Restores the error mode that was in effect before the scope began.
        /// </summary>
        public void Dispose()
        {
            try
            {
                SetErrorMode(previousMode);
            }
            catch (DllNotFoundException)
            {
            }
            catch (EntryPointNotFoundException)
            {
            }
        }
    }
}
