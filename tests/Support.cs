using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using AlvoDor.Ftp;
using Directory = System.IO.Directory;
using File = System.IO.File;
using Xunit;

// The program's state is static (Package, FtpClient, SpiceTracker), so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AlvoDor.Tests
{
    /// <summary>
    /// What the tests share: the install folder, the SFTP test server (stubs/sftp-server), netlists,
    /// the viewers' logs, and driving the program's windows as a user would.
    /// </summary>
    static class Env
    {
        public const string Server = "127.0.0.1:2222", User = "tortetix", Password = "tortetix", Home = "/home/tortetix";
        public static readonly string Install = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/') + "/";
        public const string Rc = "rc test\nV1 in 0 PULSE(0 1 0 1u 1u 1m 2m)\nR1 in out 1k\nC1 out 0 1u\n.tran 10u 4m\n.end\n";
        public const string Slow = "slow test\nV1 in 0 SIN(0 1 1k)\nR1 in out 1k\nC1 out 0 1u\n.tran 1n 1 0 1n\n.end\n";

        static Env()
        {
            // xunit's AppDomain names its base folder without the trailing '/' that the program's
            // has, so the paths Package builds from it are put right here.
            string bare = Install.TrimEnd('/');
            foreach (FieldInfo field in typeof(Package).GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            {
                var value = field.GetValue(null) as string;
                if (value != null && value.StartsWith(bare) && !value.StartsWith(Install))
                    field.SetValue(null, Install + value.Substring(bare.Length));
            }
            Package.SpiceEngine = Package.SpiceNgExe;
            Package.OpenPlotter = true;
            Package.ShowRaw = false;
        }

        /// <summary>A fresh folder named as the program names folders, with a backslash.</summary>
        public static string Folder(string parent, string name)
        {
            string dir = parent + "\\" + name;
            if (Directory.Exists(dir))
                Directory.Delete(dir, true);
            Directory.CreateDirectory(dir);
            return dir;
        }

        public static string Write(string dir, string name, string text)
        {
            File.WriteAllText(dir + "\\" + name, text);
            return dir + "\\" + name;
        }

        public static object Get(object target, string field)
        {
            return target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
        }

        public static void Call(object target, string method, params object[] args)
        {
            target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, args);
        }

        /// <summary>Selects the named items of a list and double-clicks them.</summary>
        public static void Activate(Form form, string list, params string[] names)
        {
            var view = (ListView)Get(form, list);
            foreach (ListViewItem item in view.Items)
                item.Selected = names.Contains(item.Text);
            Call(form, list == "FileViewFtp" ? "FileView_ItemActivate" : "FileViewLocal_ItemActivate", null, EventArgs.Empty);
        }

        public static string[] Names(Form form, string list)
        {
            return ((ListView)Get(form, list)).Items.Cast<ListViewItem>().Select(item => item.Text).ToArray();
        }

        /// <summary>Lets the windows work until the condition holds.</summary>
        public static void WaitFor(Func<bool> condition, string what)
        {
            DateTime end = DateTime.Now.AddSeconds(60);
            while (!condition())
            {
                Assert.True(DateTime.Now < end, "Timed out waiting for " + what);
                Application.DoEvents();
                Thread.Sleep(50);
            }
        }

        /// <summary>
        /// Acts on the first window of the named type that opens, from a timer on this thread, and
        /// collects what it says (a message box's text, or the text of its first box).
        /// </summary>
        public static List<string> OnWindow(string type, Action<Form> act)
        {
            var said = new List<string>();
            var timer = new System.Windows.Forms.Timer { Interval = 100 };
            Timers.Add(timer);
            timer.Tick += (s, e) =>
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                {
                    if (form.GetType().Name != type || !form.Visible || !timer.Enabled)
                        continue;
                    timer.Stop();
                    FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
                    TextBox box = form.Controls.OfType<TextBox>().FirstOrDefault();
                    said.Add(text != null ? (string)text.GetValue(form) : box != null ? box.Text : form.Text);
                    act(form);
                }
            };
            timer.Start();
            return said;
        }

        public static List<string> Answer(DialogResult result)
        {
            return OnWindow("MessageBoxForm", box => box.DialogResult = result);
        }

        public static string Log(string viewer)
        {
            string log = Install + viewer + ".log";
            return File.Exists(log) ? File.ReadAllText(log) : "";
        }

        private static readonly List<System.Windows.Forms.Timer> Timers = new List<System.Windows.Forms.Timer>();

        /// <summary>Starts a test: no window watched for an earlier test, no viewer logs.</summary>
        public static void Begin()
        {
            Timers.ForEach(timer => timer.Stop());
            Timers.Clear();
            ClearLogs();
        }

        public static void ClearLogs()
        {
            File.Delete(Install + "TorteTixText.log");
            File.Delete(Install + "TorteTixPlotter.log");
        }

        public static void WaitForLog(string viewer, string text)
        {
            WaitFor(() => Log(viewer).Contains(text), viewer + " to show " + text);
        }

        /// <summary>Trusts the test server's host key, as a user who once answered Yes has.</summary>
        public static void TrustServer()
        {
            File.WriteAllText(Install + "WinSCP/known_hosts", "[127.0.0.1]:2222 " + File.ReadAllText("/var/lib/tortetix-sftp/host_rsa.pub"));
        }

        /// <summary>Signs in afresh, so that the remote side starts in the starting folder.</summary>
        public static void SignIn()
        {
            TrustServer();
            FtpClient.Logout();
            new Connect(Server, User, Password).Run();
            Assert.True(FtpClient.IsLoggedIn());
        }

        public static FtpForm Show(FtpFormFormat format)
        {
            var form = new FtpForm(format);
            form.Show();
            return form;
        }
    }
}
