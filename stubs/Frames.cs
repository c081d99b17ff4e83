// Stand-in for the frame library that the design pages build on, which can't be had here: the
// page base classes, what the host hands a page, and the panel colours, with the members that the
// pages in src/ call and no more.
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils.Design;

namespace DevExpress.Utils.Design {
	/// <summary>
	/// What the host hands a page before it calls InitComponent: the object being edited.
	/// </summary>
	public class FrameInitInfo {
		private object editingObject;
		public FrameInitInfo(object editingObject) { this.editingObject = editingObject; }
		public object EditingObject { get { return editingObject; } }
	}
}

namespace DevExpress.Utils.Frames {
	/// <summary>
	/// A design page: a caption at the top and pnlMain under it. The page adds both to its Controls.
	/// </summary>
	public class XtraFrame : UserControl {
		protected Label lbCaption;
		protected Panel pnlMain;
		private FrameInitInfo initInfo;
		// The host's number for the page; this stand-in keeps nothing of it.
		public XtraFrame(int frameId) {
			this.lbCaption = new Label();
			this.lbCaption.Dock = DockStyle.Top;
			this.lbCaption.Height = 24;
			this.pnlMain = new Panel();
			this.pnlMain.Dock = DockStyle.Fill;
		}
		public FrameInitInfo InitInfo {
			get { return initInfo; }
			set { initInfo = value; }
		}
		public virtual void InitComponent() {
		}
	}

	/// <summary>
	/// A design page with a button bar under the caption, pnlMain on the left and pgMain, the property
	/// grid, filling the rest.
	/// </summary>
	public class XtraPGFrame : XtraFrame {
		protected PropertyGrid pgMain;
		protected Panel pnlControl;
		public XtraPGFrame(int frameId) : base(frameId) {
			this.pnlMain.Dock = DockStyle.Left;
			this.pnlControl = new Panel();
			this.pnlControl.Dock = DockStyle.Top;
			this.pnlControl.Height = 32;
			this.pgMain = new PropertyGrid();
			this.pgMain.Dock = DockStyle.Fill;
		}
		/// <summary>Shows the objects together in pgMain; null shows nothing.</summary>
		protected void ShowCollectionProperties(object[] objects) {
			pgMain.SelectedObjects = objects == null ? new object[0] : objects;
		}
		/// <summary>
		/// Selects only the item at index, held inside the list, so that the list's
		/// SelectedIndexChanged runs.
		/// </summary>
		protected void SelectItem(ListBox list, int index) {
			list.ClearSelected();
			if(list.Items.Count > 0) list.SelectedIndex = Math.Max(0, Math.Min(index, list.Items.Count - 1));
		}
	}
}

namespace DevExpress.XtraEditors {
	public class XtraColors {
		public static void SetPanelBkColor(Panel panel) {
			panel.BackColor = SystemColors.Control;
		}
	}
}
