using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Security.Permissions;

/// <summary>
/// Joins the clipboard viewer chain. The owner window must route its messages through WndProc and
/// call Dispose while its handle is still valid, so the chain is repaired.
/// </summary>
[SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
public sealed class ClipboardWatcher : IDisposable
{
    private const int WM_DRAWCLIPBOARD = 0x0308;
    private const int WM_CHANGECBCHAIN = 0x030D;

    private IntPtr viewerHandle = IntPtr.Zero;   // handle of the window that receives the clipboard messages
    private IntPtr nextViewer = IntPtr.Zero;  // next window in the clipboard chain
    private IDataDropHandler receiver;

    private bool enabled = true;

    #region Constructors

    /// <summary>
    /// enabled starts from the pinned setting and is refreshed whenever the settings store reports
    /// a change.
    /// </summary>
    public ClipboardWatcher(IDataDropHandler receiver, IntPtr hWndToReceiveMessages) // receiver is the object that will handle the clipboard change
    {
        enabled = SettingsStore.GetInstance().GetPinned();
        SettingsStore.GetInstance().AddPropertyChangedHandler(OnSettingsChanged);
        viewerHandle = hWndToReceiveMessages;
        // add this window to the system's Clipboard chain
        nextViewer = SetClipboardViewer(viewerHandle);

        this.receiver = receiver;
    }

    #endregion

    #region WndProc

    public bool WndProc(ref Message msgPassed)
    {
        // While disabled, a clipboard change is only passed on, and chain changes are still
        // handled, so the chain stays unbroken for the other viewers.
        switch (msgPassed.Msg)
        {
            case WM_DRAWCLIPBOARD:
                if (receiver != null && enabled)
                {
                    // Clipboard access can throw while another process holds it. Errors are
                    // swallowed so the message is still forwarded.
                    try
                    {
                        IDataObject data = Clipboard.GetDataObject();

                        receiver.HandleDrop(data);
                    }
                    catch
                    {

                    }
                }

                // pass message on
                SendMessage(nextViewer, msgPassed.Msg, msgPassed.WParam, msgPassed.LParam);
                return true;

            case WM_CHANGECBCHAIN:
                // Updating the stored next viewer here keeps the chain unbroken after a removal.
                if (msgPassed.WParam == nextViewer) // next window removed itself from chain
                    nextViewer = msgPassed.LParam; // so just record new next window
                else // otherwise pass message on
                    SendMessage(nextViewer, msgPassed.Msg, msgPassed.WParam, msgPassed.LParam);
                return true;
        }
        return false;
    }

    #endregion

    #region Dispose code

    public void Dispose()
    {
        ChangeClipboardChain(viewerHandle, nextViewer); // remove viewer from chain
        SettingsStore.GetInstance().RemovePropertyChangedHandler(OnSettingsChanged);
        viewerHandle = IntPtr.Zero;
        nextViewer = IntPtr.Zero;             // just to be safe
        receiver = null;                  // And we're done...
    }

    #endregion




    [DllImport("user32.dll", CharSet = CharSet.Auto)]
    static extern IntPtr SetClipboardViewer(IntPtr hwnd);

    [DllImport("User32.dll", CharSet = CharSet.Auto)]
    static extern bool ChangeClipboardChain(IntPtr hwnd, IntPtr hwndNext);

    [DllImport("user32.dll", CharSet = CharSet.Auto)]
    static extern int SendMessage(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam);

    #region Public members

    public bool IsEnabled()
    {
        return enabled;
    }

    /// <summary>
    /// The field is not set directly. It follows the store through OnSettingsChanged.
    /// </summary>
    public void SetEnabled(bool value)
    {
        SettingsStore.GetInstance().SetPinned(value);
        SettingsStore.GetInstance().Refresh();
    }

    #endregion

    #region Event handling

    void OnSettingsChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
        // on event refresh local field.
        enabled = SettingsStore.GetInstance().GetPinned();

        SettingsStore.GetInstance().Refresh();
    }
    #endregion
}
