/*
 * Stores three strings and passes them, in constructor order, to FtpClient.Download when Run
 * executes.
 */
using System;


namespace AlvoDor.Ftp {
    public class Download : Runnable {
        private readonly String Path;
        /// <summary>
        /// Only Name is readable from outside the class.
        /// </summary>
        public   readonly String Name;
        private readonly String Target;

        public Download(String path, String name, String target) {
            this.Path   = path;
            this.Name   = name;
            this.Target = target;
        }

        public void Run() {
            FtpClient.Download(Path, Name, Target);
        }
    }
}
