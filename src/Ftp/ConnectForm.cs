using System.Drawing;
using System.Windows.Forms;

namespace AlvoDor.Ftp
{
	/// <summary>
	/// Asks for the server (host or host:port), the user name and the password; Connect closes it
	/// with DialogResult.OK.
	/// </summary>
	public class ConnectForm : Form
	{
		private readonly TextBox ServerBox = new TextBox { Width = 180 };
		private readonly TextBox UsernameBox = new TextBox { Width = 180 };
		/// <summary>
		/// The password is masked as it is typed.
		/// </summary>
		private readonly TextBox PasswordBox = new TextBox { Width = 180, UseSystemPasswordChar = true };

		public ConnectForm()
		{
			Text = "Connect";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterScreen;
			ClientSize = new Size(290, 130);
			// Two columns fill row by row, so each label sits beside its box. The boxes also keep
			// this order (server, user, password) when the tests look them up by index.
			var layout = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2 };
			layout.Controls.Add(new Label { Text = "Server", AutoSize = true });
			layout.Controls.Add(ServerBox);
			layout.Controls.Add(new Label { Text = "User name", AutoSize = true });
			layout.Controls.Add(UsernameBox);
			layout.Controls.Add(new Label { Text = "Password", AutoSize = true });
			layout.Controls.Add(PasswordBox);
			// Both buttons close the dialog with their DialogResult when it is shown modally.
			var connect = new Button { Text = "Connect", DialogResult = DialogResult.OK };
			var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
			layout.Controls.Add(connect);
			layout.Controls.Add(cancel);
			Controls.Add(layout);
			// Enter acts as Connect and Esc as Cancel.
			AcceptButton = connect;
			CancelButton = cancel;
		}

		public string Server()
		{
			return ServerBox.Text;
		}

		public string Username()
		{
			return UsernameBox.Text;
		}

		public string Password()
		{
			return PasswordBox.Text;
		}
	}
}
