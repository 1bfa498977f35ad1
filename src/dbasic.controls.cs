using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;

// The Dbasic runtime's controls on Windows Forms: each takes the program, has a name, and AddEvents()
// runs the sub "<name>_<event>" of the program when the control's event happens.
namespace Dbasic.EnhancedControls
{
	// One window: a back-buffer bitmap painted as its background, and a fore layer painted over it
	// where it does not hold transColor.
	public class CEnhancedForm : Form
	{
		public string name;
		public bool cancelClose;
		public Graphics graphics, foreGraphics;
		b4p program;
		Bitmap back, fore;

		public CEnhancedForm(b4p program)
		{
			this.program = program;
			// The back buffer stays 240 x 268 whatever size the form later takes, and a fore layer
			// is made at the back buffer's size.
			ClientSize = new Size(240, 268);
			back = new Bitmap(240, 268);
			graphics = Graphics.FromImage(back);
			// The icon is used only when its file exists in the program's folder; otherwise the
			// form keeps the default icon.
			if (File.Exists(Path.Combine(program.b4pdir, program.icon))) Icon = new Icon(Path.Combine(program.b4pdir, program.icon));
		}

		public bool ForeLayer
		{
			set
			{
				// The old layer and its Graphics are disposed before they are replaced. Setting
				// false leaves no layer, so painting skips it.
				if (fore != null) { foreGraphics.Dispose(); fore.Dispose(); }
				fore = value ? new Bitmap(back.Width, back.Height) : null;
				foreGraphics = value ? Graphics.FromImage(fore) : null;
				// A new layer starts as all transColor, so it hides nothing until drawn on.
				if (value) foreGraphics.Clear(program.transColor);
			}
		}

		protected override void OnPaintBackground(PaintEventArgs e)
		{
			e.Graphics.DrawImage(back, 0, 0, back.Width, back.Height);
			if (fore == null) return;
			// MakeTransparent changes the bitmap it is called on. Working on a copy keeps fore's
			// transColor pixels, so later drawing and painting still see them.
			using (Bitmap layer = new Bitmap(fore))
			{
				layer.MakeTransparent(program.transColor);
				e.Graphics.DrawImage(layer, 0, 0, layer.Width, layer.Height);
			}
		}

		// The close sub may set cancelClose; a form other than the main one then hides, to be shown again.
		public void AddEvents()
		{
			FormClosing += delegate(object sender, FormClosingEventArgs e)
			{
				// This is reset before every run, so a value set by an earlier close sub does not
				// carry over.
				cancelClose = false;
				program.Run(name + "_close");
				// A form other than the main one is always kept: it is hidden rather than
				// disposed. The main form closes unless the sub cancelled.
				e.Cancel = cancelClose || this != program.mainForm;
				if (!cancelClose && this != program.mainForm) Hide();
			};
			// The coordinates reach the sub as text formatted with program.cul.
			MouseMove += delegate(object sender, MouseEventArgs e) { program.Run(name + "_mousemove", e.X.ToString(program.cul), e.Y.ToString(program.cul)); };
		}

		// The first form shown is the main one: closing it ends the program.
		public void show()
		{
			if (program.mainForm == null) program.mainForm = this;
			Show();
			// This restores a minimized form before bringing it to the front.
			WindowState = FormWindowState.Normal;
			Activate();
		}

		public void close() { Close(); }

		public void drawImage(Graphics g, Bitmap image, int x1, int y1, int x2, int y2)
		{
			// (x2, y2) is the far corner, not a size. For example, (10, 10) to (50, 30) draws 40 x
			// 20.
			g.DrawImage(image, x1, y1, x2 - x1, y2 - y1);
			// g may be the back buffer or the fore layer. Neither is seen until the form repaints.
			Invalidate();
		}

		public void line(Graphics g, int x1, int y1, int x2, int y2, Color color, bool box, bool fill)
		{
			using (Pen pen = new Pen(color))
			using (SolidBrush brush = new SolidBrush(color))
			{
				// The +1 makes a filled box cover x2 and y2, as the outline does. For example, (0,
				// 0) to (9, 9) fills 10 x 10 pixels.
				if (box && fill) g.FillRectangle(brush, x1, y1, x2 - x1 + 1, y2 - y1 + 1);
				else if (box) g.DrawRectangle(pen, x1, y1, x2 - x1, y2 - y1);
				else g.DrawLine(pen, x1, y1, x2, y2);
			}
			Invalidate();
		}

