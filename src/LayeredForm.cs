/*
 * Form that takes over drawing and input for its own window frame. While transparency is enabled,
 * WndProc routes frame messages to private handlers, and these call virtual hooks that subclasses
 * override. AdjustClientRect sets the frame geometry, both when Windows asks for the client
 * rectangle and when Form converts a client size to a window size. Frame drawing goes through
 * PaintNonClient, which hands a window DC to OnCustomPaint. When transparency is turned off, every
 * message goes to the base Form, and SetTransparencyEnabled calls UpdateFrame to call SetWindowPos
 * and RedrawWindow on the handle.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;

public class LayeredForm : Form
{
	private const int SrcCopy = 13369376;

	/// <summary>
	/// When true, PaintNonClient copies the current window pixels into a memory bitmap, lets
	/// OnCustomPaint draw over that copy, and then blits the result back in one step.
	/// </summary>
	private bool redrawSuppressed = false;

	private bool transparencyEnabled = true;

	protected override CreateParams CreateParams
	{
		get
		{
			CreateParams cp = base.CreateParams;
			// Adds a fixed style bit to whatever styles the base Form produces, so all base styles
			// are kept.
			cp.Style |= 524288;
			return cp;
		}
	}

	public LayeredForm()
	{
	}

	public virtual bool IsRedrawSuppressed()
	{
		return redrawSuppressed;
	}

	public virtual void SetRedrawSuppressed(bool value)
	{
		redrawSuppressed = value;
	}

	public bool IsTransparencyEnabled()
	{
		return transparencyEnabled;
	}

	public void SetTransparencyEnabled(bool value)
	{
		transparencyEnabled = value;
		// UpdateFrame does nothing before the handle exists, so this setter can be called from a
		// constructor; any exception it throws is discarded.
		try
		{
			UpdateFrame();
		}
		catch
		{
		}
	}

	protected override void OnHandleCreated(EventArgs e)
	{
		NativeMethods.SetWindowTheme(Handle, string.Empty, string.Empty);
		// This call affects the whole process, not only this form.
		NativeMethods.DisableProcessWindowsGhosting();
		try
		{
			base.OnHandleCreated(e);
		}
		catch
		{
		}
	}

	protected override void OnVisibleChanged(EventArgs e)
	{
		try
		{
			base.OnVisibleChanged(e);
		}
		catch
		{
		}
	}

	public override void Refresh()
	{
		try
		{
			base.Refresh();
		}
		catch
		{
		}
	}

	protected override void WndProc(ref Message m)
	{
		try
		{
			// The flag is read for every message, so switching it takes effect on the next
			// message.
			if (!IsTransparencyEnabled())
			{
				base.WndProc(ref m);
				return;
			}
			switch (m.Msg)
			{
			case 131:
				HandleNcCalcSize(ref m);
				break;
			case 132:
				HandleNcHitTest(ref m);
				break;
			case 133:
				HandleNcPaint(ref m);
				break;
			case 134:
				HandleNcActivate(ref m);
				break;
			case 12:
				HandleSetText(ref m);
				break;
			case 160:
				HandleNcMouseMove(ref m);
				break;
			case 161:
				HandleNcLButtonDown(ref m);
				break;
			case 71:
				HandleWindowPosChanged(ref m);
				break;
			case 20:
				HandleEraseBackground(ref m);
				break;
			case 274:
				HandleSysCommand(ref m);
				break;
			case 674:
				HandleNcMouseLeave(ref m);
				break;
			// This message is consumed without default processing.
			case 174:
				break;
			default:
				base.WndProc(ref m);
				break;
			}
		}
		catch (Exception)
		{
		}
	}

	protected virtual void OnFrameChanged()
	{
	}

	private void HandleEraseBackground(ref Message m)
	{
		try
		{
			base.WndProc(ref m);
			OnFrameChanged();
		}
		catch
		{
		}
	}

	private void HandleWindowPosChanged(ref Message m)
	{
		try
		{
			base.WndProc(ref m);
			OnFrameChanged();
		}
		catch
		{
		}
	}

	protected virtual void OnSystemCommand(int command)
	{
	}

	private void HandleSysCommand(ref Message m)
	{
		try
		{
			// The hook runs before DefWndProc, so an override sees the command before the default
			// action is carried out.
			OnSystemCommand(m.WParam.ToInt32());
			DefWndProc(ref m);
		}
		catch
		{
		}
	}

	public Point ConvertToClient(Point screenPoint)
	{
		// Subtracts Location, so the result is relative to the form's top-left corner as given by
		// Location, not to the client area.
		return new Point(screenPoint.X - Location.X, screenPoint.Y - Location.Y);
	}

	protected virtual void AdjustClientRect(ref Rectangle rect, bool fix)
	{
	}

	private void HandleNcCalcSize(ref Message m)
	{
		try
		{
			// When WParam is false, LParam points to a single rectangle; when it is true, LParam
			// points to a size-params block whose ProposedRect is the one adjusted. In both cases
			// the adjusted rectangle is written back into native memory.
			if (m.WParam == NativeMethods.False)
			{
				NativeMethods.NativeRect rect = (NativeMethods.NativeRect)m.GetLParam(typeof(NativeMethods.NativeRect));
				Rectangle region = rect.ToRectangle();
				AdjustClientRect(ref region, fix: true);
				rect = NativeMethods.NativeRect.FromRectangle(region);
				Marshal.StructureToPtr((object)rect, m.LParam, fDeleteOld: false);
			}
			else if (m.WParam == NativeMethods.True)
			{
				NativeMethods.NativeCalcSizeParams calcParams = (NativeMethods.NativeCalcSizeParams)m.GetLParam(typeof(NativeMethods.NativeCalcSizeParams));
				Rectangle rc = calcParams.ProposedRect.ToRectangle();
				AdjustClientRect(ref rc, fix: true);
				calcParams.ProposedRect = NativeMethods.NativeRect.FromRectangle(rc);
				Marshal.StructureToPtr((object)calcParams, m.LParam, fDeleteOld: false);
			}
			m.Result = IntPtr.Zero;
		}
		catch
		{
		}
	}

	protected override void SetClientSizeCore(int x, int y)
	{
		try
		{
			if (!IsTransparencyEnabled())
			{
				base.SetClientSizeCore(x, y);
				return;
			}
			// Sets the outer Size, then UpdateBounds records the requested x and y as the client
			// size.
			Size = ComputeSizeFromClient(x, y, inFormSpace: true);
			UpdateBounds(Location.X, Location.Y, Size.Width, Size.Height, x, y);
		}
		catch
		{
		}
	}

	private Size ComputeSizeFromClient(int clientWidth, int clientHeight, bool inFormSpace)
	{
		// Measures the frame by shrinking a 1000x1000 probe. For example, if it shrinks to
		// 984x961, a 300x200 client gives 316x239; with the base AdjustClientRect the sizes match.
		Rectangle rectangle = new Rectangle(0, 0, 1000, 1000);
		AdjustClientRect(ref rectangle, inFormSpace);
		return new Size(clientWidth + (1000 - rectangle.Width), clientHeight + (1000 - rectangle.Height));
	}

	protected override Size SizeFromClientSize(Size clientSize)
	{
		if (!IsTransparencyEnabled())
		{
			return base.SizeFromClientSize(clientSize);
		}
		return ComputeSizeFromClient(clientSize.Width, clientSize.Height, inFormSpace: false);
	}

	protected virtual int HitTest(Point point)
	{
		return 1;
	}

	private void HandleNcHitTest(ref Message m)
	{
		// Point(int) splits the packed LParam into X from the low word and Y from the high word.
		Point screenPt = new Point((int)m.LParam.ToInt64());
		Point point = ConvertToClient(screenPt);
		m.Result = new IntPtr(HitTest(point));
	}

	protected virtual void OnNonClientMouseMove(MouseEventArgs e)
	{
	}

	private void HandleNcMouseMove(ref Message m)
	{
		Point point = ConvertToClient(new Point((int)m.LParam.ToInt64()));
		OnNonClientMouseMove(new MouseEventArgs(MouseButtons.None, 0, point.X, point.Y, 0));
		m.Result = IntPtr.Zero;
	}

	protected virtual void OnNonClientMouseLeave(EventArgs e)
	{
	}

	private void HandleNcMouseLeave(ref Message m)
	{
		OnNonClientMouseLeave(EventArgs.Empty);
	}

	protected virtual void OnNonClientMouseDown(MouseHitArgs e)
	{
	}

	private void HandleNcLButtonDown(ref Message m)
	{
		try
		{
			Point point = ConvertToClient(new Point((int)m.LParam.ToInt64()));
			// WParam carries the hit-test code into the args. If no override marks the args
			// handled, DefWndProc runs the default action for that hit area.
			MouseHitArgs args = new MouseHitArgs(MouseButtons.Left, 1, point.X, point.Y, 0, m.WParam.ToInt32());
			OnNonClientMouseDown(args);
			if (!args.IsHandled())
			{
				DefWndProc(ref m);
			}
			m.Result = NativeMethods.True;
		}
		catch
		{
		}
	}

	private void HandleNcPaint(ref Message m)
	{
		try
		{
			PaintNonClient(m.HWnd, m.WParam);
			m.Result = NativeMethods.True;
		}
		catch
		{
		}
	}

	private void HandleSetText(ref Message m)
	{
		try
		{
			DefWndProc(ref m);
			// The text is set by default processing first, then the whole frame is repainted;
			// passing 1 means there is no clip region.
			PaintNonClient(m.HWnd, (IntPtr)1);
		}
		catch
		{
		}
	}

	private void HandleNcActivate(ref Message m)
	{
		try
		{
			// While minimized, activation is left to default processing. Otherwise the frame is
			// repainted and True is returned.
			if (base.WindowState == FormWindowState.Minimized)
			{
				DefWndProc(ref m);
			}
			else
			{
				PaintNonClient(m.HWnd, (IntPtr)1);
				m.Result = NativeMethods.True;
			}
		}
		catch
		{
		}
	}

	protected virtual void OnCustomPaint(PaintArgs arg)
	{
		// Default painting fills the window-sized bounds with one colour; overrides replace this.
		using (Brush brush = new SolidBrush(Color.DarkViolet))
		{
			arg.GetGraphics().FillRectangle(brush, 0, 0, arg.GetBounds().Width, arg.GetBounds().Height);
		}
	}

	private void PaintNonClient(IntPtr hwnd, IntPtr hrgn)
	{
		try
		{
			NativeMethods.NativeRect rect = default(NativeMethods.NativeRect);
			if (NativeMethods.GetWindowRect(hwnd, ref rect) == 0)
			{
				return;
			}
			// Bounds start at the origin because the window DC's coordinates are relative to the
			// window's own corner.
			Rectangle rectangle = new Rectangle(0, 0, rect.Right - rect.Left, rect.Bottom - rect.Top);
			if (rectangle.Width == 0 || rectangle.Height == 0)
			{
				return;
			}
			Region clip = null;
			// A region handle of 1 stands for the whole window, so no clip Region is built.
			if (hrgn != (IntPtr)1)
			{
				clip = Region.FromHrgn(hrgn);
			}
			IntPtr windowDc = NativeMethods.GetDCEx(hwnd, hrgn, 147u);
			if (windowDc == IntPtr.Zero)
			{
				// Falls back to a plain window DC when GetDCEx returns none.
				windowDc = NativeMethods.GetWindowDC(hwnd);
			}
			if (windowDc == IntPtr.Zero)
			{
				return;
			}
			try
			{
				if (!IsRedrawSuppressed())
				{
					using (Graphics graphics = Graphics.FromHdc(windowDc))
					{
						OnCustomPaint(new PaintArgs(graphics, rectangle, clip));
					}
					return;
				}
				IntPtr memoryDc = NativeMethods.CreateCompatibleDC(windowDc);
				IntPtr bitmap = NativeMethods.CreateCompatibleBitmap(windowDc, rectangle.Width, rectangle.Height);
				// The previous bitmap is kept so that it can be selected back in the finally block
				// before the new bitmap and the memory DC are deleted.
				IntPtr oldBitmap = NativeMethods.SelectObject(memoryDc, bitmap);
				try
				{
					// Copies the existing window pixels first, so areas that OnCustomPaint leaves
					// unpainted keep their current look.
					NativeMethods.BitBlt(memoryDc, 0, 0, rectangle.Width, rectangle.Height, windowDc, 0, 0, (NativeMethods.RasterOperation)SrcCopy);
					using (Graphics bufferGraphics = Graphics.FromHdc(memoryDc))
					{
						OnCustomPaint(new PaintArgs(bufferGraphics, rectangle, clip));
					}
					NativeMethods.BitBlt(windowDc, 0, 0, rectangle.Width, rectangle.Height, memoryDc, 0, 0, (NativeMethods.RasterOperation)SrcCopy);
				}
				finally
				{
					NativeMethods.SelectObject(memoryDc, oldBitmap);
					NativeMethods.DeleteObject(bitmap);
					NativeMethods.DeleteDC(memoryDc);
				}
			}
			finally
			{
				NativeMethods.ReleaseDC(base.Handle, windowDc);
				if (clip != null)
				{
					clip.Dispose();
				}
			}
		}
		catch
		{
		}
	}

	public void UpdateFrame()
	{
		// Skipped when there is no live handle, which keeps the call safe to make before creation
		// or after disposal.
		if (!IsDisposed && IsHandleCreated)
		{
			NativeMethods.SetWindowPos(base.Handle, IntPtr.Zero, 0, 0, 0, 0, 567u);
			NativeMethods.RedrawWindow(base.Handle, IntPtr.Zero, IntPtr.Zero, 1281u);
		}
	}

	/// <summary>
	/// Calls to this method are removed by the compiler unless the DEBUGFORM symbol is defined
	/// where the call is made.
	/// </summary>
	[Conditional("DEBUGFORM")]
	protected internal static void DebugLog(MemberInfo mi, string text, object[] options)
	{
		if (options != null)
		{
			text = string.Format(text, options);
		}
	}
}
