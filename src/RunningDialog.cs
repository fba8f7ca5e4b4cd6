using System;
using System.Drawing;
using System.Windows.Forms;

namespace AlvoDor
{
    /// <summary>
    /// Runs the engine on a file on a PauseableWorker, shows its progress and closes when the run
    /// ends.
    /// </summary>
    public class RunningDialog : Form, Updateable
    {
        private readonly PauseableWorker Worker = new PauseableWorker();
        private readonly ProgressBar Progress = new ProgressBar { Dock = DockStyle.Top };

        public RunningDialog()
        {
            Text = "Running simulation";
            ClientSize = new Size(330, 60);
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Fill };
            buttons.Controls.Add(NewButton("Pause", (s, e) => Worker.Pause()));
            buttons.Controls.Add(NewButton("Resume", (s, e) => Worker.Resume()));
            buttons.Controls.Add(NewButton("Stop", (s, e) => Worker.CancelAsync()));
            buttons.Controls.Add(NewButton("Kill", (s, e) => Worker.Kill()));
            Controls.Add(buttons);
            Controls.Add(Progress);
            Worker.DoWork += (s, e) => Package.RunEngine((string)e.Argument, Worker, this, Package.OpenPlotter, Package.ShowRaw);
            Worker.RunWorkerCompleted += (s, e) =>
            {
                Package.DeleteProgressFile();
                Close();
            };
        }

        private static Button NewButton(string text, EventHandler click)
        {
            var button = new Button { Text = text };
            button.Click += click;
            return button;
        }

        public void RunOnFile(string file)
        {
            // The worker reports through Update, which needs the handle to reach this thread.
            if (!IsHandleCreated)
                CreateHandle();
            Worker.RunWorkerAsync(file);
        }

        /// <summary>
        /// Shows a progress from Package.UpdateProgress: 0 to 100 on the bar; -1 (not known yet) and
        /// -2 (no readable number) as a bar that only moves.
        /// </summary>
        public void Update(object o)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<object>(Update), o);
                return;
            }
            int progress = (int)o;
            Progress.Style = progress < 0 ? ProgressBarStyle.Marquee : ProgressBarStyle.Blocks;
            if (progress >= 0)
                Progress.Value = Math.Min(progress, 100);
        }
    }
}
