/*
 * Shows the object returned by the edited control's ViewStylesInfo property in a property grid,
 * and offers a button that sets each entry of NavBar.ViewStyles back to its own key.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using DevExpress.XtraEditors;
using DevExpress.Utils.Frames;

namespace DevExpress.XtraNavBar.Frames {
	[ToolboxItem(false)]
	public class ViewStyles : XtraFrame {
		private System.Windows.Forms.Panel pnlCombo;
		private System.Windows.Forms.Panel pnlControls;
		private System.Windows.Forms.Button btReset;
		private System.Windows.Forms.PropertyGrid pg;
		private System.Windows.Forms.Splitter splitter1;
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ViewStyles));
			this.pnlCombo = new System.Windows.Forms.Panel();
			this.pnlControls = new System.Windows.Forms.Panel();
			this.btReset = new System.Windows.Forms.Button();
			this.splitter1 = new System.Windows.Forms.Splitter();
			this.pg = new System.Windows.Forms.PropertyGrid();
			this.pnlMain.SuspendLayout();
			this.pnlCombo.SuspendLayout();
			this.pnlControls.SuspendLayout();
			this.SuspendLayout();
			// 
			// pnlMain
			// 
			this.pnlMain.Controls.AddRange(new System.Windows.Forms.Control[] {
																				  this.pnlCombo,
																				  this.splitter1,
																				  this.pnlControls});
			// 
			// pnlCombo
			// 
			this.pnlCombo.AutoScroll = true;
			this.pnlCombo.Controls.AddRange(new System.Windows.Forms.Control[] {
																				   this.pg});
			this.pnlCombo.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlCombo.Name = "pnlCombo";
			this.pnlCombo.Size = new System.Drawing.Size(269, 252);
			this.pnlCombo.TabIndex = 0;
			// 
			// pnlControls
			// 
			this.pnlControls.Controls.AddRange(new System.Windows.Forms.Control[] {
																					  this.btReset});
			this.pnlControls.Dock = System.Windows.Forms.DockStyle.Right;
			this.pnlControls.Location = new System.Drawing.Point(272, 0);
			this.pnlControls.Name = "pnlControls";
			this.pnlControls.Size = new System.Drawing.Size(128, 252);
			this.pnlControls.TabIndex = 1;
			// 
			// btReset
			// 
			this.btReset.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.btReset.Image = ((System.Drawing.Bitmap)(resources.GetObject("btReset.Image")));
			this.btReset.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btReset.Location = new System.Drawing.Point(8, 8);
			this.btReset.Name = "btReset";
			this.btReset.Size = new System.Drawing.Size(112, 24);
			this.btReset.TabIndex = 4;
			this.btReset.Text = "&Default Settings";
			this.btReset.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.btReset.Click += new System.EventHandler(this.btReset_Click);
			// 
			// splitter1
			// 
			this.splitter1.Dock = System.Windows.Forms.DockStyle.Right;
			this.splitter1.Location = new System.Drawing.Point(269, 0);
			this.splitter1.Name = "splitter1";
			this.splitter1.Size = new System.Drawing.Size(3, 252);
			this.splitter1.TabIndex = 2;
			this.splitter1.TabStop = false;
			// 
			// pg
			// 
			this.pg.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.pg.HelpVisible = false;
			this.pg.LargeButtons = false;
			this.pg.LineColor = System.Drawing.SystemColors.ScrollBar;
			this.pg.Location = new System.Drawing.Point(8, 8);
			this.pg.Name = "pg";
			this.pg.Size = new System.Drawing.Size(256, 240);
			this.pg.TabIndex = 0;
			this.pg.Text = "propertyGrid1";
			this.pg.ViewBackColor = System.Drawing.SystemColors.Window;
			this.pg.ViewForeColor = System.Drawing.SystemColors.WindowText;
			// 
			// ViewStyles
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.pnlMain,
																		  this.lbCaption});
			this.Name = "ViewStyles";
			this.pnlMain.ResumeLayout(false);
			this.pnlCombo.ResumeLayout(false);
			this.pnlControls.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		public ViewStyles() : base(2) {
			InitializeComponent();
			XtraColors.SetPanelBkColor(this.pnlControls);
		}
		private DevExpress.XtraNavBar.NavBarControl NavBar { 
			get { return InitInfo.EditingObject as DevExpress.XtraNavBar.NavBarControl; }
		}
		public override  void InitComponent() {
			this.FillData();
		}
		/// <summary>
		/// Collects the keys of either all styles or only the view-style map and sorts them
		/// alphabetically.
		/// </summary>
		private string[] StyleNames(DevExpress.XtraNavBar.NavBarControl navBar, bool allStyles) {
			System.Collections.ArrayList list = new System.Collections.ArrayList();
			if(allStyles)
				foreach(System.Collections.DictionaryEntry item in navBar.Styles) {
					list.Add(item.Key.ToString());
				}
			else foreach(System.Collections.DictionaryEntry item in navBar.ViewStyles) {
					list.Add(item.Key.ToString());
				}
			list.Sort();
			string[] stringLst = new string[list.Count];
			for(int i = 0; i < list.Count; i++) stringLst[i] = list[i].ToString();
			return stringLst;
		}
		private void FillData() {
			// Found by name through TypeDescriptor; if the editing object has no such property,
			// the grid stays empty.
			PropertyDescriptor pDesc = TypeDescriptor.GetProperties(InitInfo.EditingObject)["ViewStylesInfo"];
			if(pDesc != null) {
				pg.SelectedObject = pDesc.GetValue(InitInfo.EditingObject);
				pg.CommandsVisibleIfAvailable = false;
			}
		}

		private void btReset_Click(object sender, System.EventArgs e) {
			// Keys are copied first because the loop writes into NavBar.ViewStyles, and changing a
			// dictionary while enumerating it throws. BeginUpdate and EndUpdate in try/finally
			// batch the changes and resume updates even if an assignment fails.
			System.Collections.ArrayList arr = new System.Collections.ArrayList();
			foreach(System.Collections.DictionaryEntry entry in NavBar.ViewStyles)
				arr.Add(entry.Key.ToString());
			NavBar.BeginUpdate();
			try {
				foreach(string name in arr) 
					NavBar.ViewStyles[name] = name;
			}
			finally {
				NavBar.EndUpdate();
			}
			pg.Refresh();
		}
	}
}
