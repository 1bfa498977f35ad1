/*
 * Checks single rules of the program rather than whole jobs: that control events reach their
 * handlers, that failed downloads save nothing, how times and angles are formatted at their edges,
 * and the positional astronomy for one fixed site and time. Subs are called by name through p.Sub
 * with string arguments and return strings, so numbers cross with the invariant culture and angles
 * are passed in radians.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Dbasic;
using Xunit;

namespace Chosa.Tests
{
	// The rules, branches and error paths the jobs rest on.
	public class RuleTests
	{
		/// <summary>
		/// A dot stays the decimal separator whatever the machine's culture.
		/// </summary>
		static readonly CultureInfo inv = CultureInfo.InvariantCulture;
		/// <summary>
		/// Degrees per radian, about 57.2958: dividing degrees by it gives radians, multiplying
		/// radians gives degrees.
		/// </summary>
		const double rad = 180 / Math.PI;

		static double Number(string s) { return double.Parse(s, inv); }

		/// <summary>
		/// Changing the field spinner sets the scope flag back to true. One banner tick moves the
		/// first character to the end, so Chosa becomes hosaC. Closing settings only hides the
		/// form, so the menu shows the same instance again.
		/// </summary>
		[Fact]
		public void ControlEventsReachTheirSubsAndAClosedFormHidesToBeShownAgain()
		{
			Ui.Run((p, d) =>
			{
				p.var__main_scope = "false";
				p.Get<NumericUpDown>("numfov").Value = 2;
				Assert.Equal("true", p.var__main_scope);
				p.var__main_banner = "Chosa";
				typeof(Timer).GetMethod("OnTick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(p.Get<Timer>("timerbanner"), new object[] { EventArgs.Empty });
				Assert.Equal("hosaC", p.Get<Label>("labban").Text);
				Form settings = p.Get<Form>("frmsetting");
				settings.Close();
				Assert.False(settings.Visible);
				Assert.False(settings.IsDisposed);
				p.Click("mnusetting");
				Assert.True(settings.Visible);
			});
		}

		/// <summary>
		/// An unknown name, no server and a broken server each give the same connection message and
		/// leave the dss folder empty, the image form hidden and the recent list empty. Once the
		/// server answers, the same click saves the image.
		/// </summary>
		[Fact]
		public void DownloadOfAnUnknownNameOrWithNoServerSavesNothing()
		{
			Ui.SkyView();
			Ui.Run((p, d) =>
			{
				p.Get<TextBox>("txtposition").Text = "No Such Object";
				p.Click("imgbuttview");
				Assert.Equal(new[] { "Connection error or device is offline. No image downloaded." }, d.Said);
				Assert.Empty(Directory.GetFiles(Path.Combine(Ui.Dir, "dss")));
				Assert.False(p.Get<Form>("frmimage").Visible);
				Assert.Empty(p.Get<ComboBox>("cmblast").Items);
				Ui.NoServer();
				p.Get<TextBox>("txtposition").Text = "M31";
				p.Click("imgbuttview");
				Assert.Equal(2, d.Said.Count(s => s.StartsWith("Connection error")));
				Assert.Empty(Directory.GetFiles(Path.Combine(Ui.Dir, "dss")));
				Ui.BrokenServer();
				p.Click("imgbuttview");
				Assert.Equal(3, d.Said.Count(s => s.StartsWith("Connection error")));
				Assert.Empty(Directory.GetFiles(Path.Combine(Ui.Dir, "dss")));
				Ui.SkyView();
				p.Click("imgbuttview");
				Assert.True(File.Exists(Ui.DssFile("M31-1-Linear-Grays-0-0.jpg")));
			});
		}

		/// <summary>
		/// 23.9999 h is 23 h 59.994 min, which rounds up to 24:00 and wraps to 00:00, while 23.99
		/// gives 59.4 min and stays 23:59; -23.5 + 24 = 0.5 gives 00:30. 359.9958° / 15 = 23.99972
		/// h = 23:59:59. A declination keeps its minus sign below one degree, 89.99972° stays at
		/// 59'59" instead of rounding to 90°, and pai brings an angle into 0 to 2π.
		/// </summary>
		[Fact]
		public void TimeAndAngleFormatsAroundZeroTwentyFourAndNegativeDeclinations()
		{
			Ui.Run((p, d) =>
			{
				Assert.Equal("00:00", p.Sub("hours2hhmm", "23.9999"));
				Assert.Equal("23:59", p.Sub("hours2hhmm", "23.99"));
				Assert.Equal("00:30", p.Sub("hours2hhmm", "-23.5"));
				Assert.Equal("12:34:56", p.Sub("hours2hhmmss", (12 + 34 / 60.0 + 56 / 3600.0).ToString("R", inv)));
				Assert.Equal("00:00:00", p.Sub("hours2hhmmss", "24"));
				Assert.Equal("23:59:59", p.Sub("degreera", "359.9958"));
				Assert.Equal("00:00:00", p.Sub("degreera", "0"));
				Assert.Equal("-16°42'58\"", p.Sub("degreede", "-16.716111"));
				Assert.Equal("-00°30'00\"", p.Sub("degreede", "-0.5"));
				Assert.Equal("+89°59'59\"", p.Sub("degreede", "89.99972"));
				Assert.Equal(0.5, Number(p.Sub("pai", (2 * Math.PI + 0.5).ToString("R", inv))), 9);
				Assert.Equal(2 * Math.PI - 0.5, Number(p.Sub("pai", "-0.5")), 9);
				Assert.Equal(0, Number(p.Sub("pai", "0")));
			});
		}

		// Berlin, 2026-01-01 22:00 CET; reference values from Meeus' sidereal time and a search for the rise and set.
		[Fact]
		public void AzimuthAltitudeAndRiseTransitSetForAFixedSiteAndTime()
		{
			Ui.Run((p, d) =>
			{
				p.Get<TextBox>("txtlong").Text = "13.405";
				p.Get<TextBox>("txtlat").Text = "52.52";
				p.Get<TextBox>("txtzt").Text = "1";
				p.Get<TextBox>("txtalt").Text = "34";
				p.Get<Form>("frmsetting").Close();
				// The date goes in as ticks and sets the time the subs below work from.
				p.Sub("juliandate", new DateTime(2026, 1, 1, 22, 0, 0).Ticks.ToString(inv));
				// RA and Dec go in as radians, az and ho come back as radians, and each range
				// allows one arcminute (1/60°) either way.
				p.Sub("azimuth", (279.234583 / rad).ToString("R", inv), (38.783611 / rad).ToString("R", inv));
				Assert.InRange(Number(p.var__main_az) * rad, 337.4870 - 1 / 60.0, 337.4870 + 1 / 60.0);
				Assert.InRange(Number(p.var__main_ho) * rad, 4.7873 - 1 / 60.0, 4.7873 + 1 / 60.0);
				// just past its upper transit, an object north of the zenith has its parallactic angle near 180°
				Assert.InRange(Number(p.Sub("parallacticangle", (Number(p.var__main_sl) - 0.01).ToString("R", inv), (80 / rad).ToString("R", inv))) * rad, 170, 180);
				// __main_riseset is not public, so it is called through reflection with RA and Dec
				// in radians, 0 and the site altitude; rise and set come back as hours, 19.5367
				// being about 19:32 and 4.6986 about 04:42.
				typeof(b4p).GetMethod("__main_riseset", BindingFlags.Instance | BindingFlags.NonPublic)
					.Invoke(p, new object[] { (101.287083 / rad).ToString("R", inv), (-16.716111 / rad).ToString("R", inv), "0", p.var__main_geo_alt });
				Assert.InRange(Number(p.var__main_lrt), 19.5367 - 1 / 60.0, 19.5367 + 1 / 60.0);
				Assert.InRange(Number(p.var__main_lst), 4.6986 - 1 / 60.0, 4.6986 + 1 / 60.0);
				// transit: the middle of the day's rise and set, two minutes from the meridian passage at 00:05
				Assert.InRange(Number(p.var__main_ltt), 5 / 60.0 - 3 / 60.0, 5 / 60.0 + 3 / 60.0);
			});
		}
	}
}
