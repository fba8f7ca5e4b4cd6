using System;
using System.Windows.Forms;
using AlvoDor.Ftp;

namespace AlvoDor
{
    static class Program
    {
        /// <summary>
        /// Opens the browser in the format named by the first argument (LOCAL, REMOTE or BOTH;
        /// BOTH when none is given) and runs until its last window has closed.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            FtpFormFormat format = args.Length > 0 ? (FtpFormFormat)Enum.Parse(typeof(FtpFormFormat), args[0], true) : FtpFormFormat.BOTH;
            Application.EnableVisualStyles();
            // Under Mono a list view still handles the mouse after a double-click has closed its
            // window; such errors are written out and the program goes on, as a user may choose
            // on Windows.
            Application.ThreadException += (sender, e) => Console.WriteLine(e.Exception);
            FtpForm browser = new FtpForm(format);
            browser.FormClosed += LastWindowClosed;
            browser.Show();
            Application.Run();
        }

        // A RunningDialog that the browser opened before closing keeps the program going until it
        // closes too.
        private static void LastWindowClosed(object sender, FormClosedEventArgs e)
        {
            foreach (Form form in Application.OpenForms)
            {
                if (form != sender && form.Visible)
                {
                    form.FormClosed += LastWindowClosed;
                    return;
                }
            }
            Application.ExitThread();
        }
    }
}
