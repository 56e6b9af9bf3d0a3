/*
 * Declares the contracts that link the application shell, its extensions and the download engine.
 * An ApplicationState starts the program with its arguments and hands out extensions by type,
 * along with the main window and tray icon. Each extension may supply an IUIExtension, which
 * builds settings controls and later persists settings from a Control array. On the download side,
 * a task is given to Initialize on location and stream sources before they are asked for
 * locations, file information and streams. A segment planner splits the remote file into segments.
 */
using System;
using System.IO;
using System.Net.Sockets;
using System.Windows.Forms;
using MyDownloader.Core;
using MyDownloader.Core.Extensions;

public interface ApplicationState : IDisposable
{
    IExtension GetExtensionByType(Type type);

    void Start(string[] args);

    /// <summary>
    /// The tray icon of the main window.
    /// </summary>
    NotifyIcon GetTrayIcon();

    /// <summary>
    /// The main window, whose title captions the program's messages.
    /// </summary>
    Form GetMainForm();
}

public interface IAppWindow
{
    void HandleMessage(MyDownloader.App.SingleInstancing.MessageEventArgs e);

    void HandleMessage(EventArgs e);
}

public interface IDataDropHandler
{
    void HandleDrop(IDataObject data);
}

public interface IUIExtension
{
    Control[] CreateSettingsView();

    /// <summary>
    /// Takes a Control array, the same type CreateSettingsView returns, so an implementation can
    /// read edited values back from the controls it built.
    /// </summary>
    void PersistSettings(Control[] controls);
}

public interface IRefreshable
{
    void Refresh();
}

/// <summary>
/// Initialize takes the task once; GetNextLocation then returns a location of it for each
/// connection.
/// </summary>
public interface LocationProvider
{
    void Initialize(DownloadTask task);

    ResourceLocation GetNextLocation();
}

public interface IStreamSource
{
    void Initialize(DownloadTask task);

    /// <summary>
    /// The client is passed by reference, so the implementation can assign the connection it uses
    /// and the caller sees it afterwards. The two positions bound the requested byte range.
    /// </summary>
    Stream CreateStream(ResourceLocation location, long initialPosition, long endPosition, ref TcpClient client, DownloadTask task);

    /// <summary>
    /// Besides the returned file information, the implementation yields a stream through the out
    /// parameter.
    /// </summary>
    RemoteFileInfo GetFileInfo(ResourceLocation location, out Stream stream, DownloadTask task);
}

public interface ISegmentPlanner
{
    /// <summary>
    /// Asks for segmentCount segments over the file described by fileInfo.
    /// </summary>
    CalculatedSegment[] GetSegments(int segmentCount, RemoteFileInfo fileInfo);
}

public interface IStringTransformer
{
    string Transform(string value);
}

public interface IObservableSettings
{
    int Count { get; set; }

    bool IsEnabled { get; set; }

    string Title { get; set; }

    double Scale { get; set; }

    bool IsVisible { get; set; }
}

public interface IPropertyChangeNotifier
{
    void AddPropertyChangedListener(System.ComponentModel.PropertyChangedEventHandler handler);

    void RemovePropertyChangedListener(System.ComponentModel.PropertyChangedEventHandler handler);
}
