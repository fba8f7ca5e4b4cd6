using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using AlvoDor.Ftp;
using Xunit;
using Directory = System.IO.Directory;
using File = System.IO.File;

namespace AlvoDor.Tests
{
    public class RemoteTests
    {
        private const string Jobs = Env.Home + "/jobs";
        private readonly string Local = Env.Folder(Package.DocumentDirectory, "fetched");

        public RemoteTests()
        {
            Env.Begin();
            // Each test starts with only a.cir and sub/b.cir on the server.
            if (Directory.Exists(Jobs))
                Directory.Delete(Jobs, true);
            Directory.CreateDirectory(Jobs + "/sub");
            File.WriteAllText(Jobs + "/a.cir", Env.Rc);
            File.WriteAllText(Jobs + "/sub/b.cir", Env.Rc);
            // A copy from an earlier test is removed so that later checks see a real fetch.
            File.Delete(Package.ApplicationDirectory + "\\a.cir");
            // The tracker's list is shared by all tests.
            SpiceTracker.UntrackAll();
        }

        private static FtpForm ShowSignedIn(FtpFormFormat format)
        {
            Env.SignIn();
            FtpForm form = Env.Show(format);
            // The remote list fills in after the form shows, so it is waited for.
            Env.WaitFor(() => Env.Names(form, "FileViewFtp").Length > 0, "the remote list");
            return form;
        }

        private static void Open(FtpForm form, string folder)
        {
            Env.Activate(form, "FileViewFtp", folder);
            var box = (ToolStripTextBox)Env.Get(form, "DirectoryBoxFtp");
            // The folder change is done once the path box ends with the folder name.
            Env.WaitFor(() => box.Text.EndsWith("/" + folder), "the remote folder " + folder);
        }

        [Fact]
        public void SigningInAtStartListsTheStartingFolderAndLogOutClosesTheBrowser()
        {
            FtpClient.Logout();
            Env.TrustServer();
            Env.OnWindow("ConnectForm", connect =>
            {
                var boxes = connect.Controls[0].Controls.OfType<TextBox>().ToArray();
                boxes[0].Text = Env.Server;
                boxes[1].Text = Env.User;
                boxes[2].Text = Env.Password;
                // AcceptButton is Connect, which closes the form with OK.
                connect.AcceptButton.PerformClick();
            });
            FtpForm form = Env.Show(FtpFormFormat.REMOTE);
            Env.WaitFor(() => Env.Names(form, "FileViewFtp").Contains("jobs"), "the starting folder");
            Assert.Equal(Env.Home, ((ToolStripTextBox)Env.Get(form, "DirectoryBoxFtp")).Text);
            // A ".." entry is listed even in the starting folder.
            Assert.Contains("..", Env.Names(form, "FileViewFtp"));
            var panes = (SplitContainer)Env.Get(form, "Container");
            // Remote-only hides the second panel, as local-only hides the first, and Track is not
            // offered.
            Assert.True(panes.Panel2Collapsed);
            Assert.False(((ToolStripButton)Env.Get(form, "ButtonTrackFtp")).Available);

            Env.Call(form, "ButtonLogout_Click", null, null);
            Assert.True(form.IsDisposed);
            Assert.False(FtpClient.IsLoggedIn());
            // The answer is set after the first logout, so only the failed logout's message is
            // counted.
            var said = Env.Answer(DialogResult.OK);
            form = Env.Show(FtpFormFormat.LOCAL);
            Env.Call(form, "ButtonLogout_Click", null, null);
            Assert.Equal("The FTP client cannot log out if it is not connected.", Assert.Single(said));
            form.Close();
        }

        [Fact]
        public void AnUnknownHostKeyIsShownAndOnceTrustedSignsIn()
        {
            FtpClient.Logout();
            // With known_hosts gone the server key is unknown; answering Yes accepts it, signs in,
            // and writes known_hosts again.
            File.Delete(Env.Install + "WinSCP/known_hosts");
            typeof(FtpClient).GetField("First", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, true);
            var said = Env.Answer(DialogResult.Yes);
            new Connect(Env.Server, Env.User, Env.Password).Run();

            Assert.StartsWith("The server's key fingerprint is:\nssh-rsa 2048 ", Assert.Single(said));
            Assert.True(FtpClient.IsLoggedIn());
            Assert.True(File.Exists(Env.Install + "WinSCP/known_hosts"));
        }

