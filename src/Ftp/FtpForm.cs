/*
 * A WinForms browser window that shows a remote FTP listing beside a local directory listing, and
 * can collapse either side depending on the format passed in. Remote work (connect, reload,
 * download) runs on BackgroundWorkers. Their completion handlers check FtpClient.LastOperation
 * before redrawing through ShowCurrentDir. Local browsing runs synchronously: ChangeLocalDirectory
 * reads the disk into a new LocalDirectory and pushes the old one onto History, while Back and
 * Forward move cached entries between History and Future. Opening a remote file downloads it into
 * WorkingDirectory and records it in TempFiles, which are deleted when the form closes.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace AlvoDor.Ftp
{
	public class FtpForm : Form
	{
		/// <summary>
		/// Shown while ConnectWorker runs the initial login and hidden again in its completion
		/// handler.
		/// </summary>
		ConnectingDialog ConnectingDialog = new ConnectingDialog();

		/// <summary>
		/// Null until the first successful ChangeLocalDirectory; it is also the folder that
		/// downloads are written to.
		/// </summary>
		public LocalDirectory WorkingDirectory;
		/// <summary>
		/// Back and Forward move LocalDirectory snapshots between these two stacks, so those
		/// buttons show a cached listing rather than re-reading the disk.
		/// </summary>
		public Stack<LocalDirectory> History;
		public Stack<LocalDirectory> Future;
		/// <summary>
		/// Paths of downloaded files, stored wrapped in double quotes as built in
		/// DownloadWorker_RunWorkerCompleted, and checked for deletion in FtpForm_Closed.
		/// </summary>
		public List<string> TempFiles;
		/// <summary>
		/// Decides which panes are visible and whether opening a file launches the text editor or
		/// runs it and closes the form.
		/// </summary>
		FtpFormFormat Format;

		#region Window code
		private IContainer components;
		private BackgroundWorker ConnectWorker;
		private BackgroundWorker ReloadWorker;
		private BackgroundWorker DownloadWorker;
		private ToolStrip toolStrip1;
		private StatusStrip statusStrip1;
		private ToolStripButton ButtonConnectFtp;
		private ToolStripSeparator toolStripSeparator1;
		private ToolStripButton ButtonBackFtp;
		private ToolStripButton ButtonForwardFtp;
		private ToolStripSpringTextBox DirectoryBoxFtp; //contains ftp directory
		private ToolStripButton ButtonRefreshFtp;
		private ToolStripSeparator toolStripSeparator2;
		private ToolStripButton ButtonTrackFtp;
		private ListView FileViewFtp;
		private ToolStripStatusLabel StatusLabel;
		private SplitContainer Container;
		private ListView FileViewLocal;
		private ToolStrip toolStrip2;
		private ToolStripButton ButtonBackLocal;
		private ToolStripButton ButtonForwardLocal;
		private ToolStripSpringTextBox DirectoryBoxLocal; //contains local directory
		private ToolStripButton ButtonRefreshLocal;
		private ToolStripButton ButtonParentLocal;
		private ToolStripButton logoutButton;

		/// <summary>
		/// Layout must exist before anything else here touches the controls, so InitializeComponent
		/// runs first.
		/// </summary>
		public FtpForm(FtpFormFormat format)
		{
			InitializeComponent();

			ResizeRedraw = true;
			Format = format;
			History = new Stack<LocalDirectory>();
			Future = new Stack<LocalDirectory>();
			TempFiles = new List<string>();

			// The order sets the ImageIndex values used by both lists: 0 for a file, 1 for a
			// folder, 2 for a tracked file. The files are loaded by relative path.
			var ImageList = new ImageList();
			ImageList.ColorDepth = ColorDepth.Depth24Bit;
			ImageList.Images.Add(Image.FromFile("File.png"));
			ImageList.Images.Add(Image.FromFile("Folder.png"));
			ImageList.Images.Add(Image.FromFile("FileTracked.png"));

			FileViewLocal.SmallImageList = ImageList;
			FileViewFtp.SmallImageList = ImageList;

			// Panel1 holds the FTP toolbar and list and Panel2 the local ones, so REMOTE hides the
			// local side and LOCAL hides the FTP side.
			if (format == FtpFormFormat.REMOTE) {
				Container.Panel2Collapsed = true;
				ButtonTrackFtp.Visible = false;
			}
			else if (format == FtpFormFormat.LOCAL) {
				Container.Panel1Collapsed = true;
			}

			// If there is no session yet, the user is asked for credentials; cancelling leaves the
			// FTP list empty. An existing session is reloaded at its current path instead.
			if (format == FtpFormFormat.BOTH || format == FtpFormFormat.REMOTE) {
				if (!FtpClient.IsLoggedIn()) {
					ConnectForm form = new ConnectForm();
					if (form.ShowDialog() == DialogResult.OK) {

						ConnectingDialog.Show();

						var connect = new Connect(form.Server(), form.Username(), form.Password());
						ConnectWorker.RunWorkerAsync(connect);
					}
				}
				else {
					StatusLabel.Text = "Loading directory...";
					var reload = new Reload(FtpClient.GetWorkingDirectory().Path);
					ReloadWorker.RunWorkerAsync(reload);
				}
			}

			if (format == FtpFormFormat.BOTH || format == FtpFormFormat.LOCAL) {
				// Always start in the script directory
				ChangeLocalDirectory(Package.DocumentDirectory);
			}
		}

		/// <summary>
		/// Runs on a worker thread, so it only performs the connection and touches no controls.
		/// </summary>
		private void ConnectWorker_DoWork(object sender, DoWorkEventArgs e)
		{
			((Connect)e.Argument).Run();
		}

		/// <summary>
		/// Raised back on the UI thread, so it can redraw; a failed connect just closes the dialog.
		/// </summary>
		private void ConnectWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			ConnectingDialog.Hide();
			if (FtpClient.LastOperation) {
				ShowCurrentDir();
			}
		}

		/// <summary>
		/// Accepts any Runnable, because both Reload and Connect (from ButtonConnect_Click) are
		/// queued on this worker.
		/// </summary>
		private void ReloadWorker_DoWork(object sender, DoWorkEventArgs e)
		{
			((Runnable)e.Argument).Run();
		}

		private void ReloadWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			if (FtpClient.LastOperation) {
				ShowCurrentDir();
			}
			StatusLabel.Text = "";
		}

		/// <summary>
		/// The downloaded file's name is handed to the completion handler through e.Result.
		/// </summary>
		private void DownloadWorker_DoWork(object sender, DoWorkEventArgs e)
		{
			((Download)e.Argument).Run();
			e.Result = ((Download)e.Argument).Name;
		}

		private void DownloadWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			StatusLabel.Text = "";

			if (!FtpClient.LastOperation) {
				return;
			}

			//a download was completed
			//e.Result has a string containing the name of the file that was downloaded

			if (Format == FtpFormFormat.BOTH) {
				// Re-lists the local folder so the new file appears. As with any
				// ChangeLocalDirectory call, this also pushes History and clears Future.
				ChangeLocalDirectory(WorkingDirectory.Name);
			}
			// For example, folder C:\scripts and result a.txt give "C:\scripts\a.txt" with the
			// quotes included, for passing to the editor. RunningDialog below gets the unquoted
			// form.
			string path = '"' + WorkingDirectory.Name + @"\" + e.Result + '"';
			TempFiles.Add(path);
			if (Format == FtpFormFormat.BOTH) {
				Package.LaunchTextEditor(path);
			}
			else {
				RunningDialog dialog = new RunningDialog();
				dialog.RunOnFile(WorkingDirectory.Name + @"\" + e.Result);
				dialog.Show();
				Close();
			}
		}

		private void FtpForm_Closed(object sender, FormClosedEventArgs e)
		{
			// Delete temp files on window close
			foreach (var filepath in TempFiles) {
				if (System.IO.File.Exists(filepath))
					System.IO.File.Delete(filepath);
			}
		}

		private void ButtonConnect_Click(object sender, EventArgs e)
		{
			// The worker runs one job at a time, so a click while it is busy does nothing.
			if (ReloadWorker.IsBusy)
				return;
			ConnectForm form = new ConnectForm();
			if (form.ShowDialog() == DialogResult.OK) {
				StatusLabel.Text = "Connecting...";
				var connect = new Connect(form.Server(), form.Username(), form.Password());
				ReloadWorker.RunWorkerAsync(connect);
			}
		}

		/// <summary>
		/// This just handles double-clicks on files
		/// </summary>
		private void FileView_ItemActivate(object sender, EventArgs e)
		{
			// The item text is the key into the remote directory's Files dictionary, so list items
			// and dictionary keys must stay identical.
			string fileName = FileViewFtp.SelectedItems[0].Text;
			File file = FtpClient.GetWorkingDirectory().Files[fileName];

			if (file.IsDir) {
				if (ReloadWorker.IsBusy)
					return;
				StatusLabel.Text = "Loading directory...";
				// Remote paths are joined with a forward slash; for example, Path /pub and Name
				// docs give /pub/docs.
				var reload = new Reload(file.Path + '/' + file.Name);
				ReloadWorker.RunWorkerAsync(reload);
			}
			else {
				// In REMOTE format ChangeLocalDirectory never runs, so the first download falls
				// back to the application directory.
				if (WorkingDirectory == null) {
					WorkingDirectory = new LocalDirectory(Package.ApplicationDirectory);
				}
				if (DownloadWorker.IsBusy)
					return;
				// Answering No cancels the download; Yes lets it write over the existing local
				// file.
				if (System.IO.File.Exists(WorkingDirectory.Name + @"\" + file.Name) && MessageBox.Show("File already exists, overwrite?", "Overwrite?", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
					return;
				StatusLabel.Text = "Downloading file...";
				var download = new Download(file.Path, file.Name, WorkingDirectory.Name);
				DownloadWorker.RunWorkerAsync(download);
			}
		}

		private void FileViewLocal_ItemActivate(object sender, EventArgs e)
		{
			string fileName = FileViewLocal.SelectedItems[0].Text;
			LocalFile file = WorkingDirectory.Files[fileName];

			// The path is built from the text box, adding a backslash unless it is empty or
			// already ends with one. For example, C:\scripts plus a.txt gives C:\scripts\a.txt,
			// and C:\ is left as it is.
			string url = DirectoryBoxLocal.Text;
			if (url != "" && !url.EndsWith(@"\")) {
				url += @"\";
			}
			if (file.IsDir) {
				ChangeLocalDirectory(url + fileName);
			}
			else
			{
				if (!System.IO.File.Exists(url + fileName)) {
					MessageBox.Show(string.Format("File does not exist:\n\t{0}", url + fileName));
					return;
				}

				if (Format == FtpFormFormat.BOTH) {
					Package.LaunchTextEditor(url + fileName);
				}
				else {
					RunningDialog dialog = new RunningDialog();
					dialog.RunOnFile(url + fileName);
					dialog.Show();
					Close();
				}
			}
		}

		private void ButtonRefresh_Click(object sender, EventArgs e)
		{
			if (ReloadWorker.IsBusy)
				return;
			StatusLabel.Text = "Reloading directory...";
			// Reloads whatever path the text box holds, which is normally the path ShowCurrentDir
			// last wrote there.
			var reload = new Reload(DirectoryBoxFtp.Text);
			ReloadWorker.RunWorkerAsync(reload);
		}

		private void DirectoryBox_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return && !ReloadWorker.IsBusy) {
				//check if the text box contains a valid directory, if so, change to it

				StatusLabel.Text = "Loading directory...";
				var reload = new Reload(DirectoryBoxFtp.Text);
				ReloadWorker.RunWorkerAsync(reload);
			}
		}

		private void DirectoryBoxLocal_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return) {
				//check if the text box contains a valid directory, if so, change to it
				ChangeLocalDirectory(DirectoryBoxLocal.Text);
			}
		}

		/// <summary>
		/// Called when the back button is pressed
		/// </summary>
		private void ButtonBackFtp_Click(object sender, EventArgs e)
		{
			// FtpClient keeps its own remote history, so this runs synchronously on the UI thread
			// and then redraws.
			FtpClient.Back();
			ShowCurrentDir();
		}

		/// <summary>
		/// Called when the forward button is pressed
		/// </summary>
		private void ButtonForwardFtp_Click(object sender, EventArgs e)
		{
			FtpClient.Forward();
			ShowCurrentDir();
		}

		/// <summary>
		/// Loads the current directory information to the ListView and such
		/// Should be called on main window load, and after ReloadWorker makes changes such as entering a new directory
		/// </summary>
		private void ShowCurrentDir()
		{
			// The enabled state comes from FtpClient's history, which is separate from the local
			// History and Future stacks.
			ButtonBackFtp.Enabled = FtpClient.HasHistory();
			ButtonForwardFtp.Enabled = FtpClient.HasFuture();

			Directory CurrentDirectory = FtpClient.GetWorkingDirectory();

			// Set Directory Box text
			DirectoryBoxFtp.Text = CurrentDirectory.Path;

			// Generate Items for FileView
			FileViewFtp.Items.Clear();
			FileViewFtp.View = System.Windows.Forms.View.Details;

			// The single column is added only on the first redraw; a width of -2 sizes it to its
			// header.
			if (FileViewFtp.Columns.Count == 0) {
				FileViewFtp.Columns.Add("File", -2, System.Windows.Forms.HorizontalAlignment.Left);
			}

			foreach (File file in CurrentDirectory.Files.Values) {
				var nextItem = new ListViewItem(file.Name);
				// The tracked check comes first, so a tracked entry shows the tracked icon even if
				// it is a folder.
				if (SpiceTracker.FilesToTrack.Contains(file)) {
					nextItem.ImageIndex = 2;
				} else if (file.IsDir) {
					nextItem.ImageIndex = 1;
				} else {
					nextItem.ImageIndex = 0;
				}
				FileViewFtp.Items.Add(nextItem);
			}
		}

		/// <summary>
		/// Takes the selected files and tracks them with TorteTix
		/// </summary>
		private void ButtonTrack_Click(object sender, EventArgs e)
		{
			// Remote selections count only while logged in. The early return fires only when
			// neither list has a selection, and folders are skipped on both sides.
			if (FtpClient.IsLoggedIn()) {
				System.Windows.Forms.ListView.SelectedListViewItemCollection SelectedItems = FileViewFtp.SelectedItems;

				int numItems = SelectedItems.Count;
				if (numItems + FileViewLocal.SelectedItems.Count == 0) {
					return;
				}

				Directory CurrentDirectory = FtpClient.GetWorkingDirectory();
				for (int index = 0; index < numItems; index++) {
					string fileName = SelectedItems[index].Text;
					File file = CurrentDirectory.Files[fileName];

					if (!file.IsDir) {
						SpiceTracker.TrackFile(file);
					}
				}
			}

			System.Windows.Forms.ListView.SelectedListViewItemCollection SelectedItems2 = FileViewLocal.SelectedItems;
			int numItems2 = SelectedItems2.Count;
			LocalDirectory CurrentLocalDirectory = WorkingDirectory;
			for (int index2 = 0; index2 < numItems2; index2++) {
				string fileName = SelectedItems2[index2].Text;
				LocalFile file = CurrentLocalDirectory.Files[fileName];
				// A local file is wrapped in a File whose path and name are both the bare file
				// name, the same shape LoadLocalDirectory builds to test for tracking.
				File fileFake = new File(fileName, fileName, file.IsDir, System.IO.Directory.GetLastAccessTime(fileName).ToString(), "");

				if (!fileFake.IsDir) {
					SpiceTracker.TrackFile(fileFake);
				}
			}

			// Both lists are redrawn so the new tracked icons appear. The local redraw goes
			// through ChangeLocalDirectory and so also pushes History.
			if (FtpClient.IsLoggedIn()) {
				ShowCurrentDir();
			}
			ChangeLocalDirectory(DirectoryBoxLocal.Text);
		}

		/// <summary>
		/// On a missing directory it shows a message and changes no state. Otherwise it rebuilds
		/// WorkingDirectory from disk, folders first and then files, and redraws.
		/// </summary>
		public void ChangeLocalDirectory(string dir)
		{
			if (!System.IO.Directory.Exists(dir)) {
				MessageBox.Show(string.Format("The directory does not exist:\n\t{0}", dir));
				return;
			}

			// Every successful call clears Future and pushes the previous directory onto History,
			// including refreshes.
			Future.Clear();
			if (WorkingDirectory != null) {
				History.Push(WorkingDirectory);
			}

			WorkingDirectory = new LocalDirectory(dir);

			DirectoryBoxLocal.Text = dir;

			string[] dirs = System.IO.Directory.GetDirectories(dir);
			string[] files = System.IO.Directory.GetFiles(dir);

			foreach (var thisDir in dirs) {
				// Keeps the part after the last separator, e.g. "C:\scripts\sub" gives "sub". With
				// no separator, LastIndexOf returns -1 and the whole string is kept.
				int last = thisDir.LastIndexOf(Path.DirectorySeparatorChar);
				string thedir = thisDir.Substring(last + 1);
				WorkingDirectory.Files.Add(thedir, new LocalFile(thedir, true));
			}
			foreach (var thisFile in files) {
				int last = thisFile.LastIndexOf(Path.DirectorySeparatorChar);
				string thefile = thisFile.Substring(last + 1);
				WorkingDirectory.Files.Add(thefile, new LocalFile(thefile, false));
			}

			LoadLocalDirectory();
		}

		/// <summary>
		/// Redraws from the in-memory WorkingDirectory without touching the disk, and enables Back
		/// and Forward from the stack counts.
		/// </summary>
		public void LoadLocalDirectory()
		{
			ButtonBackLocal.Enabled = (History.Count > 0);
			ButtonForwardLocal.Enabled = (Future.Count > 0);

			FileViewLocal.Items.Clear();
			FileViewLocal.View = System.Windows.Forms.View.Details;

			if (FileViewLocal.Columns.Count == 0) {
				FileViewLocal.Columns.Add("File", -2, System.Windows.Forms.HorizontalAlignment.Left);
			}

			foreach (LocalFile file in WorkingDirectory.Files.Values) {
				ListViewItem nextItem = new ListViewItem(file.Name);
				// IsDir is false here, matching how ButtonTrack_Click builds entries for local
				// files.
				File FileFake = new File(file.Name, file.Name, false, System.IO.Directory.GetLastAccessTime(file.Name).ToString(), "");
				if (SpiceTracker.FilesToTrack.Contains(FileFake)) {
					nextItem.ImageIndex = 2;
				} else if (file.IsDir) {
					nextItem.ImageIndex = 1;
				} else {
					nextItem.ImageIndex = 0;
				}
				FileViewLocal.Items.Add(nextItem);
			}
		}

		/// <summary>
		/// Pop is safe only because LoadLocalDirectory enables this button just when History is
		/// non-empty; the same holds for Future in the Forward handler.
		/// </summary>
		private void ButtonBackLocal_Click(object sender, EventArgs e)
		{
			Future.Push(WorkingDirectory);
			WorkingDirectory = History.Pop();

			DirectoryBoxLocal.Text = WorkingDirectory.Name;
			LoadLocalDirectory();
		}

		private void ButtonForwardLocal_Click(object sender, EventArgs e)
		{
			History.Push(WorkingDirectory);
			WorkingDirectory = Future.Pop();

			DirectoryBoxLocal.Text = WorkingDirectory.Name;
			LoadLocalDirectory();
		}

		private void ButtonRefreshLocal_Click(object sender, EventArgs e)
		{
			ChangeLocalDirectory(DirectoryBoxLocal.Text);
		}

		private void ButtonParentLocal_Click(object sender, EventArgs e)
		{
			// The path is cut at the last backslash; for example, C:\scripts\sub becomes
			// C:\scripts. A name with no backslash does nothing.
			string CurrentDir = WorkingDirectory.Name;
			var Found = CurrentDir.LastIndexOf("\\");
			if (Found != -1) {
				CurrentDir = CurrentDir.Substring(0, Found);
				ChangeLocalDirectory(CurrentDir);
			}
		}

		private void ButtonLogout_Click(object sender, EventArgs e)
		{
			// A successful logout also closes the window, which triggers the temp-file cleanup in
			// FtpForm_Closed.
			if (FtpClient.IsLoggedIn()) {
				FtpClient.Logout();
				this.Close();
			}
			else
				MessageBox.Show("The FTP client cannot log out if it is not connected.", "Error");
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the controls, sets their images from resources, and wires each event to the
		/// handlers above; layout is suspended until every control is added.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FtpForm));
			this.ReloadWorker = new System.ComponentModel.BackgroundWorker();
			this.ConnectWorker = new System.ComponentModel.BackgroundWorker();
			this.DownloadWorker = new System.ComponentModel.BackgroundWorker();
			this.toolStrip1 = new System.Windows.Forms.ToolStrip();
			this.ButtonConnectFtp = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.ButtonBackFtp = new System.Windows.Forms.ToolStripButton();
			this.ButtonForwardFtp = new System.Windows.Forms.ToolStripButton();
			this.DirectoryBoxFtp = new AlvoDor.Ftp.ToolStripSpringTextBox();
			this.ButtonRefreshFtp = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.ButtonTrackFtp = new System.Windows.Forms.ToolStripButton();
			this.FileViewFtp = new System.Windows.Forms.ListView();
			this.statusStrip1 = new System.Windows.Forms.StatusStrip();
			this.StatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
			this.Container = new System.Windows.Forms.SplitContainer();
			this.FileViewLocal = new System.Windows.Forms.ListView();
			this.toolStrip2 = new System.Windows.Forms.ToolStrip();
			this.ButtonBackLocal = new System.Windows.Forms.ToolStripButton();
			this.ButtonForwardLocal = new System.Windows.Forms.ToolStripButton();
			this.ButtonParentLocal = new System.Windows.Forms.ToolStripButton();
			this.DirectoryBoxLocal = new AlvoDor.Ftp.ToolStripSpringTextBox();
			this.ButtonRefreshLocal = new System.Windows.Forms.ToolStripButton();
			this.logoutButton = new System.Windows.Forms.ToolStripButton();
			this.toolStrip1.SuspendLayout();
			this.statusStrip1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.Container)).BeginInit();
			this.Container.Panel1.SuspendLayout();
			this.Container.Panel2.SuspendLayout();
			this.Container.SuspendLayout();
			this.toolStrip2.SuspendLayout();
			this.SuspendLayout();
			// 
			// ReloadWorker
			// 
			this.ReloadWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.ReloadWorker_DoWork);
			this.ReloadWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.ReloadWorker_RunWorkerCompleted);
			// 
			// ConnectWorker
			// 
			this.ConnectWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.ConnectWorker_DoWork);
			this.ConnectWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.ConnectWorker_RunWorkerCompleted);
			// 
			// DownloadWorker
			// 
			this.DownloadWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.DownloadWorker_DoWork);
			this.DownloadWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.DownloadWorker_RunWorkerCompleted);
			// 
			// toolStrip1
			// 
			this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ButtonConnectFtp,
            this.toolStripSeparator1,
            this.ButtonBackFtp,
            this.ButtonForwardFtp,
            this.DirectoryBoxFtp,
            this.ButtonRefreshFtp,
            this.toolStripSeparator2,
            this.ButtonTrackFtp});
			this.toolStrip1.Location = new System.Drawing.Point(0, 0);
			this.toolStrip1.Name = "toolStrip1";
			this.toolStrip1.Size = new System.Drawing.Size(310, 25);
			this.toolStrip1.Stretch = true;
			this.toolStrip1.TabIndex = 0;
			this.toolStrip1.Text = "toolStrip1";
			// 
			// ButtonConnectFtp
			// 
			this.ButtonConnectFtp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.ButtonConnectFtp.Image = ((System.Drawing.Image)(resources.GetObject("ButtonConnectFtp.Image")));
			this.ButtonConnectFtp.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.ButtonConnectFtp.Name = "ButtonConnectFtp";
			this.ButtonConnectFtp.Size = new System.Drawing.Size(23, 22);
			this.ButtonConnectFtp.Text = "Connect";
			this.ButtonConnectFtp.Click += new System.EventHandler(this.ButtonConnect_Click);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
			// 
			// ButtonBackFtp
			// 
			this.ButtonBackFtp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.ButtonBackFtp.Enabled = false;
			this.ButtonBackFtp.Image = ((System.Drawing.Image)(resources.GetObject("ButtonBackFtp.Image")));
			this.ButtonBackFtp.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.ButtonBackFtp.Name = "ButtonBackFtp";
			this.ButtonBackFtp.Size = new System.Drawing.Size(23, 22);
			this.ButtonBackFtp.Text = "Back";
			this.ButtonBackFtp.Click += new System.EventHandler(this.ButtonBackFtp_Click);
			// 
			// ButtonForwardFtp
			// 
			this.ButtonForwardFtp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.ButtonForwardFtp.Enabled = false;
			this.ButtonForwardFtp.Image = ((System.Drawing.Image)(resources.GetObject("ButtonForwardFtp.Image")));
			this.ButtonForwardFtp.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.ButtonForwardFtp.Name = "ButtonForwardFtp";
			this.ButtonForwardFtp.Size = new System.Drawing.Size(23, 22);
			this.ButtonForwardFtp.Text = "Forward";
			this.ButtonForwardFtp.Click += new System.EventHandler(this.ButtonForwardFtp_Click);
			// 
			// DirectoryBoxFtp
			// 
			this.DirectoryBoxFtp.Name = "DirectoryBoxFtp";
			this.DirectoryBoxFtp.Size = new System.Drawing.Size(140, 25);
			this.DirectoryBoxFtp.KeyDown += new System.Windows.Forms.KeyEventHandler(this.DirectoryBox_KeyDown);
			// 
			// ButtonRefreshFtp
			// 
			this.ButtonRefreshFtp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.ButtonRefreshFtp.Image = ((System.Drawing.Image)(resources.GetObject("ButtonRefreshFtp.Image")));
			this.ButtonRefreshFtp.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.ButtonRefreshFtp.Name = "ButtonRefreshFtp";
			this.ButtonRefreshFtp.Size = new System.Drawing.Size(23, 22);
			this.ButtonRefreshFtp.Text = "Refresh";
			this.ButtonRefreshFtp.Click += new System.EventHandler(this.ButtonRefresh_Click);
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
			// 
			// ButtonTrackFtp
			// 
			this.ButtonTrackFtp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.ButtonTrackFtp.Image = ((System.Drawing.Image)(resources.GetObject("ButtonTrackFtp.Image")));
			this.ButtonTrackFtp.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.ButtonTrackFtp.Name = "ButtonTrackFtp";
			this.ButtonTrackFtp.Size = new System.Drawing.Size(23, 22);
			this.ButtonTrackFtp.Text = "Track";
			this.ButtonTrackFtp.Click += new System.EventHandler(this.ButtonTrack_Click);
			// 
			// FileViewFtp
			// 
			this.FileViewFtp.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.FileViewFtp.Location = new System.Drawing.Point(0, 28);
			this.FileViewFtp.Name = "FileViewFtp";
			this.FileViewFtp.Size = new System.Drawing.Size(307, 386);
			this.FileViewFtp.TabIndex = 1;
			this.FileViewFtp.UseCompatibleStateImageBehavior = false;
			this.FileViewFtp.ItemActivate += new System.EventHandler(this.FileView_ItemActivate);
			// 
			// statusStrip1
			// 
			this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.StatusLabel});
			this.statusStrip1.Location = new System.Drawing.Point(0, 420);
			this.statusStrip1.Name = "statusStrip1";
			this.statusStrip1.Size = new System.Drawing.Size(621, 22);
			this.statusStrip1.TabIndex = 2;
			this.statusStrip1.Text = "statusStrip1";
			// 
			// StatusLabel
			// 
			this.StatusLabel.Name = "StatusLabel";
			this.StatusLabel.Size = new System.Drawing.Size(0, 17);
			// 
			// Container
			// 
			this.Container.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.Container.Location = new System.Drawing.Point(0, 0);
			this.Container.Name = "Container";
			// 
			// Container.Panel1
			// 
			this.Container.Panel1.Controls.Add(this.toolStrip1);
			this.Container.Panel1.Controls.Add(this.FileViewFtp);
			// 
			// Container.Panel2
			// 
			this.Container.Panel2.Controls.Add(this.FileViewLocal);
			this.Container.Panel2.Controls.Add(this.toolStrip2);
			this.Container.Size = new System.Drawing.Size(621, 417);
			this.Container.SplitterDistance = 310;
			this.Container.TabIndex = 3;
			// 
			// FileViewLocal
			// 
			this.FileViewLocal.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.FileViewLocal.Location = new System.Drawing.Point(4, 29);
			this.FileViewLocal.Name = "FileViewLocal";
			this.FileViewLocal.Size = new System.Drawing.Size(292, 385);
			this.FileViewLocal.TabIndex = 1;
			this.FileViewLocal.UseCompatibleStateImageBehavior = false;
			this.FileViewLocal.ItemActivate += new System.EventHandler(this.FileViewLocal_ItemActivate);
			// 
			// toolStrip2
			// 
			this.toolStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ButtonBackLocal,
            this.ButtonForwardLocal,
            this.ButtonParentLocal,
            this.DirectoryBoxLocal,
            this.ButtonRefreshLocal,
            this.logoutButton});
			this.toolStrip2.Location = new System.Drawing.Point(0, 0);
			this.toolStrip2.Name = "toolStrip2";
			this.toolStrip2.Size = new System.Drawing.Size(307, 25);
			this.toolStrip2.Stretch = true;
			this.toolStrip2.TabIndex = 0;
			this.toolStrip2.Text = "toolStrip2";
			// 
			// ButtonBackLocal
			// 
			this.ButtonBackLocal.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.ButtonBackLocal.Enabled = false;
			this.ButtonBackLocal.Image = ((System.Drawing.Image)(resources.GetObject("ButtonBackLocal.Image")));
			this.ButtonBackLocal.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.ButtonBackLocal.Name = "ButtonBackLocal";
			this.ButtonBackLocal.Size = new System.Drawing.Size(23, 22);
			this.ButtonBackLocal.Text = "Back";
			this.ButtonBackLocal.Click += new System.EventHandler(this.ButtonBackLocal_Click);
			// 
			// ButtonForwardLocal
			// 
			this.ButtonForwardLocal.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.ButtonForwardLocal.Enabled = false;
			this.ButtonForwardLocal.Image = ((System.Drawing.Image)(resources.GetObject("ButtonForwardLocal.Image")));
			this.ButtonForwardLocal.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.ButtonForwardLocal.Name = "ButtonForwardLocal";
			this.ButtonForwardLocal.Size = new System.Drawing.Size(23, 22);
			this.ButtonForwardLocal.Text = "Forward";
			this.ButtonForwardLocal.Click += new System.EventHandler(this.ButtonForwardLocal_Click);
			// 
			// ButtonParentLocal
			// 
			this.ButtonParentLocal.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.ButtonParentLocal.Image = ((System.Drawing.Image)(resources.GetObject("ButtonParentLocal.Image")));
			this.ButtonParentLocal.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.ButtonParentLocal.Name = "ButtonParentLocal";
			this.ButtonParentLocal.Size = new System.Drawing.Size(23, 22);
			this.ButtonParentLocal.Text = "Parent";
			this.ButtonParentLocal.Click += new System.EventHandler(this.ButtonParentLocal_Click);
			// 
			// DirectoryBoxLocal
			// 
			this.DirectoryBoxLocal.Dock = System.Windows.Forms.DockStyle.Fill;
			this.DirectoryBoxLocal.Name = "DirectoryBoxLocal";
			this.DirectoryBoxLocal.Size = new System.Drawing.Size(149, 25);
			this.DirectoryBoxLocal.KeyDown += new System.Windows.Forms.KeyEventHandler(this.DirectoryBoxLocal_KeyDown);
			// 
			// ButtonRefreshLocal
			// 
			this.ButtonRefreshLocal.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.ButtonRefreshLocal.Image = ((System.Drawing.Image)(resources.GetObject("ButtonRefreshLocal.Image")));
			this.ButtonRefreshLocal.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.ButtonRefreshLocal.Name = "ButtonRefreshLocal";
			this.ButtonRefreshLocal.Size = new System.Drawing.Size(23, 22);
			this.ButtonRefreshLocal.Text = "Refresh";
			this.ButtonRefreshLocal.Click += new System.EventHandler(this.ButtonRefreshLocal_Click);
			// 
			// logoutButton
			// 
			this.logoutButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.logoutButton.Image = ((System.Drawing.Image)(resources.GetObject("logoutButton.Image")));
			this.logoutButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.logoutButton.Name = "logoutButton";
			this.logoutButton.Size = new System.Drawing.Size(23, 22);
			this.logoutButton.Text = "Log Out";
			this.logoutButton.Click += new System.EventHandler(this.ButtonLogout_Click);
			// 
			// FtpForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(621, 442);
			this.Controls.Add(this.Container);
			this.Controls.Add(this.statusStrip1);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "FtpForm";
			this.Text = "Browser";
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FtpForm_Closed);
			this.toolStrip1.ResumeLayout(false);
			this.toolStrip1.PerformLayout();
			this.statusStrip1.ResumeLayout(false);
			this.statusStrip1.PerformLayout();
			this.Container.Panel1.ResumeLayout(false);
			this.Container.Panel1.PerformLayout();
			this.Container.Panel2.ResumeLayout(false);
			this.Container.Panel2.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.Container)).EndInit();
			this.Container.ResumeLayout(false);
			this.toolStrip2.ResumeLayout(false);
			this.toolStrip2.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