		public void circle(Graphics g, int x, int y, int r, Color color, bool fill)
		{
			using (Pen pen = new Pen(color))
			using (SolidBrush brush = new SolidBrush(color))
			{
				// r is the radius, so the bounding box is 2r square and centred on (x, y).
				if (fill) g.FillEllipse(brush, x - r, y - r, 2 * r, 2 * r);
				else g.DrawEllipse(pen, x - r, y - r, 2 * r, 2 * r);
			}
			Invalidate();
		}
	}

	public class CEnhancedImage : PictureBox
	{
		public string name;
		protected b4p program;

		public CEnhancedImage(b4p program) { this.program = program; }

		public Bitmap MyBitmap { get { return (Bitmap)Image; } set { Image = value; } }

		// cStretchImage or cCenterImage, in any letter case.
		public string MyImageMode
		{
			// Any value other than cCenterImage, including an unknown one, stretches the image.
			set { SizeMode = value.ToLower(CultureInfo.InvariantCulture) == "ccenterimage" ? PictureBoxSizeMode.CenterImage : PictureBoxSizeMode.StretchImage; }
		}

		public void AddEvents() { Click += program.Event(name, "click"); }
	}

	// An image with its text written over it.
	public class CEnhancedImageButton : CEnhancedImage
	{
		public CEnhancedImageButton(b4p program) : base(program) { }

		public string imageMode { set { MyImageMode = value; } }

		/// <summary>
		/// False leaves BackColor as it was.
		/// </summary>
		public bool Transparent { set { if (value) BackColor = Color.Transparent; } }

		// A PictureBox does not repaint on a text change; the button shows its Text, so it must.
		protected override void OnTextChanged(EventArgs e)
		{
			base.OnTextChanged(e);
			Invalidate();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			// The text is drawn after the base paint, so it lies over the image.
			TextRenderer.DrawText(e.Graphics, Text, Font, ClientRectangle, ForeColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
		}
	}

	public class CEnhancedLabel : Label
	{
		public string name;

		public CEnhancedLabel(b4p program) { }
	}

	public class CEnhancedTextBox : TextBox
	{
		public string name;
		b4p program;

		public CEnhancedTextBox(b4p program) { this.program = program; }

		/// <summary>
		/// False leaves ScrollBars as they are.
		/// </summary>
		public bool multiline { set { Multiline = value; if (value) ScrollBars = ScrollBars.Vertical; } }

		public void AddEvents()
		{
			GotFocus += program.Event(name, "gotfocus");
			LostFocus += program.Event(name, "lostfocus");
		}
	}

	public class CEnhancedButton : Button
	{
		public string name;
		b4p program;

		public CEnhancedButton(b4p program) { this.program = program; }

		public void AddEvents() { Click += program.Event(name, "click"); }
	}

	public class CEnhancedCheckBox : CheckBox
	{
		public string name;
		b4p program;

		public CEnhancedCheckBox(b4p program) { this.program = program; }

		public void AddEvents() { Click += program.Event(name, "click"); }
	}

	public class CEnhancedRadioBtn : RadioButton
	{
		public string name;
		b4p program;

		public CEnhancedRadioBtn(b4p program) { this.program = program; }

		public void AddEvents() { Click += program.Event(name, "click"); }
	}

	public class CEnhancedCombo : ComboBox
	{
		public string name;
		b4p program;

		public CEnhancedCombo(b4p program)
		{
			this.program = program;
			// Only listed items can be chosen; no text can be typed.
			DropDownStyle = ComboBoxStyle.DropDownList;
		}

		public void AddEvents()
		{
			SelectedIndexChanged += program.Selection(name, this, Items);
		}
	}

	public class CEnhancedListBox : ListBox
	{
		public string name;
		b4p program;

		public CEnhancedListBox(b4p program) { this.program = program; }

		public void AddEvents()
		{
			SelectedIndexChanged += program.Selection(name, this, Items);
		}
	}

	public class CEnhancedNumUpDown : NumericUpDown
	{
		public string name;
		b4p program;

		public CEnhancedNumUpDown(b4p program) { this.program = program; }

		public void AddEvents() { ValueChanged += program.Event(name, "valuechanged"); }

		// Mono leaves ChangingText set when a set Value leaves the text as it was; the next typed number was then lost.
		protected override void UpdateEditText() { base.UpdateEditText(); ChangingText = false; }
	}

