using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using Dbasic;
using Xunit;

namespace Chosa.Tests
{
	// Answers the program's modal dialogs in turn and keeps what they said.
	public class Dialogs : IDisposable
	{
		public readonly List<string> Said = new List<string>();
		readonly Queue<string> answers = new Queue<string>();
		readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer() { Interval = 50 };

		public Dialogs()
		{
			// A Windows Forms timer ticks on the thread that made it, and a modal dialog's own
			// loop still dispatches it. So it reaches dialogs the program is waiting on.
			timer.Tick += delegate
			{
				Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal);
				if (dialog != null) Answer(dialog);
			};
			timer.Start();
		}

		// The next dialogs' answers: a button's text, or the text for an input box (null cancels it).
		// With none left, the first button is pressed.
		public void Answer(params string[] next) { foreach (string a in next) answers.Enqueue(a); }

		void Answer(Form dialog)
		{
			string answer = answers.Count > 0 ? answers.Dequeue() : null;
			// Message boxes have this field; any other modal form is taken as an input box.
			// Message boxes add their text to Said, input boxes their title.
			FieldInfo text = dialog.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
			if (text == null)
			{
				Said.Add(dialog.Text);
				if (answer != null) dialog.Controls.OfType<TextBox>().First().Text = answer;
				// Setting DialogResult closes a modal form. Cancel makes the input box return an
				// empty string.
				dialog.DialogResult = answer == null ? DialogResult.Cancel : DialogResult.OK;
				return;
			}
			Said.Add((string)text.GetValue(dialog));
			Button[] buttons = (Button[])dialog.GetType().GetField("buttons", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dialog);
			// "&" marks an access key in button text, so it is dropped before comparing. An answer
			// that no button carries makes First throw.
			buttons.First(b => b != null && (answer == null || b.Text.Replace("&", "") == answer)).PerformClick();
		}

		public string Last { get { return Said.LastOrDefault() ?? ""; } }

