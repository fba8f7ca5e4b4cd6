using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

namespace AlvoDor
{
	/// <summary>
	/// Static facade over the simulation engine, plotter and text viewer; all state is
	/// process-wide, so only one engine run at a time can use SpiceEngineOutput and the progress
	/// file.
	/// </summary>
	public class Package
    {
        public static string ApplicationDirectory = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\SoldeVan";
        public static string DocumentDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\TorteTix";
        public static string InstallDirectory = AppDomain.CurrentDomain.BaseDirectory;

	    private static readonly string ProgressFile = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\SoldeVan\\progress.log";
        private static readonly string EngineLogName = "spiceng.log";
        private static readonly string EngineLogFile = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\SoldeVan\\" + EngineLogName;

        public static string FtpExe = InstallDirectory + "WinSCP\\winscp.com";
        public static string PlotterExe = InstallDirectory + "TorteTixPlotter.exe";
        public static string SchematicExe = InstallDirectory + "TorteTixSchematics.exe";
        public static string Spice3f5Exe = InstallDirectory + "TorteTix.exe";
        public static string SpiceNgExe = InstallDirectory + "TorteTixPlus.exe";
        public static string SpiceNgOriginalExe = InstallDirectory + "ngspice.exe";
	    private static readonly string TextExe = InstallDirectory + "TorteTixText.exe";

        // Stores output from the simulation engine
        public static string SpiceEngineOutput;
        // The engine's two output streams are read on separate threads, so appends take this lock.
        private static readonly object OutputLock = new object();

        public static readonly RunningDialog RunningDialog = new RunningDialog();

        public static bool OpenPlotter
        {
            get { return Configuration.IsOpenPlotter(); }
            set { Configuration.SetOpenPlotter(value); }
        }

        public static bool ShowRaw
        {
            get { return Configuration.IsShowRaw(); }
            set { Configuration.SetShowRaw(value); }
        }
        
        public static string SpiceEngine
        {
            get { return Configuration.GetEngine(Spice3f5Exe); }
            set { Configuration.SetEngine(value); }
        }

        /// <summary>
        /// Runs after the field initializers, so the executable paths already exist when
        /// Configuration is asked for the engine; SpiceNgExe is the fallback here, while the
        /// property getter falls back to Spice3f5Exe.
        /// </summary>
        static Package()
        {
            SpiceEngine = Configuration.GetEngine(SpiceNgExe);
            OpenPlotter = Configuration.IsOpenPlotter();
            ShowRaw = Configuration.IsShowRaw();
        }

        #region Text Editor Methods

        // Launches the Text Editor with a specified file
        public static void LaunchTextEditor()
        {
            OpenTextEditor(false);
        }

        public static void LaunchTextEditor(string file)
        {
            OpenTextEditor(false, file);
        }

        /// <summary>
        /// The viewer gets "od" to show its open dialog, or the file followed by " ro" for
        /// read-only; with neither it starts with no arguments. A path with spaces must arrive
        /// already quoted; its backslashes become the separator, since unquoted they would be read
        /// as escapes where the separator is not one.
        /// </summary>
        public static void OpenTextEditor(bool openDialog = false, string file = null, bool readOnly = false)
        {
            string cmdLine = "";
            if( openDialog )
            {
                cmdLine = "od";
            }
            else if( file != null )
            {
                cmdLine = file.Replace('\\', Path.DirectorySeparatorChar);
                if( readOnly )
                    cmdLine += " ro";
            }
            Process.Start(TextExe, cmdLine);
        }

        #endregion

        #region Engine Methods

        /// <summary>
        /// Starts a new SPICE engine thread to perform simulations.
        /// 
        /// If worker is declared, it can be used to send control signals to pause, resume and simulation stop.
        /// If sender object is declared, it can be used to send progress reports.
        /// 
        /// If openPlotter is not declared, plotter is auto-opened with its default setting.
        /// </summary>
        public static void RunEngine(string file, PauseableWorker worker = null, Updateable sender = null,
                            bool openPlotter = true, bool showRawfile = false, bool showLogfile = false, bool Measurefile = false)
        {
            // Splits at the last backslash, so "C:\\a\\b.cir" runs in "C:\\a" with file "b.cir"; a
            // bare name runs in the current directory.
            if (file.Contains("\\"))
            {
                RunEngine(file.Substring(0, file.LastIndexOf("\\")), file.Substring(file.LastIndexOf("\\") + 1), worker, sender, openPlotter, showRawfile, showLogfile, Measurefile);
            }
            else
            {
                RunEngine(Directory.GetCurrentDirectory(), file, worker, sender, openPlotter, showRawfile, showLogfile, Measurefile);
            }
        }

