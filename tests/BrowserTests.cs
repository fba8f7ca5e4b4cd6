using System.Linq;
using System.Windows.Forms;
using AlvoDor.Ftp;
using Xunit;
using Directory = System.IO.Directory;
using File = System.IO.File;

namespace AlvoDor.Tests
{
    public class BrowserTests
    {
        private readonly string Dir = Env.Folder(Package.DocumentDirectory, "browse");

        public BrowserTests()
        {
            Env.Begin();
            Env.Write(Dir, "top.cir", Env.Rc);
            // The deep folder is left empty so that typing its path gives an empty list.
            Directory.CreateDirectory(Env.Folder(Dir, "sub") + "\\deep");
            Env.Write(Dir + "\\sub", "inner.cir", Env.Rc);
        }

        [Fact]
        public void StartRunsUntilTheRunningDialogTheBrowserOpenedHasClosed()
        {
            bool localOnly = false, runningAfterBrowserClosed = false;
            // The handler runs when the browser appears. After top.cir is activated, the browser
            // must already be disposed while a RunningDialog is still visible.
            Env.OnWindow("FtpForm", form =>
            {
                var panes = (SplitContainer)Env.Get(form, "Container");
                localOnly = panes.Panel1Collapsed && !panes.Panel2Collapsed;
                ((FtpForm)form).ChangeLocalDirectory(Dir);
                Env.Activate(form, "FileViewLocal", "top.cir");
                runningAfterBrowserClosed = form.IsDisposed && Application.OpenForms.OfType<RunningDialog>().Any(dialog => dialog.Visible);
            });

            // Invoke blocks until the program's entry point returns, so the asserts below see the
            // state after the whole run.
            typeof(FtpForm).Assembly.EntryPoint.Invoke(null, new object[] { new[] { "LOCAL" } });

            Assert.True(localOnly);
            Assert.True(runningAfterBrowserClosed);
            // By the time the entry point returns, the run has ended and its dialog is gone.
            Assert.DoesNotContain(Application.OpenForms.OfType<RunningDialog>(), dialog => dialog.Visible);
            // The log shows paths with forward slashes.
            Env.WaitForLog("TorteTixPlotter", "plot " + Dir.Replace('\\', '/') + "/top.raw");
        }

        [Fact]
        public void TheLocalPaneListsNamesAndWalksFolders()
        {
            FtpForm form = Env.Show(FtpFormFormat.LOCAL);
            var box = (ToolStripTextBox)Env.Get(form, "DirectoryBoxLocal");
            Assert.Equal(Package.DocumentDirectory, box.Text);
            Assert.Contains("browse", Env.Names(form, "FileViewLocal"));

            Env.Activate(form, "FileViewLocal", "browse");
            // The expected order is exact.
            Assert.Equal(new[] { "sub", "top.cir" }, Env.Names(form, "FileViewLocal"));
            Env.Activate(form, "FileViewLocal", "sub");
            Assert.Equal(new[] { "deep", "inner.cir" }, Env.Names(form, "FileViewLocal"));

            Env.Call(form, "ButtonParentLocal_Click", null, null);
            Assert.Equal(Dir, box.Text);
            // The new file must not appear until Refresh is clicked.
            File.WriteAllText(Dir + "/new.cir", "");
            Env.Call(form, "ButtonRefreshLocal_Click", null, null);
            Assert.Contains("new.cir", Env.Names(form, "FileViewLocal"));

            box.Text = Dir + "\\sub\\deep";
            // Return in the path box goes to the typed folder.
            Env.Call(form, "DirectoryBoxLocal_KeyDown", null, new KeyEventArgs(Keys.Return));
            Assert.Empty(Env.Names(form, "FileViewLocal"));
            form.Close();
        }

        [Fact]
        public void BackAndForwardWalkTheLocalHistoryBothWays()
        {
            FtpForm form = Env.Show(FtpFormFormat.LOCAL);
            var box = (ToolStripTextBox)Env.Get(form, "DirectoryBoxLocal");
            var back = (ToolStripButton)Env.Get(form, "ButtonBackLocal");
            var forward = (ToolStripButton)Env.Get(form, "ButtonForwardLocal");
            // The history is now DocumentDirectory, Dir, sub, so two Backs reach the start and two
            // Forwards reach the end.
            form.ChangeLocalDirectory(Dir);
            form.ChangeLocalDirectory(Dir + "\\sub");

            Env.Call(form, "ButtonBackLocal_Click", null, null);
            Assert.Equal(Dir, box.Text);
            Assert.Contains("top.cir", Env.Names(form, "FileViewLocal"));
            Assert.True(forward.Enabled);
            Env.Call(form, "ButtonBackLocal_Click", null, null);
            Assert.Equal(Package.DocumentDirectory, box.Text);
            // Back is disabled at the start of the history, and Forward at its end.
            Assert.False(back.Enabled);

            Env.Call(form, "ButtonForwardLocal_Click", null, null);
            Env.Call(form, "ButtonForwardLocal_Click", null, null);
            Assert.Equal(Dir + "\\sub", box.Text);
            Assert.Contains("inner.cir", Env.Names(form, "FileViewLocal"));
            Assert.False(forward.Enabled);
            form.Close();
        }

        [Fact]
        public void AMissingFolderOrFileIsReportedAndChangesNothing()
        {
            FtpForm form = Env.Show(FtpFormFormat.LOCAL);
            form.ChangeLocalDirectory(Dir);
            // The answer is set before the call so that its one message is collected.
            var said = Env.Answer(DialogResult.OK);
            form.ChangeLocalDirectory(Dir + "\\gone");
            Assert.Equal("The directory does not exist:\n\t" + Dir + "\\gone", Assert.Single(said));
            // A failed change keeps the previous folder and listing.
            Assert.Equal(Dir, form.WorkingDirectory.Name);
            Assert.Contains("top.cir", Env.Names(form, "FileViewLocal"));

            // The file is deleted after listing, so the stale entry is still there to activate;
            // the error must leave the browser open.
            File.Delete(Dir + "/top.cir");
            said = Env.Answer(DialogResult.OK);
            Env.Activate(form, "FileViewLocal", "top.cir");
            Assert.Equal("File does not exist:\n\t" + Dir + "\\top.cir", Assert.Single(said));
            Assert.False(form.IsDisposed);
            form.Close();
        }

        [Fact]
        public void BothPanesOpenALocalFileInTheTextViewer()
        {
            FtpClient.Logout();
            // With no sign-in, the connect form is cancelled, yet both panes still open and a
            // local file goes to the text viewer as editable.
            Env.OnWindow("ConnectForm", connect => connect.DialogResult = DialogResult.Cancel);
            FtpForm form = Env.Show(FtpFormFormat.BOTH);
            var panes = (SplitContainer)Env.Get(form, "Container");
            Assert.False(panes.Panel1Collapsed || panes.Panel2Collapsed);

            form.ChangeLocalDirectory(Dir);
            Env.Activate(form, "FileViewLocal", "top.cir");
            Env.WaitForLog("TorteTixText", "show " + Dir.Replace('\\', '/') + "/top.cir editable");
            Assert.False(form.IsDisposed);
            form.Close();
        }
    }
}
