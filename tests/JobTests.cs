/*
 * Runs the whole program once for each job through the helper Ui: each test gives Ui.Run a lambda
 * that gets the running program p, whose controls it finds by name with Get and presses with
 * Click, and d, which records the messages shown (Said, Last) and holds the answers the test
 * queues for the coming prompts. An optional second lambda writes ini files or registry values
 * that the run is expected to find at start. Ui.SkyView, Ui.NoServer and Ui.BrokenServer set how
 * downloads are answered, before a run or during it. Downloads land under Ui.DssFile as a .jpg
 * with an .idx beside it, and the tests share these files and the registry, so the assembly
 * attribute below runs them one at a time.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Dbasic;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Chosa.Tests
{
	// One test for each job the program offers, through the program as Main starts it.
	public class JobTests
	{
		/// <summary>
		/// Writes lines into a file in the program's directory, as the preparing lambdas do before
		/// the program reads it.
		/// </summary>
		static void Write(string file, params string[] lines) { File.WriteAllLines(Path.Combine(Ui.Dir, file), lines); }

		/// <summary>
		/// The first run finds no chosa.ini, so the settings form opens along with the control
		/// panel, and the palette bar shows the default grey palette: black at its left end, white
		/// at its right. The second run writes both ini files first and expects their values loaded
		/// and the settings form left closed.
		/// </summary>
		[Fact]
		public void Job01_StartShowsControlPanelOpensSettingsWithoutIniAndLoadsIni()
		{
			Ui.Run((p, d) =>
			{
				Assert.True(p.Get<Form>("frmmain").Visible);
				Assert.True(p.Get<Form>("frmsetting").Visible);
				Bitmap bar = p.Get<PictureBox>("imgcol").Image as Bitmap;
				Assert.Equal(Color.Black.ToArgb(), bar.GetPixel(0, 5).ToArgb());
				Assert.Equal(Color.White.ToArgb(), bar.GetPixel(bar.Width - 1, 5).ToArgb());
			});
			Ui.Run((p, d) =>
			{
				Assert.False(p.Get<Form>("frmsetting").Visible);
				Assert.Equal("13.405", p.Get<TextBox>("txtlong").Text);
				Assert.Equal("13.405", p.var__main_geo_lon);
				Assert.Equal("52.52", p.var__main_geo_lat);
				Assert.Equal("1", p.var__main_zt);
				Assert.Equal(1m, p.Get<NumericUpDown>("numdst").Value);
				Assert.Equal("34", p.var__main_geo_alt);
				Assert.Equal("2000", p.Get<TextBox>("txtfocalln").Text);
				Assert.Equal(new[] { "M31", "10.68,41.27" }, p.Get<ComboBox>("cmblast").Items.Cast<string>());
			}, () =>
			{
				// chosa.ini is read by position: longitude, latitude, time zone, daylight saving,
				// a value not checked here, altitude, then focal length, as the asserts above pair
				// them; lastview.ini gives the recent positions in order.
				Write("chosa.ini", "13.405", "52.52", "1", "1", "0", "34", "2000", "25", "68", "-1", "0");
				Write("lastview.ini", "M31", "10.68,41.27");
			});
		}
		/// <summary>
		/// Types a position and presses a download trigger: the toolbar button unless the menu item
		/// mnudss is named.
		/// </summary>
		static void Download(b4p p, string position, string via = "imgbuttview")
		{
			p.Get<TextBox>("txtposition").Text = position;
			p.Click(via);
		}

		/// <summary>
		/// Reads the index file kept beside a downloaded image, with the same name but .idx; its
		/// first line holds the image's data and its second ends with the request's query.
		/// </summary>
		static string[] Idx(string jpg) { return File.ReadAllLines(Ui.DssFile(jpg.Replace(".jpg", ".idx"))); }

		/// <summary>
		/// The saved name joins position, field in degrees, scaling, palette, rotation and invert
		/// flag with dashes, so M31 with the defaults becomes M31-1-Linear-Grays-0-0.jpg.
		/// </summary>
		[Fact]
		public void Job02_DownloadSavesTheImageShowsItAndKeepsThePosition()
		{
			Ui.SkyView();
			Ui.Run((p, d) =>
			{
				Download(p, "M31");
				Assert.True(File.Exists(Ui.DssFile("M31-1-Linear-Grays-0-0.jpg")));
				string[] idx = Idx("M31-1-Linear-Grays-0-0.jpg");
				Assert.EndsWith(",M31,10.685,41.269167,1,Linear,Grays,0,false", idx[0]);
				Assert.EndsWith("&size=1,1&pixels=480&Rotation=0&position=M31", idx[1]);
				Assert.True(p.Get<Form>("frmimage").Visible);
				Assert.Equal("M31 (50%)", p.Get<Control>("imgbutthead").Text);
				// RA 10.685° is 10.685 / 15 = 0.712333 h, or 0 h 42 min 44.4 s, and Dec 41.269167°
				// is 41°16'09", which gives the banner its coordinates.
				Assert.StartsWith(" *** Object: M31  RA: 00:42:44  Dec: +41°16'09\"", p.var__main_banner);
				Assert.Equal(new[] { "M31" }, p.Get<ComboBox>("cmblast").Items.Cast<string>());

				// With no server, a second click on the same position shows no message and adds no
				// second recent entry, which only holds if the image already saved under that name
				// is used.
				Ui.NoServer();
				p.Click("imgbuttview");
				Assert.Empty(d.Said);
				Assert.Single(p.Get<ComboBox>("cmblast").Items);

				// Arcminutes with 30 on the spinner give a 0.5° field, written with four decimals
				// as 0.5000; palette 1 is Red, scaling 1 is Sqrt, the invert flag becomes 1 and
				// the grid flag true, and a coordinate position is shown as 10.68 | 41.27.
				Ui.SkyView();
				p.Get<RadioButton>("radmin").Checked = true;
				p.Get<NumericUpDown>("numfov").Value = 30;
				p.Get<NumericUpDown>("numrotation").Value = 90;
				p.Get<ComboBox>("cmblut").SelectedIndex = 1;
				p.Get<ComboBox>("cmbscaling").SelectedIndex = 1;
				p.Get<CheckBox>("chkinvert").Checked = true;
				p.Get<CheckBox>("chkgrid").Checked = true;
				Download(p, "10.68,41.27", "mnudss");
				idx = Idx("10.68,41.27-0.5000-Sqrt-Red-90-1.jpg");
				Assert.EndsWith(",10.68 | 41.27,10.68,41.27,0.5000,Sqrt,Red,90,true", idx[0]);
				Assert.EndsWith("&Scaling=Sqrt&sampler=NN&lut=Red&size=0.5000,0.5000&pixels=480&Rotation=90&position=10.68,41.27&Grid=&Gridlabels=1&Invert=1", idx[1]);
				Assert.Equal("10.68 | 41.27 (50%)", p.Get<Control>("imgbutthead").Text);
				Assert.Equal(2, p.Get<ComboBox>("cmblast").Items.Count);
			});
		}

		/// <summary>
		/// The RA/Dec panel splits the last image's coordinates into spinners, and OK joins them
		/// back into degrees. Typing 3 hours gives 3 h 42 m 44 s = 3.712222 h × 15 = 55.6833°, and
		/// setting the degrees to -41 makes the whole declination negative: -(41 + 16/60 + 9/3600)
		/// = -41.2692.
		/// </summary>
		[Fact]
		public void Job03_RaDecPanelStartsFromTheLastImageAndWritesDegrees()
		{
			Ui.SkyView();
			Ui.Run((p, d) =>
			{
				Download(p, "M31");
				p.Click("imgbuttrd");
				Assert.True(p.Get<Panel>("panradec").Visible);
				string[] spinners = { "numradeg", "numramin", "numrasec", "numdecdeg", "numdecmin", "numdecsec" };
				Assert.Equal(new decimal[] { 0, 42, 44, 41, 16, 9 }, spinners.Select(n => p.Get<NumericUpDown>(n).Value));
				p.Get<NumericUpDown>("numradeg").Text = "3"; // typed over the 0 the panel set over 0
				p.Get<NumericUpDown>("numdecdeg").Value = -41;
				p.Click("imgbuttrdok");
				Assert.Equal("55.6833,-41.2692", p.Get<TextBox>("txtposition").Text);
				Assert.False(p.Get<Panel>("panradec").Visible);
				// Cancel closes the panel and leaves the position as it was.
				p.Click("imgbuttrd");
				p.Click("imgbutteqtcancel");
				Assert.False(p.Get<Panel>("panradec").Visible);
				Assert.Equal("55.6833,-41.2692", p.Get<TextBox>("txtposition").Text);
				// For Dec -0.5 the degree spinner holds 0, so the sign moves to the minutes (-30);
				// RA 10° is 0 h 40 m 0 s, and OK gives back exactly 10,-0.5.
				Download(p, "10,-0.5");
				p.Click("imgbuttrd");
				Assert.Equal(new decimal[] { 0, -30, 0 }, spinners.Skip(3).Select(n => p.Get<NumericUpDown>(n).Value));
				p.Click("imgbuttrdok");
				Assert.Equal("10,-0.5", p.Get<TextBox>("txtposition").Text);
			});
		}

		/// <summary>
		/// Focal length 1000 over eyepiece 20 magnifies 50 times, so an apparent field of 40° shows
		/// 0.8° of sky. On the 1° image at 50%, 240 pixels span one degree, so the circle's 0.4°
		/// radius is 96 pixels: from the centre at (120, 133), 94 pixels out lies inside and 98 is
		/// masked dark blue.
		/// </summary>
		[Fact]
		public void Job04_TelescopeFieldMasksTheNextImageAndFovToggles()
		{
			Ui.SkyView();
			Ui.Run((p, d) =>
			{
				Color mask = Color.FromArgb(0, 0, 64);
				p.Click("imgbuttscope");
				Assert.True(p.Get<Panel>("panscope").Visible);
				p.Get<TextBox>("txtfocalln").Text = "1000";
				p.Get<TextBox>("txtfocalep").Text = "20";
				p.Get<TextBox>("txtafov").Text = "40";
				p.Click("imgbuttscopeok");
				Assert.Equal("0.8", p.var__main_scope_fov);
				Assert.False(p.Get<Panel>("panscope").Visible);
				Download(p, "M31");
				Form image = p.Get<Form>("frmimage");
				Bitmap shown = Ui.Background(image);
				Assert.Equal(mask.ToArgb(), shown.GetPixel(5, 20).ToArgb());
				Assert.Equal(mask.ToArgb(), shown.GetPixel(120 + 98, 133).ToArgb());
				Assert.NotEqual(mask.ToArgb(), shown.GetPixel(120 + 94, 133).ToArgb());
				Assert.NotEqual(mask.ToArgb(), shown.GetPixel(120, 133).ToArgb());
				// Each press of the FOV button takes the mask off or puts it back.
				p.Click("imgbuttfov");
				Assert.NotEqual(mask.ToArgb(), Ui.Background(image).GetPixel(5, 20).ToArgb());
				p.Click("imgbuttfov");
				Assert.Equal(mask.ToArgb(), Ui.Background(image).GetPixel(5, 20).ToArgb());

				// Eyepiece 100 magnifies 10 times for a 4° field, wider than the 1° image, so the
				// toggle reports that instead of masking.
				p.Click("imgbuttscope");
				p.Get<TextBox>("txtfocalep").Text = "100";
				p.Click("imgbuttscopeok");
				p.Click("imgbuttfov");
				Assert.Equal("This field of view is within the telescope's field.", d.Last);
			});
		}

		/// <summary>
		/// Reset brings back field 1 in degrees, rotation 0, the first palette and scaling, and
		/// invert and grid off; the palette bar's left end turns black again.
		/// </summary>
		[Fact]
		public void Job05_ResetPutsTheControlPanelBackToItsDefaults()
		{
			Ui.Run((p, d) =>
			{
				p.Get<NumericUpDown>("numfov").Value = 7;
				p.Get<RadioButton>("radsec").Checked = true;
				p.Get<NumericUpDown>("numrotation").Value = 45;
				p.Get<ComboBox>("cmblut").SelectedIndex = 4;
				p.Get<ComboBox>("cmbscaling").SelectedIndex = 3;
				p.Click("chkinvert");
				p.Get<CheckBox>("chkgrid").Checked = true;
				p.Click("imgbuttdefault");
				Assert.Equal(1, p.Get<NumericUpDown>("numfov").Value);
				Assert.True(p.Get<RadioButton>("raddeg").Checked);
				Assert.False(p.Get<RadioButton>("radsec").Checked);
				Assert.Equal(0, p.Get<NumericUpDown>("numrotation").Value);
				Assert.Equal(0, p.Get<ComboBox>("cmblut").SelectedIndex);
				Assert.Equal(0, p.Get<ComboBox>("cmbscaling").SelectedIndex);
				Assert.False(p.Get<CheckBox>("chkinvert").Checked);
				Assert.False(p.Get<CheckBox>("chkgrid").Checked);
				Assert.Equal(Color.Black.ToArgb(), ((Bitmap)p.Get<PictureBox>("imgcol").Image).GetPixel(0, 5).ToArgb());
			});
		}

		/// <summary>
		/// Palette 1 runs from black on the left to red on the right, and inverting swaps the ends;
		/// the inversion stays on when the palette changes to 3, whose bar then starts with cyan.
		/// </summary>
		[Fact]
		public void Job06_PalettePreviewShowsTheBarAndInverseTurnsItAround()
		{
			Ui.Run((p, d) =>
			{
				p.Get<ComboBox>("cmblut").SelectedIndex = 1;
				Bitmap bar = (Bitmap)p.Get<PictureBox>("imgcol").Image;
				Assert.Equal(Color.Red.ToArgb(), bar.GetPixel(bar.Width - 1, 5).ToArgb());
				Assert.Equal(Color.Black.ToArgb(), bar.GetPixel(0, 5).ToArgb());
				p.Click("chkinvert");
				bar = (Bitmap)p.Get<PictureBox>("imgcol").Image;
				Assert.Equal(Color.Red.ToArgb(), bar.GetPixel(0, 5).ToArgb());
				Assert.Equal(Color.Black.ToArgb(), bar.GetPixel(bar.Width - 1, 5).ToArgb());
				p.Get<ComboBox>("cmblut").SelectedIndex = 3;
				bar = (Bitmap)p.Get<PictureBox>("imgcol").Image;
				Assert.Equal(Color.Cyan.ToArgb(), bar.GetPixel(0, 5).ToArgb());
			});
		}

		/// <summary>
		/// Choosing a recent entry copies it into the position box. At exit the first Yes confirms
		/// closing and the second agrees to save the list, so lastview.ini holds every item in list
		/// order, including one added straight to the combo box.
		/// </summary>
		[Fact]
		public void Job07_RecentPositionFillsThePositionAndIsKeptOnExit()
		{
			Ui.Run((p, d) =>
			{
				p.Get<ComboBox>("cmblast").SelectedIndex = 1;
				Assert.Equal("Vega", p.Get<TextBox>("txtposition").Text);
				p.Get<ComboBox>("cmblast").Items.Add("NGC 7000");
				d.Answer("Yes", "Yes");
				p.Click("mnuexit");
				Assert.Equal(new[] { "M31", "Vega", "NGC 7000" }, File.ReadAllLines(Path.Combine(Ui.Dir, "lastview.ini")));
			}, () => Write("lastview.ini", "M31", "Vega"));
		}

		/// <summary>
		/// Row 1 of the city table is London, and selecting it fills longitude, latitude and zone.
		/// buttgetzt writes the computer's current UTC offset with its colon turned into a dot, so
		/// +01:00 becomes +01.00. Closing settings hides the form and copies the boxes into the
		/// program's site values and the chosen row into lastcity. At exit, Yes then No saves
		/// chosa.ini, 30 lines with the first nine checked.
		/// </summary>
		[Fact]
		public void Job08_SettingsSelectCityTimeZoneAndSaveOnExit()
		{
			Ui.Run((p, d) =>
			{
				var city = p.Get<Dbasic.EnhancedControls.CEnhancedTable>("tblcity");
				Assert.Equal("London", city.GetCell("City", 1, true));
				city.CurrentCell = new DataGridCell(1, 0);
				p.Click("imgbuttselectcity");
				Assert.Equal("-0.1276", p.Get<TextBox>("txtlong").Text);
				Assert.Equal("51.5072", p.Get<TextBox>("txtlat").Text);
				Assert.Equal("0", p.Get<TextBox>("txtzt").Text);
				p.Click("buttgetzt");
				Assert.Equal(DateTime.Now.ToString("zzz").Replace(":", "."), p.Get<TextBox>("txtzt").Text);
				p.Get<TextBox>("txtzt").Text = "0";
				p.Get<NumericUpDown>("numdst").Value = 1;
				p.Get<TextBox>("txtalt").Text = "35";
				p.Get<Form>("frmsetting").Close();
				Assert.False(p.Get<Form>("frmsetting").Visible);
				Assert.Equal("-0.1276", p.var__main_geo_lon);
				Assert.Equal("1", p.var__main_lastcity);
				d.Answer("Yes", "No");
				p.Click("mnuexit");
				string[] ini = File.ReadAllLines(Path.Combine(Ui.Dir, "chosa.ini"));
				Assert.Equal(new[] { "-0.1276", "51.5072", "0", "1", "1", "35", "1250", "14", "65" }, ini.Take(9));
				Assert.Equal(30, ini.Length);
			});
		}

		/// <summary>
		/// Each of the eight groups lists a known first object, and the details of row 0 begin with
		/// its name on their own line. Closing the objects form while details show only hides the
		/// details. Enter on group 5, row 2 puts M31 in the position box and hides the form.
		/// </summary>
		[Fact]
		public void Job09_ObjectDatabaseGroupsDetailsAndEnter()
		{
			Ui.Run((p, d) =>
			{
				p.Click("imgbuttobject");
				Form objects = p.Get<Form>("frmobjects");
				Assert.True(objects.Visible);
				var table = p.Get<Dbasic.EnhancedControls.CEnhancedTable>("tblobj");
				ComboBox group = p.Get<ComboBox>("cmbobjgroup");
				string[] first = { "Sirius", "HD 118716", "Albireo", "Algol", "51 Peg", "M1", "NGC 7000", "IC 434" };
				for (int i = 0; i < 8; i++)
				{
					group.SelectedIndex = i;
					table.CurrentCell = new DataGridCell(0, 0);
					p.Click("buttobjinfo");
					Assert.StartsWith(first[i] + "\r\n", p.Get<TextBox>("txtobjinfo").Text);
				}
				Assert.Contains("Type: Emission Nebula", p.Get<TextBox>("txtobjinfo").Text);
				Assert.True(p.Get<TextBox>("txtobjinfo").Visible);
				objects.Close();
				Assert.True(objects.Visible);
				Assert.False(p.Get<TextBox>("txtobjinfo").Visible);
				group.SelectedIndex = 5;
				table.CurrentCell = new DataGridCell(2, 2);
				p.Click("buttobjenter");
				Assert.Equal("M31", p.Get<TextBox>("txtposition").Text);
				Assert.False(objects.Visible);
			});
		}

		/// <summary>
		/// The archive lists both downloads by file name, the one starting with 1 before M31.
		/// Selecting the second redraws the preview, so some pixel in the 240 × 80 strip from row
		/// 20 must change. The list's context menu has Delete at 0, which asks first and keeps the
		/// file on No, View at 1 and Properties at 2; deleting also removes the .idx.
		/// </summary>
		[Fact]
		public void Job10_ArchiveListsPreviewsOpensDeletesAndShowsProperties()
		{
			Ui.SkyView();
			Ui.Run((p, d) =>
			{
				Download(p, "M31");
				Download(p, "10.68,41.27");
				p.Click("imgbuttoffline");
				ListBox files = p.Get<ListBox>("lstfiles");
				Assert.True(p.Get<Form>("frmoffline").Visible);
				Assert.Equal(new[] { "10.68,41.27-1-Linear-Grays-0-0.jpg", "M31-1-Linear-Grays-0-0.jpg" }, files.Items.Cast<string>());
				Bitmap first = Ui.Background(p.Get<Form>("frmoffline"));
				files.SelectedIndex = 1;
				Bitmap second = Ui.Background(p.Get<Form>("frmoffline"));
				Assert.Contains(Enumerable.Range(0, 240 * 80), i => first.GetPixel(i % 240, 20 + i / 240) != second.GetPixel(i % 240, 20 + i / 240));
				p.Click("imgbuttofflineview");
				Assert.True(p.Get<Form>("frmimage").Visible);
				Assert.Equal("M31 (50%)", p.Get<Control>("imgbutthead").Text);
				files.ContextMenu.MenuItems[2].PerformClick();
				Assert.StartsWith("Object: M31\r\n", d.Last);
				d.Answer("No");
				files.ContextMenu.MenuItems[0].PerformClick();
				Assert.Equal(2, files.Items.Count);
				d.Answer("Yes");
				files.ContextMenu.MenuItems[0].PerformClick();
				Assert.Equal(new[] { "10.68,41.27-1-Linear-Grays-0-0.jpg" }, files.Items.Cast<string>());
				Assert.False(File.Exists(Ui.DssFile("M31-1-Linear-Grays-0-0.idx")));
				files.ContextMenu.MenuItems[1].PerformClick();
				Assert.Equal("10.68 | 41.27 (50%)", p.Get<Control>("imgbutthead").Text);
			});
		}

		// Checks that picture b holds a's pixels moved by where, and changed by colour.
		static void Moved(Bitmap a, Bitmap b, Func<int, int, Point> where, Func<Color, Color> colour = null)
		{
			// Samples a sparse grid, every 41st column from 3 and every 37th row from 5, rather
			// than every pixel; with no colour function each colour must arrive unchanged.
			for (int x = 3; x < a.Width; x += 41)
				for (int y = 5; y < a.Height; y += 37)
				{
					Point q = where(x, y);
					Assert.Equal((colour ?? (c => c))(a.GetPixel(x, y)).ToArgb(), b.GetPixel(q.X, q.Y).ToArgb());
				}
		}

		/// <summary>
		/// At 100% the 480-pixel image is shown from its pixel 120 on both axes, with the view 13
		/// pixels below the form's top, so background (37, 63) is image pixel (157, 170). Zooming
		/// also repaints the heading. Two steps down end at 50%, nine steps up stop at 400%, and
		/// reset returns to 50%.
		/// </summary>
		[Fact]
		public void Job11_ImageTools()
		{
			Ui.SkyView();
			Ui.Run((p, d) =>
			{
				Download(p, "M42");
				Form image = p.Get<Form>("frmimage");
				Control head = p.Get<Control>("imgbutthead");
				PictureBox orig = p.Get<PictureBox>("imgorig");
				Bitmap start = new Bitmap(orig.Image);
				int painted = 0;
				head.Paint += delegate { painted++; };
				p.Click("imgbuttzoomup");
				Assert.Equal("M42 (100%)", head.Text);
				Assert.True(painted > 0);
				Assert.Equal(start.GetPixel(120 + 37, 120 + 50), Ui.Background(image).GetPixel(37, 13 + 50));
				p.Click("imgbuttzoomdn");
				p.Click("imgbuttzoomdn");
				Assert.Equal("M42 (50%)", head.Text);
				for (int i = 0; i < 9; i++) p.Click("imgbuttzoomup");
				Assert.Equal("M42 (400%)", head.Text);
				p.Click("imgbuttreset");
				Assert.Equal("M42 (50%)", head.Text);

				// A 90° turn sends pixel (x, y) of the 480 × 480 image to (479 - y, x), a
				// clockwise turn. fliph swaps top and bottom, flipv swaps left and right, and the
				// negative keeps each place while taking every channel from 255.
				p.Click("imgbuttrot");
				Assert.Equal("90°", p.Get<Control>("imgbuttrot").Text);
				Moved(start, (Bitmap)orig.Image, (x, y) => new Point(479 - y, x));
				Bitmap turned = new Bitmap(orig.Image);
				p.Click("imgbuttfliph");
				Moved(turned, (Bitmap)orig.Image, (x, y) => new Point(x, 479 - y));
				turned = new Bitmap(orig.Image);
				p.Click("imgbuttflipv");
				Moved(turned, (Bitmap)orig.Image, (x, y) => new Point(479 - x, y));
				turned = new Bitmap(orig.Image);
				p.Click("imgbuttneg");
				Moved(turned, (Bitmap)orig.Image, (x, y) => new Point(x, y), c => Color.FromArgb(255 - c.R, 255 - c.G, 255 - c.B));

				// The loupe follows mouse moves on the image form; at (60, 73), 13 below the
				// offset seen above, its picture starts at original pixel (60, 60). It is 120
				// pixels wide by default and 60 at four times, and checking mnulupe4 unchecks
				// mnulupe2.
				p.Click("imgbuttreset");
				p.Click("imgbuttlupe");
				Assert.True(p.Get<Panel>("panmag").Visible);
				// OnMouseMove is protected, so the move is raised through reflection.
				typeof(Control).GetMethod("OnMouseMove", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
					.Invoke(image, new object[] { new MouseEventArgs(MouseButtons.None, 0, 60, 73, 0) });
				Bitmap loupe = (Bitmap)p.Get<PictureBox>("imgmag").Image;
				Assert.Equal(120, loupe.Width);
				Assert.Equal(((Bitmap)orig.Image).GetPixel(60 + 7, 60 + 9), loupe.GetPixel(7, 9));
				Assert.Equal(150, p.Get<Panel>("panmag").Top);
				p.Click("mnulupe4");
				Assert.True(p.Get<MenuItem>("mnulupe4").Checked);
				Assert.False(p.Get<MenuItem>("mnulupe2").Checked);
				Assert.Equal(60, ((Bitmap)p.Get<PictureBox>("imgmag").Image).Width);

				// Info shows the banner and starts its timer; showing the palette then hides the
				// banner and stops the timer.
				p.Click("imgbuttinfo");
				Assert.True(p.Get<Label>("labban").Visible);
				Assert.True(p.Get<Timer>("timerbanner").Enabled);
				p.Click("mnushowpalette");
				Assert.True(p.Get<PictureBox>("imgpal").Visible);
				Assert.False(p.Get<Label>("labban").Visible);
				Assert.False(p.Get<Timer>("timerbanner").Enabled);
			});
		}

		/// <summary>
		/// With no ini the site sits at latitude 50, the default saved in the exit test, and M31 at
		/// Dec +41.27° never sets there because 41.27 &gt; 90 - 50, which gives no rise/set.
		/// Clicking the info picture switches between centred and stretched.
		/// </summary>
		[Fact]
		public void Job12_SourceImageDataForNowAtTheSite()
		{
			Ui.SkyView();
			Ui.Run((p, d) =>
			{
				Download(p, "M31");
				p.Click("imgbutthead");
				Assert.True(p.Get<Panel>("paninfo").Visible);
				string info = p.Get<Label>("labinfo").Text;
				Assert.StartsWith("Object: M31\r\nRA: 00:42:44\r\nDec: +41°16'09\"\r\nField: 1°", info);
				Assert.Contains("\r\nno rise/set", p.Get<Label>("labpos").Text);
				Assert.Matches("Azimuth: [0-9.]+°\r\nAltitude: -?[0-9.]+°\r\nPA: -?[0-9.]+°\r\nHA: [0-2][0-9]:[0-5][0-9]", p.Get<Label>("labpos").Text);
				Assert.Contains("Ecliptical:\r\n  Long: 27.8", info);
				Assert.Contains("Galactic:\r\n  Long: 121.1", info);
				p.Click("mnusourcedata");
				Assert.True(p.Get<Panel>("paninfo").Visible);
				p.Click("imginfopic");
				Assert.Equal(PictureBoxSizeMode.CenterImage, p.Get<PictureBox>("imginfopic").SizeMode);
				p.Click("imginfopic");
				Assert.Equal(PictureBoxSizeMode.StretchImage, p.Get<PictureBox>("imginfopic").SizeMode);
				// The first close of the image form only closes the info panel, and the second
				// hides the form.
				Form image = p.Get<Form>("frmimage");
				image.Close();
				Assert.True(image.Visible);
				Assert.False(p.Get<Panel>("paninfo").Visible);
				image.Close();
				Assert.False(image.Visible);
			});
		}

		/// <summary>
		/// The stored Owner value is not a valid key, so the copy stays unregistered and the
		/// reminder runs once a minute (60000 ms). A wrong key records Registration and then the
		/// error; a cancelled prompt (null) adds only Registration, three messages in all, and the
		/// stored key, menu item and timer stay as they were. One tick then shows the reminder and
		/// leaves the timer running.
		/// </summary>
		[Fact]
		public void Job13_WrongKeyOrNoKeyLeavesTheCopyUnregisteredAndRemindsIt()
		{
			Ui.Run((p, d) =>
			{
				Timer reminder = p.Get<Timer>("timerreg");
				Assert.True(reminder.Enabled);
				Assert.Equal(60000, reminder.Interval);
				d.Answer("CH-NOT-A-KEY");
				p.Click("mnuregister");
				Assert.Equal(new[] { "Registration", "Wrong registration key!" }, d.Said);
				d.Answer((string)null);
				p.Click("mnuregister");
				Assert.Equal(3, d.Said.Count);
				Assert.True(reminder.Enabled);
				Assert.True(p.Get<MenuItem>("mnuregister").Enabled);
				Assert.Equal("CH-NOT-A-KEY", new Registry.Registry().GetStringValue("Software\\Chosa", "Owner"));
				typeof(Timer).GetMethod("OnTick", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(reminder, new object[] { EventArgs.Empty });
				Assert.StartsWith("This copy of Chosa is not registered.", d.Last);
				Assert.True(reminder.Enabled);
			}, () => new Registry.Registry().SetStringValue("Software\\Chosa", "Owner", "CH-NOT-A-KEY"));
		}

		[Fact]
		public void Job14_AboutAndHelp()
		{
			Ui.Run((p, d) =>
			{
				p.Click("mnuabout");
				Assert.True(p.Get<Form>("frmabout").Visible);
				Assert.StartsWith("Chosa\r\n", p.Get<Label>("lababout").Text);
				// The help handler is called by its name through Sub instead of by a click.
				p.Sub("mnuhelp_click");
				Assert.StartsWith("Type an object name", d.Last);
			});
		}

		/// <summary>
		/// A shell script set as the browser writes its first argument to a file. It runs as a
		/// separate process, so the test waits up to 100 × 50 ms = 5 s for that file.
		/// </summary>
		[Fact]
		public void Job15_DownloadCabOpensTheDownloadPageInTheBrowser()
		{
			string browser = Path.Combine(Ui.Dir, "browser.sh"), opened = Path.Combine(Ui.Dir, "opened.txt");
			File.WriteAllText(browser, "#!/bin/sh\necho \"$1\" > '" + opened + "'\n");
			System.Diagnostics.Process.Start("chmod", "+x '" + browser + "'").WaitForExit();
			File.Delete(opened);
			Ui.Run((p, d) =>
			{
				p.var__main_browser = browser;
				p.Click("mnuupdate");
				for (int i = 0; i < 100 && !File.Exists(opened); i++) System.Threading.Thread.Sleep(50);
				Assert.Equal("http://www.downloads.example/chosa/chosa_desktop_setup.exe", File.ReadAllText(opened).Trim());
			});
		}

		/// <summary>
		/// No at the close prompt keeps the panel shown and writes nothing. Closing the form itself
		/// asks the same question; Yes disposes it, and No to the list saves chosa.ini with the
		/// defaults 0, 50, 0, 0 first, removes the lastview.ini written beforehand and stores the
		/// directory plus \chosa.exe as Path.
		/// </summary>
		[Fact]
		public void Job16_ExitAsksKeepsRunningOnNoAndSavesOnYes()
		{
			Ui.Run((p, d) =>
			{
				Form panel = p.Get<Form>("frmmain");
				d.Answer("No");
				p.Click("mnuexit");
				Assert.Equal("Sure to close Chosa?", d.Last);
				Assert.True(panel.Visible);
				Assert.False(File.Exists(Path.Combine(Ui.Dir, "chosa.ini")));
				d.Answer("Yes", "No");
				panel.Close();
				Assert.True(panel.IsDisposed);
				Assert.Equal("Save list of last downloaded object images?", d.Last);
				Assert.Equal(new[] { "0", "50", "0", "0" }, File.ReadAllLines(Path.Combine(Ui.Dir, "chosa.ini")).Take(4));
				Assert.False(File.Exists(Path.Combine(Ui.Dir, "lastview.ini")));
				Assert.Equal(Ui.Dir + "\\chosa.exe", new Registry.Registry().GetStringValue("Software\\Chosa", "Path"));
			}, () => Write("lastview.ini", "M31"));
		}

		/// <summary>
		/// In device mode the backlight menu toggles the Hardware flag and its check mark. Minimize
		/// hides the panel, and the tray icon's control passed to MetapelEruim shows it again.
		/// Focus on the position box turns the on-screen keyboard on, and losing focus turns it
		/// off.
		/// </summary>
		[Fact]
		public void Job17_PocketPcBacklightMinimizeTrayIconAndKeyboard()
		{
			Ui.Run((p, d) =>
			{
				p.Click("mnubacklight");
				Assert.True(p.Get<MenuItem>("mnubacklight").Checked);
				Assert.True(p.__main_hard.BackLight);
				p.Click("mnubacklight");
				Assert.False(p.__main_hard.BackLight);
				p.Click("mnuminimize");
				Assert.False(p.Get<Form>("frmmain").Visible);
				Dbasic.EnhancedControls.CEnhancedObject.MetapelEruim(p.htControls["__main_ni"], EventArgs.Empty);
				Assert.True(p.Get<Form>("frmmain").Visible);
				TextBox position = p.Get<TextBox>("txtposition");
				System.Reflection.BindingFlags hidden = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;
				typeof(Control).GetMethod("OnGotFocus", hidden).Invoke(position, new object[] { EventArgs.Empty });
				Assert.True(p.__main_hard.SIPEnabled);
				typeof(Control).GetMethod("OnLostFocus", hidden).Invoke(position, new object[] { EventArgs.Empty });
				Assert.False(p.__main_hard.SIPEnabled);
			}, null, "device");
		}
	}
}