        /// <summary>
        /// Either blocks until the engine exits (no worker) or polls it every 500 ms, acting on the
        /// worker's cancel, pause, resume and kill flags.
        /// </summary>
        public static void RunEngine(string path, string file, PauseableWorker worker = null, Updateable sender = null,
                                     bool openPlotter = true, bool showRawfile = false, bool showLogfile = false, bool Measurefile = false)
        {
            string optionsFile = null;
            // Only the non-Spice3f5 engines get batch mode and an output log redirected to
            // spiceng.log in the application data folder.
            string spiceEngineParam = SpiceEngine.Equals(Spice3f5Exe) ? "" : "-b -o \"" + ApplicationDirectory + "\\" + EngineLogName + "\" ";
            string fullpath = path + "\\" + file;
            // Assumes the netlist name has an extension: "C:\\d\\amp.cir" gives
            // "\"C:\\d\\amp.raw\"". A name with no dot throws here, before the try block.
            string plotterFile = "\"" + fullpath.Substring(0, fullpath.LastIndexOf(".")) + ".raw\"";

            // Open the plot file generated by SpiceNg spice after background complete
            if (Measurefile == false)
            {
                // A measurement run writes no raw file, so it shows the log instead at the end.
                spiceEngineParam += "-r " + plotterFile;
            }

            // Check whether options file will be used for simulation
            if (SpiceOptionsForm.UsingOptions())
            {
                optionsFile = SpiceOptionsForm.SetOptions(fullpath);
                spiceEngineParam += " \"" + optionsFile + "\"";
            }
            else
            {
                spiceEngineParam += " \"" + fullpath + "\"";
            }
            // ngspice.exe also gets the control file kept beside it, quoted like the other paths so
            // that a path containing spaces stays one argument.
            if (SpiceEngine.Contains(@"ngspice.exe"))
            {
                spiceEngineParam += " \"" + SpiceEngine.Replace("ngspice.exe", "mycontrolsect.txt") + "\"";
            }
            // OutputHandler appends to this buffer from the redirected streams, so it must be
            // empty before the new process starts.
            SpiceEngineOutput = ""; // Clear the engine output buffer, in case any data is left over from previous run

            try
            {
                bool isKilled = false;
                Process processSpice3 = new Process();
                processSpice3.StartInfo.UseShellExecute = false;
                processSpice3.StartInfo.FileName = SpiceEngine;
                processSpice3.StartInfo.Arguments = spiceEngineParam;
                processSpice3.StartInfo.RedirectStandardError = true;
                processSpice3.StartInfo.RedirectStandardOutput = true;
                // Both streams feed one handler, so stdout and stderr lines interleave in arrival
                // order.
                processSpice3.OutputDataReceived += new DataReceivedEventHandler(OutputHandler);
                processSpice3.ErrorDataReceived += new DataReceivedEventHandler(OutputHandler);
                processSpice3.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                processSpice3.StartInfo.CreateNoWindow = true;
                processSpice3.Start();
                // Asynchronous reads must begin after Start, and both pipes must be drained, or
                // the engine can block on a full pipe.
                processSpice3.BeginOutputReadLine();
                processSpice3.BeginErrorReadLine();
                if (worker == null)
                {
                    // Blocking version
                    processSpice3.WaitForExit();
                }
                else
                {
                    // Non-blocking version
                    while (true)
                    {
                        // Check if the engine is completed without being aborted
                        if (processSpice3.HasExited)
                        {
                            break;
                        } // Check if the stop command is received
                        else if (worker.CancellationPending)
                        {
                            // Kill does not leave the loop; the next pass sees HasExited and
                            // breaks, and isKilled keeps the nonzero exit code from showing the
                            // error dialog.
                            processSpice3.Kill();
                            isKilled = true;
                        }
                            // Check if the pause command is received
                        else if (worker.PausePending)
                        {
                            worker.PauseAcknowledge();
                            // While suspended, the engine is not writing the raw file, so a copy
                            // taken now can be opened by the plotter or viewer.
                            WinThread.SuspendProcess(processSpice3.Id);

                            // custom code to intermediate open plotter, once the engine has begun
                            // the raw file
                            string dest = plotterFile.Substring(1, plotterFile.LastIndexOf(".")) + "x";
                            string raw = plotterFile.Substring(1, plotterFile.Length - 2);
                            if (File.Exists(raw))
                            {
                                File.Copy(raw, dest, true);
                                if (openPlotter) LaunchPlotter("\"" + dest + "\"");
                                if (showRawfile) ShowRawfile("\"" + dest + "\"");
                            }

                        } // Check if the resume command is received
                        else if (worker.ResumePending)
                        {
                            worker.ResumeAcknowledge();
                            WinThread.ResumeProcess(processSpice3.Id);
                        } // Check if the kill command is received
                        else if (worker.KillPending)
                        {
                            // Returns at once, skipping options-file cleanup and all viewers.
                            worker.Paused = false; // Unpause the thread if necessary
                            processSpice3.Kill();
                            isKilled = true;
                            return; // Exit immediately
                        }

                        // Send a progress report back to the sender
                        if (sender != null)
                        {
                            sender.Update(UpdateProgress());
                        }
                        // Do not check the status too frequently, execute check every 500 milliseconds
                        System.Threading.Thread.Sleep(500);
                    }
                    // HasExited can come before the last output lines are read; this waits for them.
                    processSpice3.WaitForExit();
                }
                // ExitCode is only valid after exit; on the blocking path WaitForExit guarantees
                // that, and on the polling path the loop only breaks once HasExited is true.
                if (processSpice3.ExitCode != 0 && isKilled != true)
                {
                    new ErrorDialog().ShowDialog();
                    if (optionsFile != null)
                    {
                        // Delete engine options file
                        File.Delete(optionsFile);
                    }
                    return;
                }
            }
            catch (Exception)
            {
                // Also reached by failures inside the loop, such as the intermediate raw copy or
                // suspend failing, not only by a failed start.
                MessageBox.Show("Unable to launch SPICE Engine");
                return;
            }

            // Reached on a clean exit or after a stop; the failure and exception paths return
            // earlier and only the failure path deletes the file itself.
            if (optionsFile != null)
            {
                // Delete engine options file
                File.Delete(optionsFile);
            }

            // Wait till stop/pause signals are processed  Before launching the plotter or showing the raw file
            if (worker == null || (!worker.KillPending && !worker.Paused))
            {
                if (Measurefile == true)
                {
                    // Relies on ".raw" appearing only as the extension; a directory containing
                    // ".raw" would be rewritten as well.
                    plotterFile = plotterFile.Replace(".raw", ".log");
                    ShowRawfile(plotterFile);
                    plotterFile = plotterFile.Replace(".log", ".raw");
                }
                else
                {
                    if (openPlotter)
                        LaunchPlotter(plotterFile);

                    if (showRawfile)
                        ShowRawfile(plotterFile);

                    if (showLogfile == true)
                    {
                        plotterFile = plotterFile.Replace(".raw", ".log");
                        ShowRawfile(plotterFile);
                        plotterFile = plotterFile.Replace(".log", ".raw");
                    }

                }
            }
            if (worker != null)
                worker.Paused = false;
        }

