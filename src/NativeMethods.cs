using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

/// <summary>
/// Win32 calls and structures LayeredForm uses to size and paint its own window frame.
/// </summary>
internal static class NativeMethods
{
    /// <summary>
    /// A handle or result of 1: TRUE as a message result, and the WParam of WM_NCCALCSIZE that
    /// carries a calc-size block.
    /// </summary>
    public static readonly IntPtr True = new IntPtr(1);

    /// <summary>
    /// A handle or result of 0: the WParam of WM_NCCALCSIZE that carries a bare rectangle.
    /// </summary>
    public static readonly IntPtr False = IntPtr.Zero;

    /// <summary>
    /// Raster operation codes for BitBlt.
    /// </summary>
    public enum RasterOperation : uint
    {
        /// <summary>
        /// The enum is uint to match the DWORD that BitBlt takes as its raster operation.
        /// </summary>
        SrcCopy = 0x00CC0020
    }

    /// <summary>
    /// The Win32 RECT: the left, top, right and bottom edges.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct NativeRect
    {
        /// <summary>
        /// The four fields must keep this order and type. The struct is marshaled by reference, and
        /// Win32 reads the fields as left, top, right and bottom.
        /// </summary>
        public int Left;
        public int Top;
        public int Right;
        public int Bottom;

        /// <summary>
        /// Converts to a Rectangle with the same edges.
        /// </summary>
        public Rectangle ToRectangle()
        {
            // Width and height come from the edges: Left 10 and Right 110 give Width 100.
            return Rectangle.FromLTRB(Left, Top, Right, Bottom);
        }

        /// <summary>
        /// Converts a Rectangle to a RECT with the same edges.
        /// </summary>
        public static NativeRect FromRectangle(Rectangle rectangle)
        {
            // Every field is assigned before the return, as C# requires for a local struct created
            // without new.
            NativeRect rect;
            rect.Left = rectangle.Left;
            rect.Top = rectangle.Top;
            rect.Right = rectangle.Right;
            rect.Bottom = rectangle.Bottom;
            return rect;
        }
    }

    /// <summary>
    /// The Win32 NCCALCSIZE_PARAMS. On input ProposedRect is the proposed window rectangle; on
    /// return it must hold the client rectangle. PreviousWindowRect and PreviousClientRect are the
    /// previous window and client rectangles, and WindowPos points to the WINDOWPOS of the move.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct NativeCalcSizeParams
    {
        /// <summary>
        /// The field order matches NCCALCSIZE_PARAMS, which holds three rectangles followed by a
        /// pointer. Reordering these fields would misplace every member after marshaling.
        /// </summary>
        public NativeRect ProposedRect;
        public NativeRect PreviousWindowRect;
        public NativeRect PreviousClientRect;
        /// <summary>
        /// IntPtr takes the pointer size of the process, so the layout holds in both 32-bit and
        /// 64-bit processes.
        /// </summary>
        public IntPtr WindowPos;
    }

    /// <summary>
    /// SetWindowTheme: empty names turn visual styles off for the window, so its frame is drawn
    /// the classic way and the non-client messages reach the form.
    /// </summary>
    [DllImport("uxtheme.dll", EntryPoint = "SetWindowTheme", CharSet = CharSet.Unicode)]
    public static extern int SetWindowTheme(IntPtr hWnd, string subAppName, string subIdList);

    /// <summary>
    /// GetWindowRect: the window's outer rectangle in screen coordinates; 0 on failure.
    /// </summary>
    [DllImport("user32.dll", EntryPoint = "GetWindowRect")]
    public static extern int GetWindowRect(IntPtr hWnd, ref NativeRect rect);

    /// <summary>
    /// GetDCEx: a device context for the window, limited by the region and flags.
    /// </summary>
    [DllImport("user32.dll", EntryPoint = "GetDCEx")]
    public static extern IntPtr GetDCEx(IntPtr hWnd, IntPtr hrgnClip, uint flags);

    /// <summary>
    /// GetWindowDC: a device context for the whole window, frame included.
    /// </summary>
    [DllImport("user32.dll", EntryPoint = "GetWindowDC")]
    public static extern IntPtr GetWindowDC(IntPtr hWnd);

    /// <summary>
    /// BitBlt: copies a block of pixels from one device context to another.
    /// </summary>
    [DllImport("gdi32.dll", EntryPoint = "BitBlt")]
    public static extern bool BitBlt(IntPtr hdcDest, int x, int y, int width, int height, IntPtr hdcSrc, int srcX, int srcY, RasterOperation rop);