	public class CEnhancedPanel : Panel
	{
		public string name;
		b4p program;

		public CEnhancedPanel(b4p program) { this.program = program; }

		public void AddEvents() { Click += program.Event(name, "click"); }
	}

	public class CEnhancedTimer : Timer
	{
		public string name;
		b4p program;

		public CEnhancedTimer(b4p program) { this.program = program; }

		public void AddEvents() { Tick += program.Event(name, "tick"); }
	}

	// A menu item of a form's main menu (parent a form) or of another menu; "-" is a separator.
	public class CEnhancedMenu : MenuItem
	{
		public string name;
		b4p program;

		public CEnhancedMenu(b4p program) { this.program = program; }

		public void AddToObject(string parent)
		{
			// A parent that is not a Form must be a MenuItem, or the cast throws.
			Form form = program.htControls[parent] as Form;
			if (form == null) ((MenuItem)program.htControls[parent]).MenuItems.Add(this);
			else if (form.Menu != null) form.Menu.MenuItems.Add(this);
			else
			{
				// the menu bar takes no room from the form's client area
				Size client = form.ClientSize;
				form.Menu = new MainMenu(new MenuItem[] { this });
				form.ClientSize = client;
			}
		}

		public void AddEvents() { Click += program.Event(name, "click"); }
	}

	// A grid over dataTable, with its columns in TableStyles[0].
	public class CEnhancedTable : DataGrid
	{
		public string name;
		public DataTable dataTable;
		b4p program;

		public CEnhancedTable(b4p program, string name)
		{
			this.program = program;
			dataTable = new DataTable(name);
			// The style applies only while its MappingName equals the DataTable's name. The rest
			// of the class relies on it being TableStyles[0].
			TableStyles.Add(new DataGridTableStyle() { MappingName = name });
			DataSource = dataTable;
		}

		/// <summary>
		/// The grid background and the rows area are coloured separately, so both are set.
		/// </summary>
		public Color propColor { set { BackgroundColor = value; TableStyles[0].BackColor = value; } }

		public void AddEvents() { Click += program.Event(name, "click"); }

		// Adds the rows of a file beside the program; with createColumns its columns replace the table's.
		public void LoadCSV(string file, char separator, bool hasHeader, bool createColumns)
		{
			// With createColumns, an empty file throws at lines[0].
			string[] lines = File.ReadAllLines(Path.Combine(program.b4pdir, file));
			if (createColumns)
			{
				dataTable.Columns.Clear();
				TableStyles[0].GridColumnStyles.Clear();
				// The first line sets the number of columns even without a header. Without one,
				// they are named Column0, Column1, and so on.
				string[] header = lines[0].Split(separator);
				for (int i = 0; i < header.Length; i++)
				{
					// A repeated header name makes Columns.Add throw.
					string column = hasHeader ? header[i] : "Column" + i;
					dataTable.Columns.Add(column);
					TableStyles[0].GridColumnStyles.Add(new Column() { MappingName = column, HeaderText = column });
				}
			}
			// hasHeader skips the first line even when the columns are kept. A line with more
			// fields than columns makes Rows.Add throw.
			for (int i = hasHeader ? 1 : 0; i < lines.Length; i++)
				if (lines[i] != "") dataTable.Rows.Add(lines[i].Split(separator));
		}

		/// <summary>
		/// row counts in DefaultView order, so any sort or filter on the view applies.
		/// </summary>
		public object GetCell(string column, int row, bool asText) { return dataTable.DefaultView[row][column]; }

		// A negative width hides the column, as 0 does (Mono's grid fails on negative widths).
		class Column : DataGridTextBoxColumn
		{
			public override int Width { get { return base.Width; } set { base.Width = Math.Max(0, value); } }
		}
	}

	public static class CEnhancedObject
	{
		// Each library object and its name.
		public static Hashtable htShemotAzamim = new Hashtable();
		public static b4p program;

		// The Click of a library object runs "<name>_click".
		public static EventHandler MetapelEruim = delegate(object sender, EventArgs e) { program.Run(htShemotAzamim[sender] + "_click"); };

		public static Control GetControlStringOrRef(string module, string name)
		{
			// The key is "__<module>_<name>" in lower case. A name that is not found gives null.
			return (Control)program.htControls[("__" + module + "_" + name).ToLower(CultureInfo.InvariantCulture)];
		}
	}
}