        // Launches the plotter
        private static void LaunchPlotter(string plotterfile)
        {
            // The global OpenPlotter setting can veto the per-call openPlotter argument; both must
            // be true.
            if (OpenPlotter)
            {
                try
                {
                    Process.Start(PlotterExe, plotterfile);
                }
                catch (Exception)
                {
                    MessageBox.Show("Unable to launch Plotter");
                }
            }
        }

        // Launches the text editor with the option to show the simulation result raw data
        private static void ShowRawfile(string file)
        {
            OpenTextEditor(false, file, true);
        }

        private static void OutputHandler(object sendingProcess, DataReceivedEventArgs outLine)
        {
            if (!String.IsNullOrEmpty(outLine.Data))
            {
                // Blank lines are dropped, and the string grows by concatenation, so cost rises
                // with output size.
                lock (OutputLock)
                    SpiceEngineOutput += outLine.Data + Environment.NewLine;
            }
        }

        #endregion

        /// <summary>
        /// Update progress by reading from a log file.
        /// </summary>
        /// <returns>(-1 to 100) on progress and (-2) for EOF.</returns>
        public static int UpdateProgress()
        {
            try
            {
                // Copy the file to avoid file read error
                File.Copy(ProgressFile, ProgressFile + ".x", true);
                // Close the IO stream, otherwise there will be process conflict while engine attempt to update the file.
                using (TextReader informationLog = File.OpenText(ProgressFile + ".x"))
                {
                    double ret = -1;
                    try
                    {
                        ret = double.Parse(informationLog.ReadLine());
                    }
                    catch (Exception)
                    {
                        return -2; // File does not contain any readable number.
                    }
                    // -1 is passed through unscaled; any other value is multiplied by 100 and
                    // truncated toward zero.
                    return ret == -1 ? -1 : (int)(ret * 100);
                }
            }
            catch (Exception)
            {
                return -1; // File is not ready yet. Not core exception.
            }
            finally
            {
                // Runs on every path, including after the copy failed, when it deletes a leftover
                // copy if there is one.
                File.Delete(ProgressFile + ".x");
            }
        }

        // Deletes the temporary progress file
        public static void DeleteProgressFile()
        {
            try
            {
                File.Delete(ProgressFile);
            }
            catch (Exception)
            {
                // do not treat this as a major error
            }
        }

        // Copies the ngSpice log file ("spiceng.log") to a specified directory
        // Simply ignores if it fails
        public static void MoveEngineLogFile(string logFileLocation, string logFileName)
        {
            // Overwrites any existing file at the destination.
            try
            {
                string logDestination = Path.Combine(logFileLocation, logFileName);
                File.Copy(EngineLogFile, logDestination, true);
            }
            catch (Exception)
            {
                // Possibly could not find or write a file - ignore
            }
        }
    }
}
