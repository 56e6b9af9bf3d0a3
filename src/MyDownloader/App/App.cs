using System;
using System.Collections.Generic;
using System.Windows.Forms;
using MyDownloader.App.SingleInstancing;
using MyDownloader.Core;
using MyDownloader.Core.Extensions;
using MyDownloader.Extension.AutoDownloads;
using MyDownloader.Extension.SpeedLimit;
using MyDownloader.Extension.Video;

namespace MyDownloader.App
{
    /// <summary>
    /// The application: its extensions, its main window and the channel through which a second
    /// start hands its command line to the running one.
    /// </summary>
    public class App : ApplicationState
    {
        /// <summary>
        /// The instance is created when the type initialises, so GetInstance never returns null.
        /// </summary>
        private static App instance = new App();

        private List<IExtension> extensions = new List<IExtension>();
        private MainForm mainForm;
        private SingleInstanceTracker tracker;

        public static App GetInstance()
        {
            return instance;
        }

        public List<IExtension> Extensions
        {
            get { return extensions; }
        }

        public IExtension GetExtensionByType(Type type)
        {
            foreach (IExtension extension in extensions)
            {
                // IsInstanceOfType also matches subclasses and interfaces. The first match in the
                // order of the list wins.
                if (type.IsInstanceOfType(extension))
                {
                    return extension;
                }
            }
            return null;
        }

        public NotifyIcon GetTrayIcon()
        {
            // This is null before Start creates the main window.
            return mainForm == null ? null : mainForm.trayIcon;
        }

        public Form GetMainForm()
        {
            return mainForm;
        }

        /// <summary>
        /// Hands args to the running instance when there is one; otherwise creates the extensions
        /// and runs the main window until it closes.
        /// </summary>
        public void Start(string[] args)
        {
            // Forwarding comes first, so a second start creates no extensions or window and just
            // ends.
            if (SingleInstanceTracker.Forward(args))
            {
                return;
            }

            // The order of these adds is the order GetExtensionByType searches.
            extensions.Add(new VideoDownloadExtension());
            extensions.Add(new SpeedLimitExtension());
            extensions.Add(new AutoDownloadsExtension());
            extensions.Add(new PanelExtension());
            extensions.Add(new VideoExtension());
            SessionHolder.GetInstance().SetState(this);
            MainForm.Dispatcher = new MessageDispatcher();

            // GetMainWindow is called only when a message arrives, so it returns the mainForm
            // assigned below.
            tracker = new SingleInstanceTracker(new MessageListenerFactory(GetMainWindow));
            // The loading window is shown before the MainForm constructor runs, so it stays up
            // while the main window builds.
            RemoteFileInfo.LoadingForm.ShowDel();
            mainForm = new MainForm();
            // Run blocks until the main window closes.
            Application.Run(mainForm);
        }

        private IAppWindow GetMainWindow()
        {
            return mainForm;
        }

        /// <summary>
        /// Both fields are null-checked because Start returns early after forwarding.
        /// </summary>
        public void Dispose()
        {
            if (tracker != null)
            {
                tracker.Dispose();
            }
            if (mainForm != null)
            {
                mainForm.Dispose();
            }
        }
    }
}