        [Fact]
        public void AWrongPasswordShowsTheServersWords()
        {
            FtpClient.Logout();
            Env.TrustServer();
            var said = Env.Answer(DialogResult.OK);
            new Connect(Env.Server, Env.User, "wrong").Run();

            Assert.False(FtpClient.IsLoggedIn());
            // The server's own text is shown to the user.
            Assert.Contains("Authentication failed.", Assert.Single(said));
        }

        [Fact]
        public void RemoteFoldersBrowseByClickTypedPathAndRefreshAndTheHistoryWalksBothWays()
        {
            FtpForm form = ShowSignedIn(FtpFormFormat.REMOTE);
            var box = (ToolStripTextBox)Env.Get(form, "DirectoryBoxFtp");
            Open(form, "jobs");
            Open(form, "sub");
            Assert.Equal(new[] { "..", "b.cir" }, Env.Names(form, "FileViewFtp"));

            Env.Call(form, "ButtonBackFtp_Click", null, null);
            Assert.Equal(Jobs, box.Text);
            Assert.True(((ToolStripButton)Env.Get(form, "ButtonForwardFtp")).Enabled);
            Env.Call(form, "ButtonForwardFtp_Click", null, null);
            Assert.Equal(Jobs + "/sub", box.Text);
            Assert.Contains("b.cir", Env.Names(form, "FileViewFtp"));
            Env.Call(form, "ButtonBackFtp_Click", null, null);
            // After Forward, two Backs go sub, jobs, then home.
            Env.Call(form, "ButtonBackFtp_Click", null, null);
            Assert.Equal(Env.Home, box.Text);

            box.Text = Jobs + "/sub";
            Env.Call(form, "DirectoryBox_KeyDown", null, new KeyEventArgs(Keys.Return));
            Env.WaitFor(() => Env.Names(form, "FileViewFtp").Contains("b.cir"), "the typed folder");
            // c.cir is added after the listing, so only a refresh shows it.
            File.WriteAllText(Jobs + "/sub/c.cir", Env.Rc);
            // A second click while the first reload runs is let go.
            Env.Call(form, "ButtonRefresh_Click", null, null);
            Env.Call(form, "ButtonRefresh_Click", null, null);
            Env.WaitFor(() => Env.Names(form, "FileViewFtp").Contains("c.cir"), "the refreshed list");
            form.Close();
        }

        [Fact]
        public void BothPanesFetchIntoTheLocalFolderAndAskBeforeOverwriting()
        {
            FtpForm form = ShowSignedIn(FtpFormFormat.BOTH);
            form.ChangeLocalDirectory(Local);
            Open(form, "jobs");
            Env.Activate(form, "FileViewFtp", "a.cir");
            Env.WaitForLog("TorteTixText", "show " + Local.Replace('\\', '/') + "/a.cir editable");
            Assert.Equal(Env.Rc, File.ReadAllText(Local + "/a.cir"));
            Assert.Contains("a.cir", Env.Names(form, "FileViewLocal"));

            File.WriteAllText(Jobs + "/a.cir", "changed");
            // Answering No leaves the local copy as fetched.
            var said = Env.Answer(DialogResult.No);
            Env.Activate(form, "FileViewFtp", "a.cir");
            Assert.Equal("File already exists, overwrite?", Assert.Single(said));
            Assert.Equal(Env.Rc, File.ReadAllText(Local + "/a.cir"));
            form.Close();
        }

