// Replacement for the Basic4ppc Registry library (Registry.dll): only the members Chosa calls,
// handed on to Microsoft.Win32.Registry (Mono keeps it in a file under the user's home).
namespace Registry
{
	public class Registry
	{
		public const int rtCurrentUser = 1;
		Microsoft.Win32.RegistryKey root = Microsoft.Win32.Registry.CurrentUser;

		public void RootKey(int key)
		{
			root = key == rtCurrentUser ? Microsoft.Win32.Registry.CurrentUser : Microsoft.Win32.Registry.LocalMachine;
		}

		public void CreateSubKey(string parent, string name)
		{
			root.CreateSubKey(parent == "" ? name : parent + "\\" + name).Close();
		}

		public void SetStringValue(string key, string name, string value)
		{
			using (Microsoft.Win32.RegistryKey k = root.CreateSubKey(key)) k.SetValue(name, value);
		}

		public string GetStringValue(string key, string name)
		{
			using (Microsoft.Win32.RegistryKey k = root.OpenSubKey(key))
				return k == null ? "" : (k.GetValue(name, "") ?? "").ToString();
		}
	}
}
