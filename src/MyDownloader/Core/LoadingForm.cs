using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace MyDownloader.Core
{
    public partial class RemoteFileInfo
    {
        /// <summary>
        /// The loading window shown while the program starts and closes. It runs on a thread of its
        /// own, so it stays painted while the main thread works; the *Del members reach it from any
        /// thread. ForceHidden(true) keeps it from showing.
        /// </summary>
        public static class LoadingForm
        {
            private static Form window;
            private static Label mainLabel;
            private static Label smallLabel;
            private static bool forceHidden;

            public static void ShowDel()
            {
                // While forceHidden is set this shows nothing, but the first call still creates
                // the window thread.
                Call(delegate { if (!forceHidden) window.Show(); });
            }

            public static void HideDel()
            {
                Call(delegate { window.Hide(); });
            }

            public static bool VisibleDel()
            {
                bool visible = false;
                // Invoke waits for the delegate, so visible is set before it is returned.
                Call(delegate { visible = window.Visible; });
                return visible;
            }

            public static void SetMainTextDel(string text)
            {
                Call(delegate { mainLabel.Text = text; });
            }

            public static void SetSmallTextDel(string text)
            {
                Call(delegate { smallLabel.Text = text; });
            }

            public static void ForceHidden(bool hidden)
            {
                // The flag is set before hiding, so a ShowDel that follows cannot show the window
                // again.
                forceHidden = hidden;
                if (hidden)
                {
                    HideDel();
                }
            }

            private static void Call(MethodInvoker action)
            {
                // The lock lets only one of several first callers create the window thread.
                lock (typeof(LoadingForm))
                {
                    if (window == null)
                    {
                        ManualResetEvent ready = new ManualResetEvent(false);
                        Thread thread = new Thread(delegate ()
                        {
                            window = new Form();
                            window.FormBorderStyle = FormBorderStyle.None;
                            window.StartPosition = FormStartPosition.CenterScreen;
                            window.ShowInTaskbar = false;
                            window.Size = new Size(320, 80);
                            mainLabel = new Label();
                            mainLabel.SetBounds(10, 12, 300, 24);
                            smallLabel = new Label();
                            smallLabel.SetBounds(10, 44, 300, 24);
                            window.Controls.Add(mainLabel);
                            window.Controls.Add(smallLabel);
                            // Reading Handle creates the window handle on this thread. Invoke from
                            // other threads needs that handle to exist.
                            IntPtr handle = window.Handle;
                            // The caller waits on ready, so it calls Invoke only once the handle
                            // exists.
                            ready.Set();
                            // The message loop runs with no form, so hiding the window does not
                            // end the thread.
                            Application.Run();
                        });
                        thread.IsBackground = true;
                        // Windows Forms needs a single-threaded apartment.
                        thread.SetApartmentState(ApartmentState.STA);
                        thread.Start();
                        ready.WaitOne();
                    }
                }
                // Invoke runs action on the window's thread and waits for it to finish.
                window.Invoke(action);
            }
        }
    }
}
