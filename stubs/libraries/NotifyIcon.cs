// Replacement for the Basic4ppc NotifyIcon library: the tray icon, on Windows Forms.
using System;
using System.Drawing;

namespace NotifyIconNS
{
	public class NotifyIcon
	{
		public event EventHandler Click;
		System.Windows.Forms.NotifyIcon icon;

		// Shows the icon in the tray; clicking it raises Click.
		public void Add()
		{
			icon = new System.Windows.Forms.NotifyIcon() { Icon = SystemIcons.Application, Text = "Chosa", Visible = true };
			icon.Click += delegate { if (Click != null) Click(this, EventArgs.Empty); };
		}
	}
}
