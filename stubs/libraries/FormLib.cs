// Replacement for the Basic4ppc FormLib library: context menus on a form's controls, on Windows Forms.
using System;
using System.Windows.Forms;

namespace FormLib
{
	public class FormLib
	{
		public FormLib(Form form, object program) { }

		public void AddContextMenu(Control control, System.Windows.Forms.ContextMenu menu)
		{
			control.ContextMenu = menu;
		}
	}

	public class ContextMenu
	{
		public System.Windows.Forms.ContextMenu Value = new System.Windows.Forms.ContextMenu();
		public int SelectedIndex = -1;
		public event EventHandler Click;

		// Adds an item; clicking it sets SelectedIndex to its place and raises Click.
		public void AddItem(string text)
		{
			int index = Value.MenuItems.Count;
			Value.MenuItems.Add(text, delegate { SelectedIndex = index; if (Click != null) Click(this, EventArgs.Empty); });
		}
	}
}
