using System;
using System.Xml;
using System.Xml.XPath;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Diagnostics;
using System.Windows.Forms;


namespace AlvoDor.Ftp
{
    /// <summary>
    /// All state is static, so one server session and one history are shared by the whole add-on.
    /// </summary>
    internal class FtpClient
    {

        // Status indicates whether a user is logged into the client or not
        // This should always be true iff Server, Username, and Password !=  null
        public static bool LoggedIn = false;
        public static bool LastOperation = false;

        private const string LogName = "log.xml";
       
        // Server credentials
        private static string Server;
        private static string Username;
        private static string Password;

        // A representation of the current working directory
        private static Directory WorkingDir;

        // History can be traveled backwards
        // If you go back in history, you can always forward
        private static Stack<Directory> History = new Stack<Directory>();
        private static Stack<Directory> Future = new Stack<Directory>();

        // Necessary to confirm when we are connecting to a server for the first time
        private static Boolean First = true;

        // The raw output from the last connection to the server
        private static string LastOutput;

        // ==============================
        // PACKAGE METHODS (PUBLIC)
        // ==============================

        public static bool IsLoggedIn()
        {
            return LoggedIn;
        }

        public static Directory GetWorkingDirectory()
        {
            return WorkingDir;
        }

        // Attempts to connect to the remote server
        // and fetch the files that should be visible initially
        public static bool Login(string server, string username, string password)
        {
            // We're already logged in to an FTP client; no need to login par deux
            if (LoggedIn)
            {
                return true;
            }

            string dir = Package.ApplicationDirectory;
            if (!System.IO.Directory.Exists(dir))
            {
                System.IO.Directory.CreateDirectory(dir);
            }

            // Update server credentials
            Server = server;
            Username = username;
            Password = password;

            // Attempt change directory with list
            LoggedIn = ListFiles("");

            // Always returns true, even when the first listing failed; callers must check LoggedIn
            // to tell whether the sign-in worked.
            return true;
        }

        public static void Logout()
        {
            LoggedIn = false;
            Server = null;
            Username = null;
            Password = null;
            // The next sign-in may be to another server, so this one's folders are forgotten.
            WorkingDir = null;
            History.Clear();
            Future.Clear();
        }

        public static bool HasHistory()
        {
            return History.Count > 0;
        }

        public static bool HasFuture()
        {
            return Future.Count > 0;
        }

        /// <summary>
        /// Callers should check HasHistory first, because popping an empty stack throws.
        /// </summary>
        public static void Back()
        {
            Future.Push(WorkingDir);
            WorkingDir = History.Pop();
        }

        /// <summary>
        /// Callers should check HasFuture first, because popping an empty stack throws.
        /// </summary>
        public static void Forward()
        {
            History.Push(WorkingDir);
            WorkingDir = Future.Pop();
        }

        public static void ChangeDirectory(string directory)
        {
            // A new navigation drops the forward history, just as a browser does after going back
            // and then elsewhere.
            Future.Clear();
            ListFiles(directory);
        }

        public static void Download(string path, string name, string target)
        {
            // Download
            int downloadResult =
                Run("get " + Quote(path + "/" + name) + " " + Quote(target + "\\"));

            // Grab the log
            XPathDocument doc = new XPathDocument(
                Package.ApplicationDirectory + "\\" + LogName);
            // The tool's log elements live in this namespace, so every XPath query needs the "w"
            // prefix bound to it.
            XmlNamespaceManager ns =
                new XmlNamespaceManager(new NameTable());
            ns.AddNamespace("w", @"http://winscp.net/schema/session/1.0");
            XPathNavigator nav = doc.CreateNavigator();

            // Display any errors
            if (downloadResult != 0)
            {
                LastOperation = false;

                StringBuilder result = new StringBuilder(
                    "Error connecting to FTP server.\nYou may need to reconnect.\n\n");

                // Get the response from the last FTP operation
                foreach (XPathNavigator message in
                         nav.Select(@"//w:message", ns))
                {
                    result.Append("\t" + message.Value + "\n");
                }

                MessageBox.Show(result.ToString());
                return;
            }

            LastOperation = true;
        }

        // ==============================
        // PACKAGE METHODS (PRIVATE)
        // ==============================

        // Changes the visibile files and directories
        // Returns true iff the directory could be displayed
        public static bool ListFiles(string directory)
        {	
            int result = Run("ls " + Quote(directory));

            // Update history and the current working directory
            if (WorkingDir != null)
            {
                // The previous directory is pushed before the listing is known to succeed; a
                // failed listing takes it back below.
                History.Push(WorkingDir);
            }
            WorkingDir = new Directory();

            // First confirm the security of the unknown public key
            if (First && result != 0)
            {
                result = RunFirst("ls " + Quote(directory));
            }
            // Cleared after the first attempt whatever the outcome, so the key prompt is offered
            // only once per run.
            First = false;
            
            XPathDocument doc = new XPathDocument(
                Package.ApplicationDirectory + "\\" + LogName);
            XmlNamespaceManager ns =
                new XmlNamespaceManager(new NameTable());
            ns.AddNamespace("w", @"http://winscp.net/schema/session/1.0");
            XPathNavigator nav = doc.CreateNavigator();

            // Error
            if (result != 0)
            {
                LastOperation = false;
                // The directory shown before the failed listing stays the working one.
                WorkingDir = History.Count > 0 ? History.Pop() : null;

                StringBuilder sb = new StringBuilder(
                    "Error connecting to FTP server.\nYou may need to reconnect.\n\n");

                // Get the response from the last FTP operation
                foreach (XPathNavigator message in
                         nav.Select(@"//w:message", ns))
                {
                    sb.Append("\t" + message.Value + "\n");
                }

                MessageBox.Show(sb.ToString());
                return false;
            }

            LastOperation = true;

            // Get the name of the directory
            XPathNavigator dir =
                nav.SelectSingleNode(@"//w:destination/@value", ns);
            // The destination path reported in the log becomes the working path, so an empty
            // request lands in the server's starting folder.
            WorkingDir.Path = dir.Value;

            // Get files and directories
            XPathNodeIterator files = nav.Select(@"//w:file", ns);
            Console.WriteLine(string.Format(
                              "There are {0} files and subdirectories: ", files.Count));

            foreach (XPathNavigator file in files)
            {
                // Filename
                string name =
                    file.SelectSingleNode(@"w:filename/@value", ns).Value;

                // Is directory
                bool isDir =
                    file.SelectSingleNode(@"w:type/@value", ns).Value.Equals("d");

                // Last modified
                string mod =
                    file.SelectSingleNode(@"w:modification/@value", ns).Value;

                // Linux-style permissions
                string perms =
                    file.SelectSingleNode(@"w:permissions/@value", ns).Value;

                // Add it to the list
                WorkingDir.Files.Add(name, new File(
                                         WorkingDir.Path, name, isDir, mod, perms));
            }
            return true;
        }

