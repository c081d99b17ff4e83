using System;
using System.Windows.Forms;
using DevExpress.Utils.Design;
using DevExpress.Utils.Frames;
using DevExpress.XtraNavBar;
using DevExpress.XtraNavBar.Frames;

namespace Example {
	/// <summary>
	/// The host's part: both design pages open on one NavBarControl, side by side in one window.
	/// </summary>
	public class Program {
		public static Form CreateWindow(NavBarControl navBar) {
			Form form = new Form();
			form.Text = "NavBarControl styles";
			form.ClientSize = new System.Drawing.Size(800, 300);
			XtraFrame[] pages = { new ViewStyles(), new StyleDesigner() };
			foreach(XtraFrame page in pages) {
				page.InitInfo = new FrameInitInfo(navBar);
				page.InitComponent();
				page.Dock = DockStyle.Left;
				page.Width = 400;
				form.Controls.Add(page);
			}
			return form;
		}
		[STAThread]
		static void Main() {
			Application.Run(CreateWindow(new NavBarControl()));
		}
	}
}
