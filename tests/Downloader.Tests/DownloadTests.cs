using System;
using System.IO;
using System.Threading;
using MyDownloader.Core;
using MyDownloader.Extension.AutoDownloads;
using Xunit;

namespace Downloader.Tests
{
    public class DownloadTests
    {
        private static DownloadTask AddAndRun(string url, string localFile, ManualResetEvent completed, string extension = "", string title = "")
        {
            DownloadManager manager = DownloadManager.GetInstance();
            EventHandler<DownloadEventArgs> onCompleted = (s, e) => completed.Set();
            manager.AddItemCompletedHandler(onCompleted);
            DownloadTask task = manager.AddDownload(ResourceLocation.FromURL(url, null), null, localFile, 1, false, false, extension, null, string.Empty, false, false, null, title);
            task.Start(false, true);
            Assert.True(completed.WaitOne(20000));
            manager.RemoveItemCompletedHandler(onCompleted);
            return task;
        }

        [Fact]
        public void ManagerDownloadsAFileOverHttp()
        {
            using (TestServer server = new TestServer(100000))
            {
                string file = Path.GetTempFileName();
                DownloadTask task = AddAndRun(server.Url, file, new ManualResetEvent(false));

                Assert.Equal(DownloaderState.Ended, task.GetState());
                Assert.Equal(server.Body.Length, task.GetFileSize());
                Assert.Equal(100d, task.GetProgress());
                Assert.Equal(server.Body, File.ReadAllBytes(file));
                Assert.Contains(task, DownloadManager.GetInstance().GetReadOnlyItems());
            }
        }

        [Fact]
        public void TitleWithADotGetsTheFormatExtension()
        {
            using (TestServer server = new TestServer(1000))
            {
                string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()) + Path.DirectorySeparatorChar;
                Directory.CreateDirectory(folder);
                DownloadTask task = AddAndRun(server.Url, folder, new ManualResetEvent(false), "mp4", "Vol. 2 live");

                Assert.Equal(folder + "Vol. 2 live.mp4", task.GetLocalFile());
                Assert.Equal(server.Body, File.ReadAllBytes(task.GetLocalFile()));
            }
        }

        [Fact]
        public void PausedDownloadResumesWhereItStopped()
        {
            using (TestServer server = new TestServer(3000000) { ChunkDelay = 20 })
            {
                string file = Path.GetTempFileName();
                ManualResetEvent completed = new ManualResetEvent(false);
                DownloadTask task = DownloadManager.GetInstance().AddDownload(ResourceLocation.FromURL(server.Url, null), null, file, 1, false, false, string.Empty, null, string.Empty, false, false, null, string.Empty);
                task.AddEndedHandler((s, e) => completed.Set());
                task.Start(false, true);
                for (int i = 0; i < 200 && task.GetProgress() == 0; i++) Thread.Sleep(20);

                task.Pause(true);

                Assert.Equal(DownloaderState.Paused, task.GetState());
                Assert.InRange(task.GetProgress(), 1, 99);
                task.Start(false, true);
                Assert.True(completed.WaitOne(20000));
                Assert.Equal(DownloaderState.Ended, task.GetState());
                Assert.StartsWith("bytes=", server.LastRange);
                Assert.Equal(server.Body, File.ReadAllBytes(file));
            }
        }

        [Fact]
        public void AutoDownloadsStartsWaitingDownloadsWhileActive()
        {
            using (TestServer server = new TestServer(1000))
            {
                AutoDownloadsExtension autoDownloads = new AutoDownloadsExtension();
                ManualResetEvent completed = new ManualResetEvent(false);
                DownloadTask task = DownloadManager.GetInstance().AddDownload(ResourceLocation.FromURL(server.Url, null), null, Path.GetTempFileName(), 1, false, false, string.Empty, null, string.Empty, false, false, null, string.Empty);
                task.AddEndedHandler((s, e) => completed.Set());

                Assert.False(completed.WaitOne(1500));
                autoDownloads.Active = true;
                Assert.True(completed.WaitOne(5000));
                autoDownloads.Active = false;
                Assert.Equal(DownloaderState.Ended, task.GetState());
            }
        }

        [Fact]
        public void MovingADownloadDownPutsItAfterTheNextOne()
        {
            DownloadManager manager = DownloadManager.GetInstance();
            DownloadTask first = manager.AddDownload(ResourceLocation.FromURL("http://localhost/a", null), null, Path.GetTempFileName(), 1, false, false, string.Empty, null, string.Empty, false, false, null, string.Empty);
            DownloadTask second = manager.AddDownload(ResourceLocation.FromURL("http://localhost/b", null), null, Path.GetTempFileName(), 1, false, false, string.Empty, null, string.Empty, false, false, null, string.Empty);
            int at = manager.GetReadOnlyItems().IndexOf(first);

            manager.MoveItem(at, true);
            Assert.Equal(new[] { second, first }, new[] { manager.GetReadOnlyItems()[at], manager.GetReadOnlyItems()[at + 1] });
            manager.MoveItem(at + 1, false);
            Assert.Equal(new[] { first, second }, new[] { manager.GetReadOnlyItems()[at], manager.GetReadOnlyItems()[at + 1] });
            manager.Remove(first);
            manager.Remove(second);
        }

        [Fact]
        public void UnreachableServerEndsWithError()
        {
            using (TestServer server = new TestServer(10))
            {
                string url = server.Url;
                server.Dispose();
                DownloadTask task = AddAndRun(url, Path.GetTempFileName(), new ManualResetEvent(false));

                Assert.Equal(DownloaderState.EndedWithError, task.GetState());
                Assert.NotNull(task.GetLastError());
            }
        }
    }
}
