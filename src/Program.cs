using System;
using System.Windows.Forms;

internal static class Program
{
    [STAThread]
    private static void Main(string[] args)
    {
        // This must run before any window is created to take effect.
        Application.EnableVisualStyles();
        using (ApplicationState application = MyDownloader.App.App.GetInstance())
        {
            application.Start(args);
        }
    }
}
