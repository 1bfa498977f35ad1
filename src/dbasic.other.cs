using System;
using System.Collections;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace Dbasic
{
	// The Dbasic runtime's helpers; files are relative to the program's folder.
	public class Other
	{
		b4p program;

		public Other(b4p program) { this.program = program; }

		// "" gives no image; the file is read whole, so it is not kept open.
		public Bitmap GetBitmapFromString(string file)
		{
			if (file == "") return null;
			// Image.FromStream needs its stream for the image's whole life. The copy made by new
			// Bitmap does not, so the loaded image can be disposed here.
			using (Image image = Image.FromStream(new MemoryStream(File.ReadAllBytes(Path.Combine(program.b4pdir, file))))) return new Bitmap(image);
		}

		public Bitmap GetBitmapFromString(Bitmap image) { return image; }

		public Bitmap GetBitmapFromResource(string name) { return new Bitmap(typeof(Other).Assembly.GetManifestResourceStream(name)); }

		public string SubString(string s, int start, int count) { return s.Substring(start, count); }

		/// <summary>
		/// Only the process handle is released; this does not wait for the process to end.
		/// </summary>
		public void Shell(string file, string arguments) { using (Process.Start(file, arguments)) { } }

		// Adds the full paths of the matching files to the ArrayList of that name; returns how many.
		public int FileSearch(string list, string folder, string pattern)
		{
			// Only the folder itself is searched, not its subfolders. list must name an ArrayList.
			string[] files = Directory.GetFiles(Path.Combine(program.b4pdir, folder), pattern);
			((ArrayList)program.htControls[list]).AddRange(files);
			return files.Length;
		}

		// 1 sorts text without regard to case.
		public IComparer GetComparar(int type) { return type == 1 ? (IComparer)CaseInsensitiveComparer.DefaultInvariant : Comparer.DefaultInvariant; }

		// The names of the module's controls, on the given form or, with "", on all.
		public string[] GetControls(string module, string form)
		{
			ArrayList names = new ArrayList();
			foreach (DictionaryEntry entry in program.htControls)
			{
				Control control = entry.Value as Control;
				string key = (string)entry.Key;
				// Cutting module.Length + 3 removes "__", the module and "_". For example,
				// "__main_button1" with module "main" gives "button1".
				if (control != null && key.StartsWith(("__" + module + "_").ToLower(program.cul)) && (form == "" || control.FindForm() == EnhancedControls.CEnhancedObject.GetControlStringOrRef(module, form)))
					names.Add(key.Substring(module.Length + 3));
			}
			return (string[])names.ToArray(typeof(string));
		}

		// "ImageButton", "ComboBox", "ListBox", ... for the control of that name.
		public string ControlType(string module, string name)
		{
			// For example, CEnhancedTable gives "Table". A name that is not found throws here.
			string type = program.htControls[("__" + module + "_" + name).ToLower(program.cul)].GetType().Name.Replace("CEnhanced", "");
			return type == "Combo" ? "ComboBox" : type;
		}

		public static string FixRuntimeControlName(string name, string module) { return "_" + module + "_" + name; }
	}

	public interface IStream
	{
		void Close();
	}

	public class CStreamWriter : StreamWriter, IStream
	{
		public CStreamWriter(string path, bool append, Encoding encoding) : base(path, append, encoding) { }
	}

	public class CStreamRandom : FileStream, IStream
	{
		public CStreamRandom(string path, FileMode mode, FileAccess access) : base(path, mode, access) { }
	}
}