        // Wraps a script argument in quotes so that it cannot break the command
        private static string Quote(string value)
        {
            // Null and empty values become no argument, so "ls" with an empty path lists the
            // default folder.
            if (string.IsNullOrEmpty(value))
            {
                return "";
            }
            // Line breaks are removed so the value cannot start a new script command, and inner
            // quotes are doubled so they stay inside the argument.
            return "\"" + value.Replace("\r", "").Replace("\n", "").Replace("\"", "\"\"") + "\"";
        }

        // Interface with the command-line FTP program
        // This makes system calls to effectively execute commands several
        // times and then close the connection
        private static int Run(string command)
        {

            // Configure the FTP executable
            Process ftp = new Process();
            // Every call starts a fresh process that opens the session, runs one command and
            // exits, so each command signs in again.
            ftp.StartInfo.FileName = Package.FtpExe;
            ftp.StartInfo.Arguments =
                "/log=\"" + Package.ApplicationDirectory
                + "\\" + LogName + "\"";
            ftp.StartInfo.UseShellExecute = false;
            ftp.StartInfo.RedirectStandardInput = true;
            ftp.StartInfo.RedirectStandardOutput = true;
            ftp.StartInfo.CreateNoWindow = true;

            ftp.Start();

            // Programmatically enter in the commands that would
            // normally be performed manually
            ftp.StandardInput.WriteLine("option batch abort");
            ftp.StandardInput.WriteLine("option confirm off");
            ftp.StandardInput.WriteLine(
                "open sftp://" + Username + "@" + Server);
            // The password is written on its own line to answer the tool's password prompt after
            // open.
            ftp.StandardInput.WriteLine(Password);
            ftp.StandardInput.WriteLine(command);
            ftp.StandardInput.Close();

            // Output is read to the end before waiting for exit, because a full redirected pipe
            // would otherwise block both processes.
            LastOutput = ftp.StandardOutput.ReadToEnd();
            ftp.WaitForExit();
            int exitCode = ftp.ExitCode;
            ftp.Dispose();
            return exitCode;
        }

        // Much like Run, but explicitly states the key fingerprint
        // so that the FTP program doesn't intercede
        private static int RunFirst(string command)
        {

            // Figure out the key fingerprint from the output of the last run
            const string Prefix = "The server's rsa2 key fingerprint is:" + "\r\n";
            // The fingerprint is taken from the line after this prefix in the last run's output;
            // -1 is returned when it cannot be found.
            int start = LastOutput == null ? -1 : LastOutput.IndexOf(Prefix);
            if (start < 0)
            {
                return -1;
            }
            string fingerprint = LastOutput.Substring(start + Prefix.Length);
            int end = fingerprint.IndexOf("\r\n");
            if (end < 0)
            {
                return -1;
            }
            fingerprint = fingerprint.Substring(0, end);

            // Let the user confirm the unknown key before trusting it
            if (MessageBox.Show(
                    "The server's key fingerprint is:\n" + fingerprint + "\n\nDo you trust this server?",
                    "Unknown server", MessageBoxButtons.YesNo) != DialogResult.Yes)
            {
                return -1;
            }

            // Configure the FTP executable
            Process ftp = new Process();
            ftp.StartInfo.FileName = Package.FtpExe;
            ftp.StartInfo.Arguments =
                "/log=\"" + Package.ApplicationDirectory + "\\" + LogName + "\"";
            ftp.StartInfo.UseShellExecute = false;
            ftp.StartInfo.RedirectStandardInput = true;
            ftp.StartInfo.RedirectStandardOutput = true;
            ftp.StartInfo.CreateNoWindow = true;

            ftp.Start();

            // Programmatically enter in the commands that would
            // normally be performed manually
            ftp.StandardInput.WriteLine("option batch abort");
            ftp.StandardInput.WriteLine("option confirm off");
            // Passing the confirmed fingerprint as the host key lets the tool accept the server
            // without prompting.
            ftp.StandardInput.WriteLine("open sftp://" + Username
                                        + "@" + Server + " -hostkey=\"" + fingerprint + "\"");
            ftp.StandardInput.WriteLine(Password);
            ftp.StandardInput.WriteLine(command);
            ftp.StandardInput.Close();

            ftp.StandardOutput.ReadToEnd();
            ftp.WaitForExit();
            int exitCode = ftp.ExitCode;
            ftp.Dispose();
            return exitCode;

        }
    }
}
