using System.Drawing;
using System.Windows.Forms;

namespace AlvoDor.Ftp
{
	/// <summary>
	/// Says that a connection is being made; FtpForm shows and hides it.
	/// </summary>
	public class ConnectingDialog : Form
	{
		public ConnectingDialog()
		{
			Text = "Connecting";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterScreen;
			ControlBox = false;
			ClientSize = new Size(240, 60);
			Controls.Add(new Label { Text = "Connecting to the server...", Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter });
		}
	}
}
