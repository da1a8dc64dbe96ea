/*
 * Prepares the process and then opens the Receiver window. Main works in a fixed order: it narrows
 * DLL search, clears WebView2 environment overrides, sets TLS, routes WebView2 assembly loads to
 * embedded resources, sets DPI awareness and visual styles, and then runs the form. Asset supplies
 * the resource bytes for both the assembly resolver and the license text.
 */
using System;
using System.Net;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;

static class Program {
	[DllImport("kernel32.dll", SetLastError = true)]
	[DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
	static extern bool SetDefaultDllDirectories(uint directoryFlags);
	[DllImport("user32.dll")]
	[DefaultDllImportSearchPaths(DllImportSearchPath.System32)]
	static extern bool SetProcessDpiAwarenessContext(IntPtr value); // -4 = per-monitor-aware v2

	// WebView2 SDK assemblies are embedded; extracted from bytes, never from disk.
	internal static byte[] Asset(string name) {
		// Reads the whole named manifest resource into a byte array, so the name must match a
		// resource exactly, including the ".dll" or ".txt" suffix.
		using (var s = Assembly.GetExecutingAssembly().GetManifestResourceStream(name))
		using (var ms = new MemoryStream()) { s.CopyTo(ms); return ms.ToArray(); }
	}

	// No environment variable may redirect which browser executable or runtime folder is used,
	// which profile the runtime initializes with, which channel it resolves,
	// or which background color it paints.
	static void SanitizeEnvironment() {
		foreach (var v in new[] { "WEBVIEW2_BROWSER_EXECUTABLE_FOLDER", "WEBVIEW2_ADDITIONAL_BROWSER_ARGUMENTS",
			"WEBVIEW2_USER_DATA_FOLDER", "WEBVIEW2_RELEASE_CHANNEL_PREFERENCE",
			"WEBVIEW2_DEFAULT_BACKGROUND_COLOR" })
			Environment.SetEnvironmentVariable(v, null);
	}

	[STAThread]
	static void Main(string[] args) {
		// Runs first so that the narrowed search order applies to any library loaded afterwards.
		try { SetDefaultDllDirectories(0x00000800); } catch (EntryPointNotFoundException) { } // pre-Win8: nothing to harden
		SanitizeEnvironment();
		// When the framework rejects the Tls13 flag, falls back to TLS 1.2 only.
		try { ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls13 | SecurityProtocolType.Tls12; }
		catch (NotSupportedException) { ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12; }
		// Registered before any form is created, so WebView2 types that are needed later load from
		// the embedded bytes, once: a later request for a name gets the copy already loaded. Any
		// other name returns null, which leaves the normal resolution failure in place.
		AppDomain.CurrentDomain.AssemblyResolve += (sender, e) => {
			string n = new AssemblyName(e.Name).Name;
			if (n == "Microsoft.Web.WebView2.Core" || n == "Microsoft.Web.WebView2.WinForms")
				return Array.Find(AppDomain.CurrentDomain.GetAssemblies(), a => a.GetName().Name == n)
					?? Assembly.Load(Asset(n + ".dll"));
			return null;
		};
		try { SetProcessDpiAwarenessContext(new IntPtr(-4)); } // per-monitor-aware v2
		catch (EntryPointNotFoundException) { }
		Application.EnableVisualStyles();
		Application.SetCompatibleTextRenderingDefault(false);
		// Only exactly one argument equal to "--licenses" shows the text. Any other arguments open
		// the window.
		if (args.Length == 1 && args[0] == "--licenses") {
			MessageBox.Show(System.Text.Encoding.UTF8.GetString(Asset("LICENSE.txt")), "Microsoft WebView2 SDK");
			return;
		}
		Application.Run(new Receiver());
	}
}
