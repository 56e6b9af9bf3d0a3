using System.Drawing;

public sealed partial class SlidePopupForm
{
    /// <summary>
    /// The way the popup moves while it slides in.
    /// </summary>
    public enum SlideDirection
    {
        Left,
        Right,
        Up,
        Down
    }

    /// <summary>
    /// The screen edge the taskbar sits on. The numbers are those of AppBarEdge, because
    /// TaskbarInfo casts one to the other.
    /// </summary>
    public enum TaskbarSide
    {
        Left = 0,
        Top = 1,
        Right = 2,
        Bottom = 3
    }

    /// <summary>
    /// The SHAppBarMessage requests TaskbarInfo sends: ABM_GETSTATE and ABM_GETTASKBARPOS.
    /// </summary>
    public enum AppBarMessage : uint
    {
        /// <summary>
        /// These numbers must match the Windows ABM_ constants of the same names, because they are
        /// the requests sent.
        /// </summary>
        GetState = 4u,
        GetTaskbarPos = 5u
    }

    public sealed partial class TaskbarInfo
    {
        /// <summary>
        /// The accessors store values as given, with no checks, so a side and bounds set separately
        /// may disagree.
        /// </summary>
        public TaskbarSide GetSide()
        {
            return side;
        }

        public void SetSide(TaskbarSide value)
        {
            side = value;
        }

        /// <summary>
        /// The taskbar's rectangle in screen coordinates.
        /// </summary>
        public Rectangle GetBounds()
        {
            return bounds;
        }

        public void SetBounds(Rectangle value)
        {
            bounds = value;
        }

        public void SetAlwaysOnTop(bool value)
        {
            alwaysOnTop = value;
        }

        public void SetAutoHide(bool value)
        {
            autoHide = value;
        }
    }
}
