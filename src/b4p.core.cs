/*
 * Runs a program whose variables are all kept as text: its controls, settings and state are public
 * fields of one b4p instance, and its subs are delegates stored by name in htSubs. Main builds
 * that instance, whose constructor records the base folder and points Other and
 * CEnhancedObject.program at it before initialize() runs. Only then is the sub under
 * "__main_app_start" called, and the message loop runs on __main_frmmain. Run, Event and Selection
 * turn names into calls through htSubs, so a control's event reaches the sub keyed
 * "<control>_<event>", and numbers go through the invariant culture.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using Dbasic.EnhancedControls;

namespace Dbasic
{
	/// <summary>
	/// Sub signatures by argument count, from none to three string arguments, each returning a
	/// string; Main casts the start sub to del0, so that entry must take no argument.
	/// </summary>
	public delegate string del0();
	public delegate string del1(string a);
	public delegate string del2(string a, string b);
	public delegate string del3(string a, string b, string c);

	// The core of the program: its controls, globals and runtime members; initialize() and the subs are in the other files.
	public partial class b4p
	{
		/// <summary>
		/// Windows Forms expects the UI thread in a single-threaded apartment, which dialogs and
		/// the clipboard rely on.
		/// </summary>
		[STAThread]
		static void Main(string[] args)
		{
			b4p program = new b4p();
			// "device" starts the Pocket PC build, on the Hardware and NotifyIcon stand-ins.
			if (args.Length > 0 && args[0] == "device") program.cPPC = "true";
			((del0)program.htSubs["__main_app_start"])();
			// Blocks until __main_frmmain closes; closing any other form does not end the loop.
			Application.Run(program.__main_frmmain);
		}

		public b4p()
		{
			// Trimming the trailing separator lets paths be built as b4pdir plus a separator plus
			// a name without doubling the separator.
			b4pdir = AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar);
			// Other and CEnhancedObject.program are set before initialize(), so both are in place
			// while it runs.
			Other = new Other(this);
			CEnhancedObject.program = this;
			initialize();
		}

		/// <summary>
		/// With the invariant culture the decimal mark is always '.', whatever the device locale,
		/// so "3.5" parses and prints the same everywhere.
		/// </summary>
		public CultureInfo cul = CultureInfo.InvariantCulture;
		public Hashtable htControls = new Hashtable(), htSubs = new Hashtable(), htStreams = new Hashtable();
		public Other Other;
		public string cPPC = "false", b4pdir, icon, dateFormat, timeFormat;
		public int screenX, screenY;
		public Color transColor = Color.Black;
		public SolidBrush foreBrush = new SolidBrush(Color.Black);
		public Exception lastError;
		public string[] localVars;
		public int err__main_drawdssimage, err__main_downloadfile;
		public CEnhancedForm mainForm;

		// Runs the sub registered under this name, if there is one.
		public string Run(string sub, params string[] args)
		{
			// A name with no sub gives null, and the result is "" rather than an error.
			// DynamicInvoke checks arguments only at run time: a count that does not match the
			// sub's delegate throws TargetParameterCountException, and an exception inside the sub
			// arrives wrapped in TargetInvocationException.
			Delegate d = (Delegate)htSubs[sub];
			return d == null ? "" : (string)d.DynamicInvoke(args);
		}

		/// <summary>
		/// The key is built each time the event fires, e.g. name "buttok" with evt "click" runs
		/// "buttok_click". Sender and event arguments are dropped.
		/// </summary>
		public EventHandler Event(string name, string evt) { return delegate { Run(name + "_" + evt); }; }

		// A list's selection change runs "<name>_selectionchanged" with the index and the item's text.
		public EventHandler Selection(string name, ListControl list, IList items)
		{
			// SelectedIndex is read when the event fires. An index of -1 (nothing selected) sends
			// "-1" and "" instead of reading items[-1], which would throw. Index 2 sends "2" and
			// items[2].ToString().
			return delegate { Run(name + "_selectionchanged", list.SelectedIndex.ToString(cul), list.SelectedIndex < 0 ? "" : items[list.SelectedIndex].ToString()); };
		}

		// Names the sub and the error; the user may continue or quit.
		public void ShowError(Exception e, string sub)
		{
			// The prefix is shown in module form, e.g. "__main_app_start" appears as
			// "main.app_start". No ends the process at once with exit code 1; Yes returns to the
			// caller.
			if (MessageBox.Show("An error occurred in sub " + sub.Replace("__main_", "main.") + ".\r\n" + e.Message + "\r\nContinue?", "Chosa", MessageBoxButtons.YesNo, MessageBoxIcon.Hand) == DialogResult.No)
				Environment.Exit(1);
		}

		// Numbers are compared as numbers, anything else as text.
		public bool CompareEqual(string a, string b)
		{
			double x, y;
			// The numeric test applies only when both strings parse, so "1.0" equals "1", while
			// "1.0" against "abc" falls to an ordinal text compare and differs. Float style allows
			// no thousands separator, so "1,000" is compared as text. Two "NaN" strings parse yet
			// are unequal, since NaN never equals NaN.
			if (double.TryParse(a, NumberStyles.Float, cul, out x) && double.TryParse(b, NumberStyles.Float, cul, out y)) return x == y;
			return a == b;
		}

		/// <summary>
		/// Same test as CompareEqual under a second name.
		/// </summary>
		public bool LCompareEqual(string a, string b) { return CompareEqual(a, b); }

		public ArrayList __main_alfiles;
		public CEnhancedButton __main_buttgetzt;
		public CEnhancedCheckBox __main_chkgrid, __main_chkinvert;
		public CEnhancedCombo __main_cmblast, __main_cmblut, __main_cmbobjgroup, __main_cmbscaling;
		public CEnhancedForm __main_frmabout, __main_frmimage, __main_frmmain, __main_frmobjects, __main_frmoffline, __main_frmsetting;
		public CEnhancedImage __main_imgcol, __main_imginfopic, __main_imgmag, __main_imgorig, __main_imgpal, __main_imgpalinfo, __main_imgpalorig;
		public CEnhancedImageButton __main_buttobjenter, __main_buttobjinfo, __main_imagebutton119, __main_imagebutton157, __main_imagebutton162, __main_imagebutton164, __main_imagebutton171, __main_imagebutton177, __main_imgbuttdefault, __main_imgbutteqtcancel, __main_imgbuttfliph, __main_imgbuttflipv, __main_imgbuttfov, __main_imgbutthead, __main_imgbuttinfo, __main_imgbuttlupe, __main_imgbuttmainhead, __main_imgbuttneg, __main_imgbuttobject, __main_imgbuttoffline, __main_imgbuttofflineview, __main_imgbuttrd, __main_imgbuttrdok, __main_imgbuttreset, __main_imgbuttrot, __main_imgbuttscope, __main_imgbuttscopecancel, __main_imgbuttscopeok, __main_imgbuttselectcity, __main_imgbuttview, __main_imgbuttzoomdn, __main_imgbuttzoomup;
		public CEnhancedLabel __main_lababout, __main_labban, __main_label1, __main_label10, __main_label11, __main_label168, __main_label169, __main_label170, __main_label173, __main_label193, __main_label195, __main_label197, __main_label2, __main_label20, __main_label21, __main_label3, __main_label4, __main_label5, __main_label6, __main_label7, __main_label8, __main_label9, __main_labfov, __main_labinfo, __main_labpos;
		public CEnhancedListBox __main_lstfiles;
		public CEnhancedMenu __main_mnuabout, __main_mnubacklight, __main_mnudata, __main_mnudss, __main_mnuexit, __main_mnufile, __main_mnuhelp, __main_mnuimgdata, __main_mnulupe, __main_mnulupe2, __main_mnulupe4, __main_mnulupe8, __main_mnuminimize, __main_mnuobjects, __main_mnuoffline, __main_mnuregister, __main_mnusep1, __main_mnusep2, __main_mnusep3, __main_mnusetting, __main_mnushowpalette, __main_mnusourcedata, __main_mnuupdate;
		public CEnhancedNumUpDown __main_numdecdeg, __main_numdecmin, __main_numdecsec, __main_numdst, __main_numfov, __main_numradeg, __main_numramin, __main_numrasec, __main_numrotation;
		public CEnhancedPanel __main_paninfo, __main_panmag, __main_panradec, __main_panscope;
		public CEnhancedRadioBtn __main_raddeg, __main_radmin, __main_radsec;
		public CEnhancedTable __main_tblcity, __main_tblobj;
		public CEnhancedTextBox __main_txtafov, __main_txtalt, __main_txtfocalep, __main_txtfocalln, __main_txtlat, __main_txtlong, __main_txtobjinfo, __main_txtposition, __main_txtzt;
		public CEnhancedTimer __main_timerbanner, __main_timerreg;
		public Registry.Registry __main_reg;
		public ControlsExDevice.InputBox __main_input;
		public System.Hardware __main_hard;
		public dzImage.ImageClass __main_dr, __main_drp;
		public NotifyIconNS.NotifyIcon __main_ni;
		public FormLib.FormLib __main_flb;
		public FormLib.ContextMenu __main_offline;
		public HTTP.WebRequest __main_request;
		public HTTP.WebResponse __main_response;
		public BinaryFile.BinaryFile __main_reader, __main_writer;

		/// <summary>
		/// Pi, 2·pi and degrees per radian (180/pi, about 57.2958) are stored as invariant text
		/// like every other variable. xc and yc equal the midpoints of x1..x2 and y1..y2: (0+240)/2
		/// = 120 and (13+253)/2 = 133.
		/// </summary>
		public string var__main_pi = Math.PI.ToString(CultureInfo.InvariantCulture), var__main_pi2 = (2 * Math.PI).ToString(CultureInfo.InvariantCulture),
			var__main_rad = (180 / Math.PI).ToString(CultureInfo.InvariantCulture), var__main_regkey = "Software\\Chosa",
			var__main_fg = "1", var__main_x1 = "0", var__main_y1 = "13", var__main_x2 = "240", var__main_y2 = "253", var__main_xc = "120", var__main_yc = "133",
			var__main_pantop = "20", var__main_pandown = "150", var__main_minzoom = "50", var__main_zoom = "50", var__main_scope = "true", var__main_geterr = "false",
			var__main_az = "", var__main_backlight = "", var__main_banner = "", var__main_browser = "", var__main_center = "", var__main_database = "",
			var__main_deltat = "", var__main_dez = "", var__main_dss_img = "", var__main_dssfile = "", var__main_dssurl = "", var__main_e_lat = "",
			var__main_e_lon = "", var__main_ep = "", var__main_g_lat = "", var__main_g_lon = "", var__main_gb = "", var__main_geo_alt = "",
			var__main_geo_lat = "", var__main_geo_lon = "", var__main_gl = "", var__main_ha = "", var__main_ho = "", var__main_honyaku = "",
			var__main_img_data = "", var__main_inv = "", var__main_invert = "", var__main_lastcity = "", var__main_lra = "", var__main_lrt = "",
			var__main_lsa = "", var__main_lst = "", var__main_lta = "", var__main_ltt = "", var__main_lupe_0 = "", var__main_lupe_1 = "",
			var__main_lut = "", var__main_num_de = "", var__main_num_ra = "", var__main_palette = "", var__main_position = "", var__main_raz = "",
			var__main_rot = "", var__main_rotdeg = "", var__main_scaling = "", var__main_scope_fov = "", var__main_size = "", var__main_sl = "",
			var__main_sv = "", var__main_t = "", var__main_zt = "";
		/// <summary>
		/// The arrays of 8 and 9 entries start out holding null, not "", until something is
		/// assigned. var__main_controls stays null until set.
		/// </summary>
		public string[] var__main_objfile = new string[8], var__main_filedata = new string[9], var__main_controls;
		public byte[] var__main_buffer;
	}
}
