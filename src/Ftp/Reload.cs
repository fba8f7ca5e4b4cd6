/*
 * Remembers a directory and, when Run is called, passes it to FtpClient.ChangeDirectory.
 */
using System;


namespace AlvoDor.Ftp {
    public class Reload : Runnable {
        private readonly String Directory;

        public Reload(String dir) {
            this.Directory = dir;
        }

        public void Run() {
            FtpClient.ChangeDirectory(this.Directory);
        }
    }
}
