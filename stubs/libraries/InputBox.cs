// Replacement for the Basic4ppc ControlsExDevice library: the modal input box, on Windows Forms.
using System.Drawing;
using System.Windows.Forms;

namespace ControlsExDevice
{
	public class InputBox
	{
		// Shows prompt and title with a text box holding the default text; returns the text on OK, "" on cancel.
		// x and y place the dialog; -1 centres it on the screen.
		public string Show(string prompt, string title, string defaultText, int x, int y)
		{
			using (Form form = new Form())
			{
				Label label = new Label() { Text = prompt, Left = 8, Top = 8, Width = 220, Height = 40 };
				TextBox box = new TextBox() { Text = defaultText, Left = 8, Top = 52, Width = 220 };
				Button ok = new Button() { Text = "OK", DialogResult = DialogResult.OK, Left = 70, Top = 82, Width = 75 };
				Button cancel = new Button() { Text = "Cancel", DialogResult = DialogResult.Cancel, Left = 153, Top = 82, Width = 75 };
				form.Text = title;
				form.ClientSize = new Size(236, 114);
				form.FormBorderStyle = FormBorderStyle.FixedDialog;
				form.StartPosition = x < 0 || y < 0 ? FormStartPosition.CenterScreen : FormStartPosition.Manual;
				form.Location = new Point(x, y);
				form.Controls.AddRange(new Control[] { label, box, ok, cancel });
				form.AcceptButton = ok;
				form.CancelButton = cancel;
				return form.ShowDialog() == DialogResult.OK ? box.Text : "";
			}
		}
	}
}
