using System;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using MyDownloader.Core;
using MyDownloader.Core.Extensions;

namespace MyDownloader.Extension.SpeedLimit
{
    /// <summary>
    /// Caps the total transfer rate of all downloads. Every stream source that PluginLoader creates
    /// is wrapped, so its streams wait while the total rate is above the limit. The limit and its
    /// switch are kept in the settings (Marked and Weight, in bytes per second).
    /// </summary>
    public class SpeedLimitExtension : IExtension
    {
        private SpeedLimitParameters parameters = new SpeedLimitParameters();

        public SpeedLimitExtension()
        {
            // Registered in the constructor, so only sources created after this extension exists
            // are wrapped.
            PluginLoader.AddCreatingHandler(new EventHandler<CreatingEventArgs>(OnCreating));
        }

        public string Name
        {
            get { return "Speed Limit"; }
        }

        public IUIExtension UIExtension
        {
            // Each read returns a new UI extension object.
            get { return new SpeedLimitUIExtension(); }
        }

        public SpeedLimitParameters Parameters
        {
            get { return parameters; }
        }

        public bool CurrentEnabled
        {
            get { return parameters.GetEnabled(); }
        }

        /// <summary>
        /// Read from the settings on every call, so a saved change also reaches waits already in
        /// progress.
        /// </summary>
        public double CurrentMaxRate
        {
            get { return SettingsStore.GetInstance().GetWeight(); }
        }

        private void OnCreating(object sender, CreatingEventArgs e)
        {
            e.SetInstance(new LimitedSource(e.GetInstance(), this));
        }

        /// <summary>
        /// Waits while the limit is on and the total rate is above it.
        /// </summary>
        internal void WaitForRate()
        {
            // Both the switch and the limit are read again after each 100 ms sleep, so turning the
            // limit off or raising it ends the wait within one sleep. The check is against the
            // total speed of all downloads, so every stream waits while the total is too high.
            // With the limit on and a limit of 0, reads wait until the total speed falls to 0.
            while (CurrentEnabled && DownloadManager.GetInstance().GetTotalSpeed() > CurrentMaxRate)
            {
                Thread.Sleep(100);
            }
        }

        private sealed class LimitedSource : IStreamSource
        {
            private IStreamSource source;
            private SpeedLimitExtension owner;

            public LimitedSource(IStreamSource source, SpeedLimitExtension owner)
            {
                this.source = source;
                this.owner = owner;
            }

            public void Initialize(DownloadTask task)
            {
                source.Initialize(task);
            }

            public Stream CreateStream(ResourceLocation location, long initialPosition, long endPosition, ref TcpClient client, DownloadTask task)
            {
                // Only streams made here are limited. The stream that GetFileInfo hands out is
                // passed through unwrapped.
                return new LimitedStream(source.CreateStream(location, initialPosition, endPosition, ref client, task), owner);
            }

            public RemoteFileInfo GetFileInfo(ResourceLocation location, out Stream stream, DownloadTask task)
            {
                return source.GetFileInfo(location, out stream, task);
            }
        }

        private sealed class LimitedStream : Stream
        {
            private Stream stream;
            private SpeedLimitExtension owner;

            public LimitedStream(Stream stream, SpeedLimitExtension owner)
            {
                this.stream = stream;
                this.owner = owner;
            }

            public override int Read(byte[] buffer, int offset, int count)
            {
                // The wait comes before the read, so a single read can still add up to count bytes
                // above the limit.
                owner.WaitForRate();
                return stream.Read(buffer, offset, count);
            }

            public override bool CanRead { get { return true; } }
            /// <summary>
            /// Read-only and forward-only. Length, Position, Seek, SetLength and Write all throw
            /// NotSupportedException.
            /// </summary>
            public override bool CanSeek { get { return false; } }
            public override bool CanWrite { get { return false; } }
            public override long Length { get { throw new NotSupportedException(); } }
            public override long Position { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
            /// <summary>
            /// Does nothing, because nothing is ever written through this stream.
            /// </summary>
            public override void Flush() { }
            public override long Seek(long offset, SeekOrigin origin) { throw new NotSupportedException(); }
            public override void SetLength(long value) { throw new NotSupportedException(); }
            public override void Write(byte[] buffer, int offset, int count) { throw new NotSupportedException(); }

            protected override void Dispose(bool disposing)
            {
                if (disposing)
                {
                    // Disposing the wrapper also disposes the wrapped stream.
                    stream.Dispose();
                }
                base.Dispose(disposing);
            }
        }
    }

    /// <summary>
    /// The switch of the speed limit, kept in the settings.
    /// </summary>
    public class SpeedLimitParameters
    {
        public bool GetEnabled()
        {
            return SettingsStore.GetInstance().GetMarked();
        }

        public void SetEnabled(bool enabled)
        {
            SettingsStore.GetInstance().SetMarked(enabled);
        }
    }
}

/// <summary>
/// The speed limit's settings page, and the dialog that sets the limit from the status menu.
/// </summary>
public class SpeedLimitUIExtension : IUIExtension
{
    public Control[] CreateSettingsView()
    {
        return new Control[] { new SpeedLimitControl() };
    }

    public void PersistSettings(Control[] controls)
    {
        // Expects the array from CreateSettingsView; any control other than a SpeedLimitControl at
        // index 0 throws InvalidCastException.
        Save((SpeedLimitControl)controls[0]);
    }

    public void ShowSpeedLimitDialog()
    {
        using (SpeedLimitDialog dialog = new SpeedLimitDialog())
        {
            // The settings change only on OK; cancelling leaves them as they were.
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                Save(dialog.speedLimitControl);
            }
        }
    }

    private static void Save(SpeedLimitControl control)
    {
        // Saved as Marked and Weight, the same settings that CurrentEnabled and CurrentMaxRate
        // read.
        SettingsStore.GetInstance().SetMarked(control.IsLimitEnabled());
        SettingsStore.GetInstance().SetWeight(control.GetLimitInBytes());
    }
}
