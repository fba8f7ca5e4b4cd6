using System.Drawing;
using System.Windows.Forms;

namespace AlvoDor
{
    /// <summary>
    /// Shows the output of an engine run that ended with an error.
    /// </summary>
    public class ErrorDialog : Form
    {
        public ErrorDialog()
        {
            Text = "SPICE Engine Error";
            ClientSize = new Size(560, 320);
            var close = new Button { Text = "Close", Dock = DockStyle.Bottom, DialogResult = DialogResult.OK };
            Controls.Add(new TextBox { Text = Package.SpiceEngineOutput, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, Dock = DockStyle.Fill });
            Controls.Add(close);
            AcceptButton = close;
        }
    }
}
