/*
 * The Receiver window: a form that hosts one WebView2 browser control filling it, and starts the
 * control's runtime with its defaults. The control is created in the constructor, not held in a
 * field, so that its type loads through Program's resolver.
 */
using System.Windows.Forms;

class Receiver : Form {
	public Receiver() {
		Text = "Receiver";
		var web = new Microsoft.Web.WebView2.WinForms.WebView2 { Dock = DockStyle.Fill };
		Controls.Add(web);
		web.EnsureCoreWebView2Async();
	}
}
