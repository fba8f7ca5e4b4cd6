using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace AlvoDor.Tests
{
    public class EngineTests
    {
        /// <summary>
        /// The log lines expect paths under /tmp/tortetix-engine.
        /// </summary>
        private readonly string Dir = Env.Folder("/tmp", "tortetix-engine");
        private readonly string ProgressFile = Package.ApplicationDirectory + "\\progress.log";

        public EngineTests()
        {
            Env.Begin();
            // Settings persist between runs, so each test starts from a known engine and with the
            // plotter on.
            Package.SpiceEngine = Package.SpiceNgExe;
            Package.OpenPlotter = true;
        }

        [Fact]
        public void RunEngineWritesTheRawFileAndHandsItToThePlotter()
        {
            Package.RunEngine(Env.Write(Dir, "rc.cir", Env.Rc));

            Assert.True(File.Exists(Dir + "/rc.raw"));
            Env.WaitForLog("TorteTixPlotter", "plot /tmp/tortetix-engine/rc.raw");
            Env.WaitForLog("TorteTixPlotter", "Title: rc test");
        }

        [Fact]
        public void RawAndLogGoToTheTextViewerWhenAskedAndTheSettingVetoesThePlotter()
        {
            string netlist = Env.Write(Dir, "rc.cir", Env.Rc);
            Package.OpenPlotter = false;
            Package.RunEngine(netlist, null, null, true, true, true, false);
            Env.WaitForLog("TorteTixText", "show /tmp/tortetix-engine/rc.raw read-only");
            Env.WaitForLog("TorteTixText", "show /tmp/tortetix-engine/rc.log read-only");

            // A measurement run shows only its log.
            Env.ClearLogs();
            Package.OpenPlotter = true;
            Package.RunEngine(Env.Write(Dir, "rc.cir", Env.Rc.Replace(".end", ".meas tran vmax MAX v(out)\n.end")), null, null, true, true, false, true);
            Env.WaitForLog("TorteTixText", "show /tmp/tortetix-engine/rc.log read-only");
            // An absence cannot be waited for, so a late launch is given a second to show up
            // before asserting that nothing was shown.
            System.Threading.Thread.Sleep(1000);
            Assert.DoesNotContain("rc.raw", Env.Log("TorteTixText"));
            Assert.Equal("", Env.Log("TorteTixPlotter"));
        }

        [Fact]
        public void AnEngineErrorShowsItsOutputAndNoPlot()
        {
            var said = Env.OnWindow("ErrorDialog", dialog => dialog.Close());
            Package.SpiceEngine = Package.Spice3f5Exe;
            // Q5 is given too few nodes, so the run fails and the error names it.
            Package.RunEngine(Env.Write(Dir, "bad.cir", "bad\nR1 in 0 1k\nQ5 1 2\n.tran 1u 1m\n.end\n"));

            // The text is lowercased so that the case the engine prints does not matter.
            Assert.Contains("q5", Assert.Single(said).ToLower());
            Assert.Equal("", Env.Log("TorteTixPlotter"));
        }

        [Fact]
        public void AMissingEngineSaysItCannotLaunch()
        {
            var said = Env.Answer(DialogResult.OK);
            Package.SpiceEngine = Env.Install + "missing.exe";
            Package.RunEngine(Env.Write(Dir, "rc.cir", Env.Rc));

            Assert.Equal("Unable to launch SPICE Engine", Assert.Single(said));
        }

        [Fact]
        public void SavedOptionLinesReachTheEngineInACopyThatIsDeletedAfter()
        {
            string options = Package.ApplicationDirectory + "\\spiceoptions.txt";
            try
            {
                // The copy keeps the netlist lines and puts the option line just before .end. A
                // netlist with no .end gets it after its last line.
                File.WriteAllText(options, ".options temp=50\n");
                Assert.True(SpiceOptionsForm.UsingOptions());
                string copy = SpiceOptionsForm.SetOptions(Env.Write(Dir, "rc.cir", Env.Rc));
                Assert.Equal(new[] { ".tran 10u 4m", ".options temp=50", ".end" }, File.ReadAllLines(copy).Skip(4));
                string open = SpiceOptionsForm.SetOptions(Env.Write(Dir, "open.cir", "open\nR1 1 0 1k\n"));
                Assert.Equal(".options temp=50", File.ReadAllLines(open)[2]);

                Package.SpiceEngine = Package.Spice3f5Exe;
                Package.RunEngine(Dir + "\\rc.cir");
                Assert.Contains("TEMP = 50", Package.SpiceEngineOutput);
                // The copy is removed once the run ends.
                Assert.False(File.Exists(copy));

                // A file holding only whitespace counts as no options.
                File.WriteAllText(options, " \n");
                Assert.False(SpiceOptionsForm.UsingOptions());
            }
            finally
            {
                // Deleted so that other tests run without options.
                File.Delete(options);
            }
        }

        [Fact]
        public void TheRunningDialogShowsProgressAndStopShowsTheResults()
        {
            // 0.5 in the progress file becomes 50 on the bar (0.5 × 100).
            File.WriteAllText(ProgressFile, "0.5\n");
            var dialog = new RunningDialog();
            dialog.Show();
            dialog.RunOnFile(Env.Write(Dir, "slow.cir", Env.Slow));
            var bar = (ProgressBar)Env.Get(dialog, "Progress");
            Env.WaitFor(() => bar.Value == 50, "the progress bar at 50");

            Click(dialog, "Stop");
            Env.WaitFor(() => dialog.IsDisposed, "the dialog to close");
            // Stop still plots what was computed, and the progress file is removed.
            Env.WaitForLog("TorteTixPlotter", "plot /tmp/tortetix-engine/slow.raw");
            Assert.False(File.Exists(ProgressFile));
        }

        [Fact]
        public void KillEndsTheRunAndShowsNothing()
        {
            var dialog = new RunningDialog();
            dialog.Show();
            dialog.RunOnFile(Env.Write(Dir, "slow.cir", Env.Slow));
            // The raw file appearing proves the engine started before Kill is pressed.
            Env.WaitFor(() => File.Exists(Dir + "/slow.raw"), "the engine to start");

            Click(dialog, "Kill");
            Env.WaitFor(() => dialog.IsDisposed, "the dialog to close");
            // Kill must plot nothing; the second gives a late plot time to appear.
            System.Threading.Thread.Sleep(1000);
            Assert.Equal("", Env.Log("TorteTixPlotter"));
        }

        [Fact]
        public void PauseAndResumeRaiseTheWorkersFlags()
        {
            var dialog = new RunningDialog();
            dialog.Show();
            var worker = (PauseableWorker)Env.Get(dialog, "Worker");
            Click(dialog, "Pause");
            // Only the flags are checked; no run is started.
            Assert.True(worker.PausePending);
            Click(dialog, "Resume");
            Assert.True(worker.ResumePending);
            dialog.Dispose();
        }

        [Fact]
        public void SettingsAreKeptForTheNextRun()
        {
            string settings = Package.ApplicationDirectory + "\\settings.txt";
            // With no file, every getter falls back to its default.
            File.Delete(settings);
            Assert.Equal("default.exe", Configuration.GetEngine("default.exe"));
            Assert.True(Package.OpenPlotter);
            Assert.False(Package.ShowRaw);

            Package.OpenPlotter = false;
            Package.ShowRaw = true;
            Package.SpiceEngine = Package.SpiceNgOriginalExe;
            // Each setter writes through to the file at once.
            Assert.Equal(new[] { "OpenPlotter=False", "ShowRaw=True", "Engine=" + Package.SpiceNgOriginalExe }, File.ReadAllLines(settings));
            Assert.False(Configuration.IsOpenPlotter());
            Assert.True(Configuration.IsShowRaw());
            Assert.Equal(Package.SpiceNgOriginalExe, Configuration.GetEngine("default.exe"));
            // Restored because the file outlives the test.
            Package.ShowRaw = false;
        }

        [Fact]
        public void EachEngineGetsItsOwnArguments()
        {
            string log = Package.ApplicationDirectory + "\\spiceng.log";
            // A folder name with a space must reach every engine as one argument.
            string dir = Env.Folder("/tmp", "tortetix engine");
            string netlist = Env.Write(dir, "rc.cir", Env.Rc);
            Package.OpenPlotter = false;
            var errors = Env.OnWindow("ErrorDialog", dialog => dialog.Close());
            foreach (string engine in new[] { Package.Spice3f5Exe, Package.SpiceNgExe, Package.SpiceNgOriginalExe })
            {
                // Both files are deleted for each engine so that a leftover cannot pass the
                // checks.
                File.Delete(log);
                File.Delete(dir + "/rc.raw");
                Package.SpiceEngine = engine;
                Package.RunEngine(netlist);
                Assert.True(File.Exists(dir + "/rc.raw"), engine);
                // The Spice3f5-mode engine gets no -o, so its output comes back to the program.
                bool spice3f5 = engine == Package.Spice3f5Exe;
                Assert.Equal(spice3f5, Package.SpiceEngineOutput.Contains("Circuit: rc test"));
                // The other engines write their output to spiceng.log instead.
                Assert.Equal(!spice3f5, File.Exists(log) && File.ReadAllText(log).Contains("Circuit: rc test"));
            }
            Assert.Empty(errors);
        }

        [Fact]
        public void TheTextViewerAndTheEngineFilesGetWhatTheyAreAskedFor()
        {
            Package.OpenTextEditor(true);
            Env.WaitForLog("TorteTixText", "show open dialog");
            Package.LaunchTextEditor(Dir + "\\rc.cir");
            Env.WaitForLog("TorteTixText", "show /tmp/tortetix-engine/rc.cir editable");

            File.WriteAllText(Package.ApplicationDirectory + "\\spiceng.log", "engine log\n");
            Package.MoveEngineLogFile(Dir, "copy.log");
            Assert.Equal("engine log\n", File.ReadAllText(Dir + "/copy.log"));

            File.WriteAllText(ProgressFile, "0.257\n");
            // 0.257 gives 25, so the value is truncated, not rounded. A value of -1 passes
            // through, and a missing file also gives -1.
            Assert.Equal(25, Package.UpdateProgress());
            File.WriteAllText(ProgressFile, "-1\n");
            Assert.Equal(-1, Package.UpdateProgress());
            File.WriteAllText(ProgressFile, "done\n");
            // Text that is not a number gives -2.
            Assert.Equal(-2, Package.UpdateProgress());
            Package.DeleteProgressFile();
            Assert.False(File.Exists(ProgressFile));
            Assert.Equal(-1, Package.UpdateProgress());
        }

        /// <summary>
        /// Only buttons one level inside a form container are found, and every button with that
        /// text is clicked.
        /// </summary>
        private static void Click(Form dialog, string button)
        {
            foreach (Control control in dialog.Controls)
                foreach (Control child in control.Controls)
                    if (child.Text == button)
                        ((Button)child).PerformClick();
        }
    }
}