        [Fact]
        public void TheRemotePaneAloneRunsAFetchedFileAndCloses()
        {
            FtpForm form = ShowSignedIn(FtpFormFormat.REMOTE);
            Open(form, "jobs");
            Env.Activate(form, "FileViewFtp", "a.cir");
            // Remote-only fetches into ApplicationDirectory, closes the browser and leaves the run
            // dialog open.
            Env.WaitFor(() => form.IsDisposed, "the browser to close");
            Assert.Contains(Application.OpenForms.OfType<RunningDialog>(), dialog => dialog.Visible);
            Env.WaitForLog("TorteTixPlotter", "plot " + Package.ApplicationDirectory.Replace('\\', '/') + "/a.raw");
            Env.WaitFor(() => !Application.OpenForms.OfType<RunningDialog>().Any(), "the run to end");
        }

        [Fact]
        public void TrackMarksTheSelectedRemoteAndLocalFiles()
        {
            FtpForm form = ShowSignedIn(FtpFormFormat.BOTH);
            Env.Write(Local, "mine.cir", Env.Rc);
            form.ChangeLocalDirectory(Local);
            Open(form, "jobs");
            ((ListView)Env.Get(form, "FileViewFtp")).Items.Cast<ListViewItem>().First(item => item.Text == "a.cir").Selected = true;
            ((ListView)Env.Get(form, "FileViewLocal")).Items[0].Selected = true;
            Env.Call(form, "ButtonTrack_Click", null, null);

            Assert.Equal(new[] { "a.cir", "mine.cir" }, SpiceTracker.FilesToTrack.Select(file => file.Name));
            foreach (string list in new[] { "FileViewFtp", "FileViewLocal" })
            {
                // Image 2 marks a tracked item.
                var tracked = ((ListView)Env.Get(form, list)).Items.Cast<ListViewItem>().Where(item => item.ImageIndex == 2);
                Assert.Equal(list == "FileViewFtp" ? "a.cir" : "mine.cir", Assert.Single(tracked).Text);
            }
            form.Close();
        }

        [Fact]
        public void ChangedTrackedFilesAreFetchedAndRunOnceAndMissingOnesSkipped()
        {
            Env.SignIn();
            File.WriteAllText(Jobs + "/gone.cir", Env.Rc);
            // ListFiles sets the working directory whose Files are tracked below.
            FtpClient.ListFiles(Jobs);
            SpiceTracker.TrackFile(FtpClient.GetWorkingDirectory().Files["a.cir"]);
            SpiceTracker.TrackFile(FtpClient.GetWorkingDirectory().Files["gone.cir"]);
            // gone.cir is removed after tracking and must be skipped. a.cir is dated an hour ahead
            // so that it counts as changed.
            File.Delete(Jobs + "/gone.cir");
            File.SetLastWriteTimeUtc(Jobs + "/a.cir", DateTime.UtcNow.AddHours(1));

            Assert.True(SpiceTracker.CheckForUpdates());
            Assert.Equal(Env.Rc, File.ReadAllText(Package.ApplicationDirectory + "\\a.cir"));
            Env.WaitForLog("TorteTixPlotter", "plot " + Package.ApplicationDirectory.Replace('\\', '/') + "/a.raw");

            var said = Env.Answer(DialogResult.OK);
            // Nothing has changed since the last check, so there is no run and one message is
            // shown.
            Assert.False(SpiceTracker.CheckForUpdates());
            Assert.Equal("No tracked files where updated.", Assert.Single(said));

            FtpClient.Logout();
            // Logged out, the check reports no update.
            Assert.False(SpiceTracker.CheckForUpdates());
        }

        [Fact]
        public void RunTrackedFilesFetchesAndRunsThemAllAndUntrackDeletesTheCopy()
        {
            Env.SignIn();
            FtpClient.ListFiles(Jobs + "/sub");
            var b = FtpClient.GetWorkingDirectory().Files["b.cir"];
            SpiceTracker.TrackFile(b);
            SpiceTracker.RunTrackedFiles();
            Env.WaitForLog("TorteTixPlotter", "plot " + Package.ApplicationDirectory.Replace('\\', '/') + "/b.raw");

            SpiceTracker.UntrackFile(b);
            Assert.Empty(SpiceTracker.FilesToTrack);
            // Untracking deletes the fetched copy.
            Assert.False(File.Exists(Package.ApplicationDirectory + "\\b.cir"));
        }
    }
}
