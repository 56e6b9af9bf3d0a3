/*
 * Runs an external encoder on downloaded files and keeps the host table used to pick per-host
 * data. PrepareDownload is the entry point: it may first make a thumbnail (via ReadDuration and a
 * second encoder run), then looks up a tag for the URL with LookupHostInfo and may remux, and
 * finally converts to the format that DetectFormat reads from the task's extended properties.
 * RunConversion feeds progress from a ConversionState into the task and reports an outcome code
 * through its ref parameter, which PrepareDownload maps onto ConversionStatus. HostEntries is
 * shared state, and LookupHostInfo reads it only while holding ListLock.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using MyDownloader.Extension.Video;

public static partial class DownloadQueue
{
    public sealed partial class ConversionState
    {
        /// <summary>
        /// Collects encoder output for this run. RunConversion writes it into the task's status
        /// notes on every exit path.
        /// </summary>
        public string Log = string.Empty;
        public object LogLock = new object();
        /// <summary>
        /// RunConversion ignores a progress read of -1, so until a real value arrives the task's
        /// shown progress stays where SetConvertProgress last put it.
        /// </summary>
        public int Progress = -1;
    }

    /// <summary>
    /// One row of HostEntries. LookupHostInfo matches on Host, then returns Title, Agent and
    /// Extension in one mode, or Tag in the other.
    /// </summary>
    public struct HostEntry
    {
        public string Title;
        public string Host;
        public string Agent;
        public string Tag;
        public string Extension;
    }

    [System.Runtime.InteropServices.DllImport("user32.dll")]
    static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

    [System.Runtime.InteropServices.DllImport("user32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
    static extern IntPtr SendMessage(IntPtr hWnd, int Msg, int wParam, int lParam);

    // Declare the import for the non-managed API method.
    [System.Runtime.InteropServices.DllImport("kernel32.dll", SetLastError = true)]
    static extern bool GenerateConsoleCtrlEvent(int dwCtrlEvent, int dwProcessGroupId);

    // Declare the import for the non-managed API method.
    [System.Runtime.InteropServices.DllImport("kernel32.dll", SetLastError = true)]
    static extern bool AttachConsole(int dwProcessId);

    // Declare the import for the non-managed API method.
    [System.Runtime.InteropServices.DllImport("kernel32.dll", ExactSpelling = true, SetLastError = true)]
    static extern bool FreeConsole();

    public static object ConsoleLock = new object();
    public static object ProcessLock = new object();
    /// <summary>
    /// LookupHostInfo holds this lock while enumerating HostEntries. A List modified during
    /// enumeration throws, so writers need the same lock.
    /// </summary>
    public static object ListLock = new object();
    public static List<HostEntry> HostEntries = new List<HostEntry>();

    /// <summary>
    /// Repeatedly writes a looked-up string to the process's standard input until the process exits
    /// or the timeout passes, and returns true only when an exit is seen inside the loop. A process
    /// that has already exited on entry skips the loop, so the result is false. Example with a 3000
    /// ms timeout against a process that ignores the input: one round writes, waits 3000 ms and
    /// then 100 ms more; by then about 3100 ms have passed, the loop ends, and the method returns
    /// false.
    /// </summary>
    public static bool TryGracefulExit(Process process, int millisecondsTimeout)
    {
        bool bRetVal = false;
        DateTime start = DateTime.Now;

        while (!process.HasExited && (DateTime.Now - start).TotalMilliseconds < millisecondsTimeout)
        {
            try
            {

                BinaryWriter bw = new BinaryWriter(process.StandardInput.BaseStream);

                if (!process.HasExited)
                {
                    // HasExited is checked again just before writing, because writing to the pipe
                    // of an exited process throws. The catch below only logs such failures.
                    process.StandardInput.Write(StringResources.LookupString(1477069277));
                }

                process.WaitForExit(3000);

            }
            catch (Exception exc)
            {
                StreamResolver.WriteLog(exc.ToString());
            }

            // The short extra wait lets an exit that happens right after the 3000 ms wait still
            // count as a graceful exit.
            if (process.HasExited || process.WaitForExit(100))
            {
                bRetVal = true;
                break;
            }
        }

        return bRetVal;
    }

    /// <summary>
    /// Moves source into a fresh temp directory and has the encoder write to the original path, so
    /// the converted file replaces the source by name. result becomes 1 once the encoder starts and
    /// stays 1 if it exits on its own without an error. An abort or a failed encoder moves the
    /// input back and sets 0. An exception in the abort path sets -10 and leaves the input in the
    /// temp directory. An exception before start moves the source back and leaves the caller's
    /// value unchanged.
    /// </summary>
    public static void RunConversion(string source, MyDownloader.Extension.Video.VideoFormat format, DownloadTask di, bool remux, ref int result)
    {
        // Each run has its own state object, so output handlers from different conversions never
        // share a log or a progress value.
        ConversionState state = new ConversionState();
        string parameters = string.Empty;

        // Each known format selects its own argument template. A format that matches none of these
        // checks leaves parameters empty, and the encoder then runs with no arguments.
        if (format == VideoFormat.AVI)
            parameters = StringResources.LookupString(1477069271);

        if (format == VideoFormat.MPEG)
            parameters = StringResources.LookupString(1477069244);

        if (format == VideoFormat.MP3)
            parameters = StringResources.LookupString(1477068813);

        if (format == VideoFormat.MP4)
            parameters = StringResources.LookupString(1477069000);


        // VideoFormat.None is the value PrepareDownload passes for a remux, so it gets its own
        // template.
        if (format == VideoFormat.None)
            parameters = StringResources.LookupString(1477072704);


        string sourceDir = Path.GetDirectoryName(source);

        string InputDir = Path.GetTempPath();

        // A fresh GUID names the directory, so concurrent calls never share one. The looked-up
        // suffix appended here is trimmed off again before the recursive delete.
        InputDir += Guid.NewGuid().ToString(StringResources.LookupString(1477059313)) + StringResources.LookupString(1477062295);

        if (!Directory.Exists(InputDir))
            Directory.CreateDirectory(InputDir);

        // The extension depends on remux, so a remux and a format conversion hand the encoder
        // differently named inputs. Two GUIDs keep the name unique inside the directory.
        String tempInput = Path.Combine(InputDir, Guid.NewGuid().ToString(StringResources.LookupString(1477059313)) + Guid.NewGuid().ToString(StringResources.LookupString(1477059313)) + (!remux ? StringResources.LookupString(1477069598) : StringResources.LookupString(1477072592)));

        string input, output;

        ProcessStartInfo startInfo;
        Process process = null;

        try
        {
            // Frees the original path so the encoder can write its output there. If the move
            // throws, the outer catch logs it, and result keeps the caller's value.
            File.Move(source, tempInput);



            input = tempInput;
            output = source;


            // Placeholder {0} receives the temp input and {1} the original path. A template with
            // any other placeholder throws FormatException, which reaches the outer catch while
            // result is not yet 1, so the source is moved back.
            parameters = string.Format(parameters, input, output);
            string AppPath = Application.StartupPath;

            // The same looked-up executable name is used by ReadDuration and by the thumbnail step
            // of PrepareDownload.
            startInfo = new ProcessStartInfo(StringResources.LookupString(1477072619), parameters);

            if (Debugger.IsAttached)
            {
                startInfo.UseShellExecute = false;
                startInfo.CreateNoWindow = true;
            }
            else
            {
                startInfo.UseShellExecute = false;
                startInfo.CreateNoWindow = true;
            }

            // Relative paths the encoder produces land in the temp directory, which the finally
            // block removes.
            startInfo.WorkingDirectory = InputDir;
            // Standard input must be redirected for TryGracefulExit to write to it. Output and
            // error are redirected so the handlers on state receive every line.
            startInfo.RedirectStandardOutput = true;
            startInfo.RedirectStandardInput = true;
            startInfo.RedirectStandardError = true;

            process = new Process();
            process.StartInfo = startInfo;
            process.OutputDataReceived += new DataReceivedEventHandler(state.OnOutputData);
            process.ErrorDataReceived += new DataReceivedEventHandler(state.OnErrorData);

            using (new StreamResolver.ErrorModeScope(StreamResolver.ErrorModeScope.SleepBlockerKind.CTRL_C_TYPE))
            {

                process.Start();

                // hide window
                ShowWindow(process.MainWindowHandle, 0);
            }



            // Setting the priority requires a live process. If the encoder has already exited,
            // this throws into the outer catch before result becomes 1.
            process.PriorityClass = ProcessPriorityClass.BelowNormal;

            // Asynchronous reads can only begin after Start, and the handlers were attached
            // beforehand, so no early line is lost.
            process.BeginOutputReadLine();
            process.BeginErrorReadLine();

            double progress = 0, lastProgress = 0;

            di.SetConvertProgress(progress);
            // From here on, the outer catch no longer moves the source back. Later code treats 1
            // as "encoder was started".
            result = 1;

            bool aborted = false;

            // Polls every 100 ms. Example: reads of 12, 12 and then 15 call SetConvertProgress for
            // 12 and for 15 only, because repeats and -1 are skipped.
            while (process.WaitForExit(100) == false)
            {
                if (state.HasNewProgress())
                {
                    progress = state.ReadProgress();

                    if (progress != -1 && lastProgress != progress)
                    {
                        lastProgress = progress;
                        di.SetConvertProgress(progress);
                    }
                }


                // Stops waiting when the application is no longer running or the task was
                // cancelled. The encoder may still be alive at this point.
                if (!StreamResolver.GetIsRunning() || di.IsCancelled())
                {
                    aborted = true;
                    break;
                }
            }

            // On a clean exit result stays 1, so the finally block deletes the temp input. An
            // encoder that fails on its own takes the abort path, which moves the input back.
            if (!aborted && process.ExitCode == 0)
                return;

            // Any exception in the abort path sets -10. Result then stays -10 unless moving the
            // input back succeeds.
            try
            {



                // First asks the encoder to quit via standard input, and kills it only if that
                // fails. Kill errors are ignored, for example when the process ended in between.
                if (TryGracefulExit(process, 3000) == false)
                {
                    try
                    {
                        process.Kill();
                    }
                    catch { }
                }

                try
                {
                    // Deletes the partial output at the original path. If the delete throws, the
                    // output stays in place, so the later File.Move to that path throws too, and
                    // result stays -10.
                    process.WaitForExit(2000);

                    File.Delete(output);
                }
                catch (Exception exc)
                {

                    result = -10;

                    StreamResolver.WriteLog(exc.ToString());

                }


                try
                {
                    // Restores the downloaded file under its original name. Only this success sets
                    // result to 0.
                    File.Move(input, output);
                    result = 0;
                }
                catch (Exception exc)
                {
                    result = -10;
                    StreamResolver.WriteLog(exc.ToString());
                }

            }
            catch (Exception exc)
            {
                result = -10;
                StreamResolver.WriteLog(exc.ToString());
            }
        }
        catch (Exception exc)
        {
            StreamResolver.WriteLog(exc.ToString());

            // An encoder that could not be started leaves the source in the temp directory.
            if (result != 1 && File.Exists(tempInput) && !File.Exists(source))
                File.Move(tempInput, source);
        }
        finally
        {
            // Runs on every path, including exceptions, so the task always gets the source path
            // and whatever encoder output was collected.
            di.SetStatusNotes(source + StringResources.LookupString(1477056166) + state.Log + StringResources.LookupString(1477072636));

            try
            {
                // Only a finished conversion deletes the input. After an abort it has been moved
                // back, or it stays in the temp directory when that failed.
                if (result == 1)
                {
                    File.Delete(tempInput);
                }
            }
            catch (Exception exc)
            {
                StreamResolver.WriteLog(exc.ToString());
            }

            // Removes the one-character suffix added at creation. The recursive delete then clears
            // anything left in the directory, unless the input could not be moved back.
            if (InputDir.Length > 0)
                InputDir = InputDir.Substring(0, InputDir.Length - 1);

            try
            {

                // While the input still sits in the temp directory, the directory is kept, so a
                // failed move back loses no data.
                if (!File.Exists(tempInput))
                    Directory.Delete(InputDir, true);
            }
            catch (Exception exc)
            {
                StreamResolver.WriteLog(exc.ToString());
            }

            // Process is null when an exception happened before it was created.
            if (process != null)
                process.Dispose();
        }
    }


    /// <summary>
    /// All four outputs are cleared first, so a malformed URL or any exception during the scan
    /// leaves them empty. An empty mode returns Title, Agent and Extension of the first host match.
    /// A non-empty mode returns only the Tag of the first entry whose second-to-last host label
    /// matches.
    /// </summary>
    public static void LookupHostInfo(string AbsoluteURL, out string title, out string agent, string mode, out string tag, out string extension)
    {
        title = string.Empty;
        agent = string.Empty;
        tag = string.Empty;
        extension = string.Empty;

        try
        {
            Uri uri = new Uri(AbsoluteURL);
            string shortHost = uri.Host;

            // Drops the first four characters when the host begins with the looked-up prefix. The
            // untrimmed uri.Host is still compared below as well.
            if (shortHost.IndexOf(StringResources.LookupString(1477072522)) == 0)
                shortHost = shortHost.Substring(4, shortHost.Length - 4);

            // The lock is taken before the try, so the finally block only ever releases a lock
            // that was actually acquired.
            Monitor.Enter(ListLock);

            try
            {

                foreach (HostEntry entry in HostEntries)
                {

                    string entryHost = entry.Host;
                    // Cuts the entry's host five characters before the looked-up marker. Example:
                    // a marker at index 12 keeps the first 7 characters. A marker at an index
                    // below 5 gives Substring a negative length; the resulting exception is caught
                    // and logged, and the outputs stay empty.
                    if (entryHost.IndexOf(StringResources.LookupString(1477072517)) != -1)
                        entryHost = entryHost.Substring(0, entryHost.IndexOf(StringResources.LookupString(1477072517)) - 5);

                    string shortName = shortHost;
                    string fullName = uri.Host;

                    // Both names lose everything from their last separator on, so comparing them
                    // with entryHost ignores the final label.
                    if (shortName.LastIndexOf(StringResources.LookupString(1477062156)) != -1)
                        shortName = shortName.Substring(0, shortName.LastIndexOf(StringResources.LookupString(1477062156)));

                    if (fullName.LastIndexOf(StringResources.LookupString(1477062156)) != -1)
                        fullName = fullName.Substring(0, fullName.LastIndexOf(StringResources.LookupString(1477062156)));

                    // Four ways to match: the exact host, the host without its prefix, or either
                    // of those minus its last label compared with the trimmed entry host. The
                    // first matching entry wins.
                    if (mode.Length == 0)
                        if (entry.Host == uri.Host || entry.Host == shortHost || shortName == entryHost || fullName == entryHost)
                        {
                            title = entry.Title != null ? entry.Title : string.Empty;
                            agent = entry.Agent != null ? entry.Agent : string.Empty;
                            extension = entry.Extension != null ? entry.Extension : string.Empty;
                            break;
                        }

                    if (mode.Length > 0)
                    {
                        // The host drops its last label, then keeps only the text after the new
                        // last separator. Example: labels a, b, c give b. A host with a single
                        // label is skipped; a host with two labels keeps its first label.
                        string domain = uri.Host;
                        if (domain.LastIndexOf(StringResources.LookupString(1477062156)) != -1)
                        {
                            domain = domain.Substring(0, domain.LastIndexOf(StringResources.LookupString(1477062156)));

                            if (domain.LastIndexOf(StringResources.LookupString(1477062156)) != -1)
                            {
                                domain = domain.Substring(domain.LastIndexOf(StringResources.LookupString(1477062156)) + 1, domain.Length - domain.LastIndexOf(StringResources.LookupString(1477062156)) - 1);
                            }

                            if (domain.Length > 0)
                            {
                                // The entry's host is reduced the same way, so the two hosts match
                                // when their second-to-last labels are equal, whatever their other
                                // labels are.
                                string entryDomain = entry.Host;
                                if (entryDomain.LastIndexOf(StringResources.LookupString(1477062156)) != -1)
                                {
                                    entryDomain = entryDomain.Substring(0, entryDomain.LastIndexOf(StringResources.LookupString(1477062156)));

                                    if (entryDomain.LastIndexOf(StringResources.LookupString(1477062156)) != -1)
                                    {
                                        entryDomain = entryDomain.Substring(entryDomain.LastIndexOf(StringResources.LookupString(1477062156)) + 1, entryDomain.Length - entryDomain.LastIndexOf(StringResources.LookupString(1477062156)) - 1);
                                    }

                                    if (entryDomain.Length > 0)
                                    {
                                        if (domain == entryDomain)
                                        {
                                            tag = entry.Tag != null ? entry.Tag : string.Empty;
                                            break;
                                        }
                                    }
                                }
                            }
                        }

                    }




                }

            }
            finally
            {
                Monitor.Exit(ListLock);
            }


        }
        catch (Exception exc)
        {
            StreamResolver.WriteLog(exc.ToString());
        }

    }

    /// <summary>
    /// Returns 3 when the encoder cannot start, the pattern does not match, parsing fails, or
    /// divisor is 0 (which divides by zero inside the try). Both output streams are read only after
    /// the process has ended or been killed.
    /// </summary>
    public static int ReadDuration(string inputFile, int divisor)
    {
        int duration = 3;

        try
        {

            ProcessStartInfo startInfo = new ProcessStartInfo(StringResources.LookupString(1477072619), StringResources.LookupString(1477072529) + inputFile + StringResources.LookupString(1477072556));

            if (Debugger.IsAttached)
            {
                startInfo.UseShellExecute = false;
                startInfo.CreateNoWindow = true;
            }
            else
            {
                startInfo.UseShellExecute = false;
                startInfo.CreateNoWindow = true;
            }

            startInfo.WorkingDirectory = Directory.GetCurrentDirectory();
            startInfo.RedirectStandardOutput = true;
            startInfo.RedirectStandardError = true;

            Process process = new Process();
            process.StartInfo = startInfo;
            process.Start();

            // timeout after 4 minutes
            for (int i = 0; i < 240; i++)
            {
                // The running check sits on both sides of the wait, so a shutdown ends the loop
                // within about a second. Once the process has exited, each WaitForExit returns at
                // once, and the remaining iterations finish quickly.
                if (!StreamResolver.GetIsRunning())
                    break;

                process.WaitForExit(1000);


                if (!StreamResolver.GetIsRunning())
                    break;
            }

            if (!process.HasExited)
                process.Kill();

            string output = process.StandardOutput.ReadToEnd();
            output += process.StandardError.ReadToEnd();
            process.Dispose();

            string Pattern = StringResources.LookupString(1477072562);

            Match m = Regex.Match(output, Pattern, RegexOptions.IgnoreCase);


            if (m.Success)
            {
                // Integer division by the named group's value. Example: a captured 125 with
                // divisor -1 is divided by 10, giving 12.
                duration = int.Parse(m.Groups[StringResources.LookupString(1477072214)].Value) / (divisor != -1 ? divisor : 10);
            }
        }
        catch { }

        return duration;
    }


    /// <summary>
    /// Runs up to three steps in order, each guarded separately: an optional thumbnail, an optional
    /// remux chosen by the host tag, and a conversion to the detected format. The remux result
    /// decides whether the conversion runs. ConversionStatus values 1, 2, 3, 4 and -10 record how
    /// far the task got, and later calls check them to skip finished steps.
    /// </summary>
    public static void PrepareDownload(DownloadTask task)
    {
        try
        {
            // The thumbnail step runs only when the store's GetDirty flag is set. Every failure in
            // it is swallowed, and the remaining steps still run.
            if (SettingsStore.GetInstance().GetDirty())
            {

                string filePath = task.GetLocalFile();



                string thumbnailDir = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + StringResources.LookupString(1477062968);

                if (!Directory.Exists(thumbnailDir))
                    Directory.CreateDirectory(thumbnailDir);

                // The file name is concatenated directly after this suffix, so thumbnailPath lies
                // inside thumbnailDir.
                thumbnailDir += StringResources.LookupString(1477062295);

                string thumbnailPath = thumbnailDir + Path.GetFileNameWithoutExtension(filePath) + StringResources.LookupString(1477072224);

                // Set before the encoder runs, so the task points at this path even if thumbnail
                // creation fails.
                task.Thumbnail = thumbnailPath;

                // With -1 the captured value is divided by 10, and the result is capped at 10.
                // Example: 250 gives 25, which becomes 10; an unreadable duration gives 3.
                int duration = ReadDuration(filePath, -1);

                if (duration > 10)
                    duration = 10;

                ProcessStartInfo startInfo = new ProcessStartInfo(StringResources.LookupString(1477072619), StringResources.LookupString(1477072529) + filePath + StringResources.LookupString(1477072252) + duration + StringResources.LookupString(1477072128) + thumbnailPath + StringResources.LookupString(1477060820));

                if (Debugger.IsAttached)
                {
                    startInfo.UseShellExecute = false;
                    startInfo.CreateNoWindow = true;
                }
                else
                {
                    startInfo.UseShellExecute = false;
                    startInfo.CreateNoWindow = true;
                }

                startInfo.WorkingDirectory = Directory.GetCurrentDirectory();
                // Only standard output is redirected here, and it is read after the process ends;
                // its content is not used.
                startInfo.RedirectStandardOutput = true;



                Process process = new Process();
                process.StartInfo = startInfo;
                process.Start();

                // timeout after 40 minutes
                for (int i = 0; i < 2400; i++)
                {
                    if (!StreamResolver.GetIsRunning())
                        break;

                    process.WaitForExit(1000);

                    if (!StreamResolver.GetIsRunning())
                        break;
                }

                if (!process.HasExited)
                    process.Kill();

                string output = process.StandardOutput.ReadToEnd();
                process.Dispose();




            }
        }
        catch { }

        // Read up front, so that a remux finishing below can end the method before any conversion.
        MyDownloader.Extension.Video.VideoFormat format = DetectFormat(task);
        int result = -1;
        bool converted = false;
        bool finished = false;

        try
        {
            // Constructing a Uri validates the URL. A malformed URL throws, is logged, and skips
            // the remux.
            new Uri(task.GetResourceLocation().URL);

            string title = string.Empty;
            string agent = string.Empty;
            string tag = string.Empty;
            string extension = string.Empty;

            LookupHostInfo(task.GetResourceLocation().URL, out title, out agent, StringResources.LookupString(1477072184), out tag, out extension);

            // Remuxes only when the host's tag equals the same looked-up string that DetectFormat
            // maps to MP4.
            if (tag == StringResources.LookupString(1477082906))
            {
                result = 0;

                // Skips the remux for a task whose status is already -10, 1, 4 or 3, so a repeated
                // call does not remux again.
                if (task.ConversionStatus != -10 && task.ConversionStatus != 1 && task.ConversionStatus != 4 && task.ConversionStatus != 3)
                {
                    RunConversion(task.GetLocalFile(), VideoFormat.None, task, true, ref result);
                    converted = true;
                }
            }
        }
        catch (Exception exc)
        {
            StreamResolver.WriteLog(exc.ToString());
        }
        finally
        {
            // Mapping: -10 gives status -10 and ends processing, 1 gives status 1 and continues,
            // and 0 gives status 2 and ends. Result is set to 0 before the call, so an encoder
            // that never starts also yields status 2.
            if (converted)
            {
                if (result == -10)
                {
                    task.ConversionStatus = -10;
                    finished = true;
                }
                else if (result == 1)
                {
                    task.ConversionStatus = 1;
                }
                else if (result == 0)
                {
                    task.ConversionStatus = 2;
                    finished = true;
                }
            }
        }

        if (format == VideoFormat.None || finished)
        {
            // With no target format and the remux step not finished, the task is marked 3.
            // Example: a remux that left status 1 becomes 3 here.
            if (format == VideoFormat.None && !finished)
                task.ConversionStatus = 3;

            return;
        }

        converted = false;

        try
        {
            task.SetStatusMessage(StringResources.LookupString(1477072182));
            result = 0;

            // Status 1 from a remux does not block this step; only -10 and 3 do.
            if (task.ConversionStatus != -10 && task.ConversionStatus != 3)
            {
                RunConversion(task.GetLocalFile(), format, task, false, ref result);
                converted = true;
            }
        }
        catch (ThreadAbortException exc)
        {
            StreamResolver.WriteLog(exc.ToString());
            throw;
        }
        catch (Exception exc)
        {
            StreamResolver.WriteLog(exc.ToString());
            // The task's error wraps the original exception, with a looked-up prefix on its
            // message.
            task.SetError(new Exception(StringResources.LookupString(1477072349) + exc.Message, exc));
        }
        finally
        {
            // Runs on every path, so the status message set above never outlives the conversion.
            task.SetStatusMessage(null);

            if (converted)
            {
                // Result 1 gives status 3, and -10 gives -10. Every other value, including 0 after
                // an abort or an encoder that never started, gives 4.
                if (result == -10)
                    task.ConversionStatus = -10;
                else if (result == 1)
                    task.ConversionStatus = 3;
                else
                    task.ConversionStatus = 4;
            }
        }
    }






    /// <summary>
    /// Returns None when the extended property is missing or null. A non-string value makes the
    /// cast throw; the exception is logged and None is returned.
    /// </summary>
    public static MyDownloader.Extension.Video.VideoFormat DetectFormat(DownloadTask di)
    {
        MyDownloader.Extension.Video.VideoFormat detected = VideoFormat.None;

        try
        {
            if (!di.GetExtendedProperties().ContainsKey(StringResources.LookupString(1477072380)))
            {
                return VideoFormat.None;
            }

            object val = di.GetExtendedProperties()[StringResources.LookupString(1477072380)];

            if (val == null)
                return VideoFormat.None;

            string formatName = (string)val;

            // Each comparison is checked separately, so if several looked-up names were equal, the
            // last assignment would win.
            if (StringResources.LookupString(1477072287) == formatName)
                detected = VideoFormat.MPEG;

            if (StringResources.LookupString(1477082906) == formatName)
                detected = VideoFormat.MP4;

            if (StringResources.LookupString(1477072298) == formatName)
                detected = VideoFormat.MP3;

            if (StringResources.LookupString(1477072292) == formatName)
                detected = VideoFormat.AVI;




        }
        catch (Exception exc)
        {

            StreamResolver.WriteLog(exc.ToString());


        }
        return detected;
    }

    /// <summary>
    /// Writes to the same extended-property key that DetectFormat reads.
    /// </summary>
    public static void SetFormat(DownloadTask di, string value)
    {
        if (value == StringResources.LookupString(1477072318) && di.GetExtendedProperties().ContainsKey(StringResources.LookupString(1477072380)))
            di.GetExtendedProperties().Remove(StringResources.LookupString(1477072380));


        di.GetExtendedProperties()[StringResources.LookupString(1477072380)] = value;
    }

    /// <summary>
    /// Unlike the string overload, this stores the enum value itself under that key.
    /// </summary>
    public static void SetFormat(DownloadTask di, MyDownloader.Extension.Video.VideoFormat value)
    {
        if (value == MyDownloader.Extension.Video.VideoFormat.None && di.GetExtendedProperties().ContainsKey(StringResources.LookupString(1477072380)))
            di.GetExtendedProperties().Remove(StringResources.LookupString(1477072380));

        di.GetExtendedProperties()[StringResources.LookupString(1477072380)] = value;
    }
}
