using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using MyDownloader.App.SingleInstancing;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Downloader.Tests
{
    /// <summary>
    /// These tests share the single-instance channel and a per-user port file, which is why test
    /// parallelization is turned off for the assembly.
    /// </summary>
    public class StartTests
    {
        /// <summary>
        /// Records what the running instance receives. The events let the test wait for delivery on
        /// another thread.
        /// </summary>
        private sealed class Window : IAppWindow
        {
            public readonly ManualResetEvent Received = new ManualResetEvent(false);
            public readonly ManualResetEvent Brought = new ManualResetEvent(false);
            public string[] Args;

            public void HandleMessage(MessageEventArgs e)
            {
                Args = (string[])e.GetMessage();
                Received.Set();
            }

            public void HandleMessage(EventArgs e)
            {
                Brought.Set();
            }
        }

        [Fact]
        public void SecondStartReachesTheRunningWindow()
        {
            Window window = new Window();
            using (new SingleInstanceTracker(() => window))
            {
                // Forward returns true when a running instance accepted the arguments. Delivery is
                // asynchronous, so the test waits up to 5 s.
                Assert.True(SingleInstanceTracker.Forward(new[] { "-u", "http://a/b.flv" }));
                Assert.True(window.Received.WaitOne(5000));
            }

            Assert.Equal(new[] { "-u", "http://a/b.flv" }, window.Args);
            // After the tracker is disposed there is no listener, so Forward returns false.
            Assert.False(SingleInstanceTracker.Forward(new[] { "-u" }));
        }

        [Fact]
        public void SecondStartWithoutArgumentsBringsTheWindowForward()
        {
            Window window = new Window();
            using (new SingleInstanceTracker(() => window))
            {
                // Empty arguments bring the window forward instead of delivering a message, so
                // Args stays null.
                Assert.True(SingleInstanceTracker.Forward(new string[0]));
                Assert.True(window.Brought.WaitOne(5000));
            }

            Assert.Null(window.Args);
        }

        [Fact]
        public void SecondStartForwardsItsArgumentsAndExits()
        {
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Downloader.exe");
            string portFile = Path.Combine(Path.GetTempPath(), "Downloader." + Environment.UserName + ".port");
            // The stale port file is deleted so the wait below only sees the file written by the
            // new first process.
            File.Delete(portFile);
            Process first = Process.Start(new ProcessStartInfo("mono", "\"" + exe + "\"") { UseShellExecute = false });
            try
            {
                // Waits up to 200 × 100 ms = 20 s for the first instance to publish its port.
                for (int i = 0; i < 200 && !File.Exists(portFile); i++) Thread.Sleep(100);
                Process second = Process.Start(new ProcessStartInfo("mono", "\"" + exe + "\" -u http://a/b.flv") { UseShellExecute = false });

                // The second start must forward its arguments and exit with code 0 while the first
                // keeps running.
                Assert.True(second.WaitForExit(30000));
                Assert.Equal(0, second.ExitCode);
                Assert.False(first.HasExited);
            }
            finally
            {
                // Killed in finally so a failed assertion does not leave the first instance
                // running.
                first.Kill();
            }
        }
    }
}
