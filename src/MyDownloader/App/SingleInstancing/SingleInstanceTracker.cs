using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace MyDownloader.App.SingleInstancing
{
    /// <summary>
    /// Keeps the program to one instance per user. The running instance listens on a loopback port
    /// written to a file in the temporary folder; a second start sends its command line there, one
    /// argument a line, and the running window receives it through HandleMessage, or is brought
    /// forward when there are none.
    /// </summary>
    public sealed class SingleInstanceTracker : IDisposable
    {
        /// <summary>
        /// The name holds the assembly and user names, so each user gets one instance.
        /// </summary>
        private static readonly string PortFile = Path.Combine(Path.GetTempPath(), typeof(SingleInstanceTracker).Assembly.GetName().Name + "." + Environment.UserName + ".port");

        private TcpListener listener;
        private MessageListenerFactory factory;

        public SingleInstanceTracker(MessageListenerFactory factory)
        {
            this.factory = factory;
            // Port 0 lets the system pick a free port, which is then written to PortFile for later
            // starts.
            listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            File.WriteAllText(PortFile, ((IPEndPoint)listener.LocalEndpoint).Port.ToString());
            Thread thread = new Thread(Listen);
            // As a background thread it does not keep the process alive after the main window
            // closes.
            thread.IsBackground = true;
            thread.Start();
        }

        /// <summary>
        /// Sends args to the running instance; false when none answers.
        /// </summary>
        public static bool Forward(string[] args)
        {
            try
            {
                // A missing file, a bad number or a refused connection all throw, and false then
                // means "start normally".
                int port = int.Parse(File.ReadAllText(PortFile));
                using (TcpClient client = new TcpClient())
                {
                    client.Connect(IPAddress.Loopback, port);
                    // Disposing the writer flushes and closes the stream, which ends ReadToEnd on
                    // the other side.
                    using (StreamWriter writer = new StreamWriter(client.GetStream()))
                    {
                        // With no arguments nothing is written, and the receiver brings the window
                        // forward.
                        writer.Write(string.Join("\n", args));
                    }
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private void Listen()
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = listener.AcceptTcpClient();
                }
                catch (SocketException)
                {
                    // Dispose stops the listener, which makes AcceptTcpClient throw and ends this
                    // loop.
                    return;
                }
                try
                {
                    using (StreamReader reader = new StreamReader(client.GetStream()))
                    {
                        string text = reader.ReadToEnd();
                        if (text.Length == 0)
                        {
                            // HandleMessage is called on this listening thread, not on the
                            // window's thread.
                            factory().HandleMessage(EventArgs.Empty);
                        }
                        else
                        {
                            factory().HandleMessage(new MessageEventArgs(text.Split('\n')));
                        }
                    }
                }
                catch (Exception ex)
                {
                    // A failed message is only logged, and the loop keeps accepting.
                    Console.Error.WriteLine(ex.Message);
                }
                finally
                {
                    client.Close();
                }
            }
        }

        public void Dispose()
        {
            listener.Stop();
            // The file is deleted so a later start does not try a port nobody listens on.
            File.Delete(PortFile);
        }
    }
}
