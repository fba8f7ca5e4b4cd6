using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
namespace AlvoDor.Ftp
{
    /// <summary>
    /// Represents a tracker for files.
    /// </summary>
    public class SpiceTracker
    {
        /// <summary>
        /// The files to track.
        /// </summary>
        public static List<File> FilesToTrack= new List<File>();
        /// <summary>
        /// Tracks a file, and will check for updates.
        /// </summary>
        /// <param name="file">The file to track.</param>
        public static void TrackFile(File file)
        {
            FilesToTrack.Add(file);
        }
        /// <summary>
        /// Untracks all tracked files.
        /// </summary>
        public static void UntrackAll()
        {
            // Iterates over a copy because UntrackFile removes entries from FilesToTrack, which
            // would invalidate an enumerator over the live list.
            foreach (File f in new List<File>(FilesToTrack))
            {
                UntrackFile(f);
            }
            FilesToTrack.Clear();
        }
        /// <summary>
        /// Untracks a single file.
        /// </summary>
        /// <param name="file">The file to untrack.</param>
        public static void UntrackFile(File file)
        {
            if (FilesToTrack.Contains(file))
            {
                FilesToTrack.Remove(file);
            }
            // The local copy is deleted even when the file was not in the list, so this also
            // clears a stale download.
            if (System.IO.File.Exists(Package.ApplicationDirectory + "\\" + file.Name))
                System.IO.File.Delete(Package.ApplicationDirectory + "\\" + file.Name);
        }
        /// <summary>
        /// Checks the server for updates to the list of tracked files.
        /// </summary>
        public static bool CheckForUpdates()
        {
            // Returns false without a message when not logged in, so callers cannot tell this from
            // "nothing changed".
            if (!FtpClient.IsLoggedIn())
            {
                return false;
            }
            bool trigger = false;
            // Caches one listing per remote path, so several tracked files in the same folder cost
            // a single ListFiles call.
            Dictionary<string, Directory> directories = new Dictionary<string, Directory>();
            // Iterates over a copy because a fetched file's entry is replaced by the server's File.
            foreach (File file in new List<File>(FilesToTrack))
            {
                Directory dir = null;
                if (directories.ContainsKey(file.Path)){
                    dir = directories[file.Path];
                }
                else
                {
                    // ListFiles changes the client's working directory, and GetWorkingDirectory
                    // must follow it to read that listing; a folder that cannot be listed counts
                    // as empty.
                    dir = FtpClient.ListFiles(file.Path) ? FtpClient.GetWorkingDirectory() : new Directory();
                    directories.Add(file.Path, dir);
                }
                // Files missing on the server are skipped, not untracked; any differing Modified
                // value, older or newer, counts as an update.
                if(dir.Files.ContainsKey(file.Name))
                if (!dir.Files[file.Name].Modified.Equals(file.Modified))
                {
                    trigger = true;
                    FtpClient.Download(file.Path, file.Name, Package.ApplicationDirectory);
                    if(FtpClient.LastOperation) FilesToTrack[FilesToTrack.IndexOf(file)] = dir.Files[file.Name];
                    // The engine only runs when the download reported success through
                    // LastOperation.
                    if(FtpClient.LastOperation) RunOnFile(Package.ApplicationDirectory + "\\" + file.Name);
                }
            }
            // The message box is shown on every check with no change, so calling this from a timer
            // will keep raising dialogs.
            if (!trigger)
            {
                MessageBox.Show("No tracked files where updated.");
            }
            return trigger;
        }
        /// <summary>
        /// Runs all tracked files.
        /// </summary>
        public static void RunTrackedFiles()
        {
            foreach (File file in FilesToTrack)
            {
                // Downloads every tracked file without comparing Modified, unlike CheckForUpdates.
                FtpClient.Download(file.Path, file.Name, Package.ApplicationDirectory);
                if (FtpClient.LastOperation) RunOnFile(Package.ApplicationDirectory + "\\" + file.Name);
            }
        }
        /// <summary>
        /// Run on file.
        /// </summary>
        /// <param name="name">The file name.</param>
        private static void RunOnFile(string name)
        {
            Package.RunEngine(name, null, null, true, false, false, false);
        }
    }
}