		public void Dispose() { timer.Dispose(); }
	}

	public static class Ui
	{
		/// <summary>
		/// The trailing separator is trimmed so that names joined to Dir get exactly one separator.
		/// </summary>
		public static readonly string Dir = AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar);
		static int skyViewPort;

		// The SkyView stand-in, reached through the proxy setting as the program would reach the real service.
		public static void SkyView()
		{
			// The server starts once per process on a port the system picks. Later calls only
			// point the proxy back at it after NoServer or BrokenServer.
			if (skyViewPort == 0)
				skyViewPort = ((IPEndPoint)global::SkyView.SkyViewServer.Start(0, Path.Combine(Dir, "objects")).LocalEndpoint).Port;
			WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + skyViewPort);
		}

		// No server: the proxy points at a port where nothing listens.
		public static void NoServer() { WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:1"); }

		// A server that names an image and then breaks the connection partway through it.
		public static void BrokenServer()
		{
			TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			new Thread(() =>
			{
				// This serves exactly two connections, the query and then the image fetch, and
				// stops listening after them.
				for (int i = 0; i < 2; i++)
				{
					TcpClient client = listener.AcceptTcpClient();
					StreamReader request = new StreamReader(client.GetStream());
					bool query = request.ReadLine().Contains("runquery");
					while (request.ReadLine() != "") { }
					string body = query ? "x['_crval1']='20'\nx['_crval2']='30'\nx['_output_ql']='../broken.jpg'\n" : new string('x', 4000);
					// The query answer has no length and ends at close. "fa0" is hex for 4000, the
					// body's length, but the closing zero-length chunk never comes.
					byte[] answer = System.Text.Encoding.ASCII.GetBytes(query ? "HTTP/1.0 200 OK\r\n\r\n" + body : "HTTP/1.1 200 OK\r\nTransfer-Encoding: chunked\r\n\r\nfa0\r\n" + body);
					client.GetStream().Write(answer, 0, answer.Length);
					client.Close();
				}
				listener.Stop();
			}) { IsBackground = true }.Start();
			WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
		}

		// Starts the program through its own Main, with args, on a thread of its own, with nothing left beside it
		// by an earlier run; once Main's message loop runs, runs the test and checks that no error box came up.
		// before runs ahead of Main.
		public static void Run(Action<b4p, Dialogs> test, Action before = null, params string[] args)
		{
			// Every run starts with no ini files, no images and no registry key. With false,
			// DeleteSubKeyTree passes when the key is missing.
			foreach (string file in new[] { "chosa.ini", "lastview.ini" }) File.Delete(Path.Combine(Dir, file));
			if (Directory.Exists(Path.Combine(Dir, "dss"))) Directory.Delete(Path.Combine(Dir, "dss"), true);
			Microsoft.Win32.Registry.CurrentUser.DeleteSubKeyTree("Software\\Chosa", false);
			// before runs after the cleanup, so what it writes is still there for Main.
			if (before != null) before();
			Exception failure = null;
			Thread thread = new Thread(() =>
			{
				Dialogs dialogs = new Dialogs();
				// This timer ticks only once Main's loop pumps, so the test runs inside the
				// program's own loop. It is disposed first so it ticks once.
				System.Windows.Forms.Timer running = new System.Windows.Forms.Timer() { Interval = 1 };
				running.Tick += delegate
				{
					running.Dispose();
					b4p program = Dbasic.EnhancedControls.CEnhancedObject.program;
					try
					{
						Pump();
						test(program, dialogs);
						Assert.DoesNotContain(dialogs.Said, s => s.StartsWith("An error occurred"));
					}
					catch (Exception e) { failure = e; }
					finally
					{
						dialogs.Dispose();
						// Stopping the timers and disposing every form keeps this run from leaking
						// into the next. ExitThread ends Main's loop so Join returns.
						program.__main_timerreg.Enabled = program.__main_timerbanner.Enabled = false;
						foreach (object c in program.htControls.Values) if (c is Form) ((Form)c).Dispose();
						Application.ExitThread();
					}
				};
				running.Start();
				// failure ?? e keeps the test's own failure over a later one from Main.
				try { typeof(b4p).GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, new object[] { args }); }
				catch (Exception e) { failure = failure ?? e; }
			});
			thread.SetApartmentState(ApartmentState.STA);
			thread.Start();
			thread.Join();
			// This rethrows on the xUnit thread and keeps the original stack trace.
			if (failure != null) ExceptionDispatchInfo.Capture(failure).Throw();
		}

		public static void Pump()
		{
			// This takes about 50 ms in all.
			for (int i = 0; i < 5; i++) { Application.DoEvents(); Thread.Sleep(10); }
		}

		public static T Get<T>(this b4p program, string name) { return (T)program.htControls["__main_" + name]; }

		// A click as the user makes it: the control's own OnClick, which raises Click.
		public static void Click(this b4p program, string name)
		{
			object control = program.htControls["__main_" + name];
			// A MenuItem is not a Control and has no OnClick to call.
			if (control is MenuItem) ((MenuItem)control).PerformClick();
			else typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { EventArgs.Empty });
			// Closing the control panel ends Main's message loop, and Mono's DoEvents then never returns.
			if (!program.__main_frmmain.IsDisposed) Pump();
		}

		public static string Sub(this b4p program, string name, params string[] args)
		{
			// Subs take and return strings. A wrong argument count makes DynamicInvoke throw.
			return (string)((Delegate)program.htSubs["__main_" + name]).DynamicInvoke(args);
		}

		// What the form shows behind its controls: the image and, over it, the fore layer.
		public static Bitmap Background(Form form)
		{
			Bitmap picture = new Bitmap(240, 268);
			using (Graphics g = Graphics.FromImage(picture))
				typeof(Control).GetMethod("OnPaintBackground", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { new PaintEventArgs(g, new Rectangle(0, 0, 240, 268)) });
			return picture;
		}

		public static string DssFile(string name) { return Path.Combine(Dir, "dss", name); }
	}
}
