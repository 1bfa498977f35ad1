// Stand-in for the Basic4ppc Hardware library, which drives a Pocket PC device (backlight, on-screen
// keyboard, Today screen). There is no such device here: it keeps what it is told so the callers run.
using System.Windows.Forms;

namespace System
{
	public class Hardware
	{
		public bool SIPEnabled;
		public bool BackLight;

		public void GCCollect() { GC.Collect(); }
		public void BackLightOn() { BackLight = true; }
		public void BackLightNormal() { BackLight = false; }

		// The Today screen covers the program: here its open windows are hidden.
		public void ShowTodayScreen()
		{
			foreach (Form form in new System.Collections.ArrayList(Application.OpenForms)) form.Hide();
		}
	}
}