    /// <summary>
    /// SetWindowPos: moves, sizes or reorders the window, or with the frame-changed flag makes it
    /// recalculate its frame.
    /// </summary>
    [DllImport("user32.dll", EntryPoint = "SetWindowPos")]
    public static extern bool SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter, int x, int y, int width, int height, uint flags);

    /// <summary>
    /// RedrawWindow: invalidates and repaints the window, or parts of it, as the flags say.
    /// </summary>
    [DllImport("user32.dll", EntryPoint = "RedrawWindow")]
    public static extern bool RedrawWindow(IntPtr hWnd, IntPtr updateRect, IntPtr hrgnUpdate, uint flags);

    /// <summary>
    /// CreateCompatibleDC: a memory device context compatible with the given one.
    /// </summary>
    [DllImport("gdi32.dll", EntryPoint = "CreateCompatibleDC")]
    public static extern IntPtr CreateCompatibleDC(IntPtr hdc);

    /// <summary>
    /// SelectObject: selects a GDI object, such as a bitmap, into a device context.
    /// </summary>
    [DllImport("gdi32.dll", EntryPoint = "SelectObject")]
    public static extern IntPtr SelectObject(IntPtr hdc, IntPtr hObject);

    /// <summary>
    /// DisableProcessWindowsGhosting: keeps Windows from covering a window that stops responding
    /// with a ghost window, whose standard frame would hide the custom one.
    /// </summary>
    [DllImport("user32.dll", EntryPoint = "DisableProcessWindowsGhosting")]
    public static extern void DisableProcessWindowsGhosting();

    /// <summary>
    /// ReleaseDC: releases a device context obtained from GetDCEx or GetWindowDC.
    /// </summary>
    [DllImport("user32.dll", EntryPoint = "ReleaseDC")]
    public static extern int ReleaseDC(IntPtr hWnd, IntPtr hdc);

    /// <summary>
    /// CreateCompatibleBitmap: a bitmap of the given size compatible with the device context.
    /// </summary>
    [DllImport("gdi32.dll", EntryPoint = "CreateCompatibleBitmap")]
    public static extern IntPtr CreateCompatibleBitmap(IntPtr hdc, int width, int height);

    /// <summary>
    /// DeleteObject: frees a GDI object such as a bitmap.
    /// </summary>
    [DllImport("gdi32.dll", EntryPoint = "DeleteObject")]
    public static extern bool DeleteObject(IntPtr hObject);

    /// <summary>
    /// DeleteDC: frees a memory device context.
    /// </summary>
    [DllImport("gdi32.dll", EntryPoint = "DeleteDC")]
    public static extern bool DeleteDC(IntPtr hdc);
}

/// <summary>
/// What LayeredForm.OnCustomPaint draws with: the graphics, the frame bounds starting at 0,0, and
/// the clip region, or null when the whole frame is painted.
/// </summary>
public sealed class PaintArgs : EventArgs
{
    private readonly Graphics graphics;
    private readonly Rectangle bounds;
    private readonly Region clip;

    public PaintArgs(Graphics graphics, Rectangle bounds, Region clip)
    {
        this.graphics = graphics;
        this.bounds = bounds;
        this.clip = clip;
    }

    /// <summary>
    /// The graphics to paint the frame on.
    /// </summary>
    public Graphics GetGraphics()
    {
        return graphics;
    }

    /// <summary>
    /// The whole window's rectangle, frame included, starting at 0,0.
    /// </summary>
    public Rectangle GetBounds()
    {
        // Rectangle is a struct, so callers get a copy and cannot change the stored bounds.
        return bounds;
    }
}

/// <summary>
/// A mouse press on the window frame, with the hit-test code of the part pressed. LayeredForm skips
/// the default handling of a press that is handled.
/// </summary>
public sealed class MouseHitArgs : MouseEventArgs
{
    private readonly int hitTest;

    /// <summary>
    /// The position is passed to MouseEventArgs unchanged, in whatever coordinates the caller
    /// supplies.
    /// </summary>
    public MouseHitArgs(MouseButtons button, int clicks, int x, int y, int delta, int hitTest)
        : base(button, clicks, x, y, delta)
    {
        this.hitTest = hitTest;
    }

    /// <summary>
    /// Whether the press has been handled. Nothing marks a press handled, so it is always false.
    /// </summary>
    public bool IsHandled()
    {
        return false;
    }
}
