/*
 * Captures a server and credentials at construction and, when Run is called, hands them unchanged
 * to FtpClient.Login, so the login happens only then.
 */
using System;


namespace AlvoDor.Ftp {
    public class Connect : Runnable {
        private readonly String Server;
        private readonly String Username;
        private readonly String Password;

        public Connect(String server, String user, String pass) {
            this.Server = server;
            this.Username = user;
            this.Password = pass;
        }

        public void Run() {
            FtpClient.Login(this.Server, this.Username, this.Password);
        }
    }
}
