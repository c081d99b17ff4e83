/*
 * Shows the styles of the NavBarControl being edited in a sorted list box and lets the user add,
 * remove, clear, rename, reset, load and save them; the selected styles are shown in the inherited
 * property grid. The list box mirrors the keys of NavBar.Styles, so each handler that changes the
 * collection also changes the list items and then calls NavBar.LayoutChanged. The updateSL flag
 * mutes the selection handler while the list is being rebuilt. The updating flag stops the
 * Validated handler from renaming a second time after Enter or disposal has already done it.
 * InitComponent must run once an editing object is set, because FillData reads NavBar.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using DevExpress.XtraEditors;
using DevExpress.Utils.Frames;
using DevExpress.Utils.Serializing;
using DevExpress.Utils.Design;
using DevExpress.Utils;

namespace DevExpress.XtraNavBar.Frames {
	[ToolboxItem(false)]
	public class StyleDesigner : XtraPGFrame {
		private System.Windows.Forms.Panel pnlProperty;
		protected System.Windows.Forms.ListBox StyleList;
		private System.Windows.Forms.Button btClear;
		private System.Windows.Forms.Button btAdd;
		private System.Windows.Forms.Button btRemove;
		private System.Windows.Forms.Button btReset;
		private System.Windows.Forms.Panel pnlName;
		private System.Windows.Forms.CheckBox chbLayout;
		internal System.Windows.Forms.Panel pnlLayout;
		internal System.Windows.Forms.Button btnSave;
		internal System.Windows.Forms.Button btnLoad;
		private System.Windows.Forms.ImageList imageList1;
		private System.Windows.Forms.TextBox txtName;
		private IContainer components;
		/// <summary>
		/// While true, StyleList_SelectedIndexChanged returns at once, so bulk removals and renames
		/// don't refresh the grid for every intermediate selection.
		/// </summary>
		private bool updateSL = false;
		/// <summary>
		/// Set around direct calls to ChangeName, so the Validated event caused by the same edit
		/// does not run the rename again.
		/// </summary>
		private bool updating = false;
		public StyleDesigner() : base(1)	{
			InitializeComponent();
			// Called directly because CheckedChanged does not fire for the default unchecked
			// state, and pnlLayout visibility and the toggle image must still match it.
			this.chbLayout_CheckedChanged(this.chbLayout, EventArgs.Empty);
			this.pgMain.BringToFront();
			XtraColors.SetPanelBkColor(this.pnlControl);
			XtraColors.SetPanelBkColor(this.pnlLayout);
		}
		protected override void Dispose(bool disposing) {
			if(disposing) {
				// An enabled name box may hold an edit that was never committed; it is applied
				// before the controls go away, with updating set so validation cannot repeat it.
				if(this.txtName.Enabled) {
					updating = true;
					ChangeName();
				}
				if(components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		private DevExpress.XtraNavBar.NavBarControl NavBar { 
			get { return InitInfo.EditingObject as DevExpress.XtraNavBar.NavBarControl; }
		}
		public override  void InitComponent() {
			// Owner drawing lets StyleList_DrawItem color each name by the style's creator.
			StyleList.DrawMode = DrawMode.OwnerDrawFixed;
			this.btReset.Enabled = (InitInfo.EditingObject != null);
			this.FillData();
		}
		/// <summary>
		/// Copies the keys of navBar.Styles in dictionary order; the list box's Sorted setting
		/// orders them for display.
		/// </summary>
		private string[] StyleNames(DevExpress.XtraNavBar.NavBarControl navBar) {
			string[] names = new string[navBar.Styles.Count];
			int i = 0;
			foreach(System.Collections.DictionaryEntry item in navBar.Styles) {
				names[i++] = item.Key.ToString();
			}
			return names;
		}
		protected virtual void FillData() {
			this.StyleList.Items.Clear();
			this.StyleList.Items.AddRange(StyleNames(NavBar));
			SelectItem(this.StyleList, 0);
		}
		/// <summary>
		/// Returns null when nothing is selected or no object is being edited, otherwise one
		/// ViewStyle per selected name looked up in NavBar.Styles; callers test for null, not for
		/// an empty array.
		/// </summary>
		protected virtual object[] FocusedStyles {
			get {
				System.Collections.ArrayList result = new System.Collections.ArrayList();
				if(StyleList.SelectedIndex < 0 || InitInfo.EditingObject == null) return null;
				for(int i = 0; i < StyleList.SelectedItems.Count; i++)
					result.Add(NavBar.Styles[StyleList.SelectedItems[i].ToString()]);
				return result.ToArray();
			}
		}
		/// <summary>
		/// True only if every selected style has CanDelete set; a single built-in style in the
		/// selection disables Remove.
		/// </summary>
		protected bool FocusedCanDelete {
			get {
				bool res = true;
				if(StyleList.SelectedIndex < 0 || InitInfo.EditingObject == null) return false;
				for(int i = 0; i < StyleList.SelectedItems.Count; i++) {
					if(!NavBar.Styles[StyleList.SelectedItems[i].ToString()].CanDelete) {
						res = false; break;
					}
				}
				return res;
			}
		}
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(StyleDesigner));
			this.pnlName = new System.Windows.Forms.Panel();
			this.txtName = new System.Windows.Forms.TextBox();
			this.btAdd = new System.Windows.Forms.Button();
			this.StyleList = new System.Windows.Forms.ListBox();
			this.btRemove = new System.Windows.Forms.Button();
			this.btReset = new System.Windows.Forms.Button();
			this.btClear = new System.Windows.Forms.Button();
			this.pnlProperty = new System.Windows.Forms.Panel();
			this.chbLayout = new System.Windows.Forms.CheckBox();
			this.pnlLayout = new System.Windows.Forms.Panel();
			this.btnSave = new System.Windows.Forms.Button();
			this.btnLoad = new System.Windows.Forms.Button();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.pnlControl.SuspendLayout();
			this.pnlMain.SuspendLayout();
			this.pnlName.SuspendLayout();
			this.pnlLayout.SuspendLayout();
			this.SuspendLayout();
			// 
			// pgMain
			// 
			this.pgMain.Location = new System.Drawing.Point(175, 56);
			this.pgMain.Size = new System.Drawing.Size(225, 220);
			this.pgMain.TabIndex = 6;
			// 
			// pnlControl
			// 
			this.pnlControl.Controls.AddRange(new System.Windows.Forms.Control[] {
																					 this.chbLayout,
																					 this.btReset,
																					 this.btClear,
																					 this.btAdd,
																					 this.btRemove});
			// 
			// pnlMain
			// 
			this.pnlMain.Controls.AddRange(new System.Windows.Forms.Control[] {
																				  this.StyleList,
																				  this.pnlName,
																				  this.pnlProperty});
			this.pnlMain.Size = new System.Drawing.Size(172, 220);
			// 
			// pnlName
			// 
			this.pnlName.Controls.AddRange(new System.Windows.Forms.Control[] {
																				  this.txtName});
			this.pnlName.Dock = System.Windows.Forms.DockStyle.Top;
			this.pnlName.Name = "pnlName";
			this.pnlName.Size = new System.Drawing.Size(144, 24);
			this.pnlName.TabIndex = 2;
			// 
			// txtName
			// 
			this.txtName.Dock = System.Windows.Forms.DockStyle.Fill;
			this.txtName.Name = "txtName";
			this.txtName.Size = new System.Drawing.Size(144, 20);
			this.txtName.TabIndex = 0;
			this.txtName.Text = "";
			this.txtName.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtName_KeyDown);
			this.txtName.Validated += new System.EventHandler(this.txtName_Validated);
			// 
			// btAdd
			// 
			this.btAdd.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.btAdd.Image = ((System.Drawing.Bitmap)(resources.GetObject("btAdd.Image")));
			this.btAdd.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btAdd.ImageIndex = 2;
			this.btAdd.ImageList = this.imageList1;
			this.btAdd.Location = new System.Drawing.Point(0, 4);
			this.btAdd.Name = "btAdd";
			this.btAdd.Size = new System.Drawing.Size(76, 24);
			this.btAdd.TabIndex = 0;
			this.btAdd.Text = "&Add";
			this.btAdd.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.btAdd.Click += new System.EventHandler(this.btAdd_Click);
			// 
			// StyleList
			// 
			this.StyleList.Dock = System.Windows.Forms.DockStyle.Fill;
			this.StyleList.IntegralHeight = false;
			this.StyleList.Location = new System.Drawing.Point(0, 24);
			this.StyleList.Name = "StyleList";
			this.StyleList.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
			this.StyleList.Size = new System.Drawing.Size(144, 168);
			this.StyleList.Sorted = true;
			this.StyleList.TabIndex = 5;
			this.StyleList.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.StyleList_DrawItem);
			this.StyleList.SelectedIndexChanged += new System.EventHandler(this.StyleList_SelectedIndexChanged);
			// 
			// btRemove
			// 
			this.btRemove.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.btRemove.Image = ((System.Drawing.Bitmap)(resources.GetObject("btRemove.Image")));
			this.btRemove.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btRemove.ImageIndex = 3;
			this.btRemove.ImageList = this.imageList1;
			this.btRemove.Location = new System.Drawing.Point(80, 4);
			this.btRemove.Name = "btRemove";
			this.btRemove.Size = new System.Drawing.Size(76, 24);
			this.btRemove.TabIndex = 1;
			this.btRemove.Text = "&Remove";
			this.btRemove.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.btRemove.Click += new System.EventHandler(this.btRemove_Click);
			// 
			// btReset
			// 
			this.btReset.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.btReset.Image = ((System.Drawing.Bitmap)(resources.GetObject("btReset.Image")));
			this.btReset.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btReset.ImageIndex = 5;
			this.btReset.ImageList = this.imageList1;
			this.btReset.Location = new System.Drawing.Point(240, 4);
			this.btReset.Name = "btReset";
			this.btReset.Size = new System.Drawing.Size(112, 24);
			this.btReset.TabIndex = 3;
			this.btReset.Text = "&Default Settings";
			this.btReset.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.btReset.Click += new System.EventHandler(this.btReset_Click);
			// 
			// btClear
			// 
			this.btClear.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.btClear.Image = ((System.Drawing.Bitmap)(resources.GetObject("btClear.Image")));
			this.btClear.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btClear.ImageIndex = 4;
			this.btClear.ImageList = this.imageList1;
			this.btClear.Location = new System.Drawing.Point(160, 4);
			this.btClear.Name = "btClear";
			this.btClear.Size = new System.Drawing.Size(76, 24);
			this.btClear.TabIndex = 2;
			this.btClear.Text = "&Clear";
			this.btClear.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.btClear.Click += new System.EventHandler(this.btClear_Click);
			// 
			// pnlProperty
			// 
			this.pnlProperty.Dock = System.Windows.Forms.DockStyle.Right;
			this.pnlProperty.Location = new System.Drawing.Point(144, 0);
			this.pnlProperty.Name = "pnlProperty";
			this.pnlProperty.Size = new System.Drawing.Size(28, 192);
			this.pnlProperty.TabIndex = 0;
			// 
			// chbLayout
			// 
			this.chbLayout.Appearance = System.Windows.Forms.Appearance.Button;
			this.chbLayout.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.chbLayout.Location = new System.Drawing.Point(356, 4);
			this.chbLayout.Name = "chbLayout";
			this.chbLayout.Size = new System.Drawing.Size(24, 24);
			this.chbLayout.TabIndex = 5;
			this.chbLayout.CheckedChanged += new System.EventHandler(this.chbLayout_CheckedChanged);
			// 
			// pnlLayout
			// 
			this.pnlLayout.BackColor = System.Drawing.SystemColors.Control;
			this.pnlLayout.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.btnSave,
																					this.btnLoad});
			this.pnlLayout.Dock = System.Windows.Forms.DockStyle.Top;
			this.pnlLayout.Location = new System.Drawing.Point(0, 56);
			this.pnlLayout.Name = "pnlLayout";
			this.pnlLayout.Size = new System.Drawing.Size(400, 28);
			this.pnlLayout.TabIndex = 7;
			// 
			// btnSave
			// 
			this.btnSave.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.btnSave.Image = ((System.Drawing.Bitmap)(resources.GetObject("btnSave.Image")));
			this.btnSave.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnSave.ImageIndex = 7;
			this.btnSave.ImageList = this.imageList1;
			this.btnSave.Location = new System.Drawing.Point(160, 0);
			this.btnSave.Name = "btnSave";
			this.btnSave.Size = new System.Drawing.Size(156, 24);
			this.btnSave.TabIndex = 5;
			this.btnSave.Text = "&Save Style Layout...";
			this.btnSave.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			// 
			// btnLoad
			// 
			this.btnLoad.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.btnLoad.Image = ((System.Drawing.Bitmap)(resources.GetObject("btnLoad.Image")));
			this.btnLoad.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnLoad.ImageIndex = 6;
			this.btnLoad.ImageList = this.imageList1;
			this.btnLoad.Name = "btnLoad";
			this.btnLoad.Size = new System.Drawing.Size(156, 24);
			this.btnLoad.TabIndex = 4;
			this.btnLoad.Text = "&Load Style Layout...";
			this.btnLoad.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.btnLoad.Click += new System.EventHandler(this.btnLoad_Click);
			// 
			// imageList1
			// 
			this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth16Bit;
			this.imageList1.ImageSize = new System.Drawing.Size(16, 16);
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.Magenta;
			// 
			// StyleDesigner
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.pnlMain,
																		  this.pgMain,
																		  this.pnlLayout,
																		  this.pnlControl,
																		  this.lbCaption});
			this.Name = "StyleDesigner";
			this.pnlControl.ResumeLayout(false);
			this.pnlMain.ResumeLayout(false);
			this.pnlName.ResumeLayout(false);
			this.pnlLayout.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		/// <summary>
		/// For two or more selected styles the name box shows a count such as "3 selected
		/// styles..." and is disabled; for one it shows the name, read-only and greyed when that
		/// style can't be deleted.
		/// </summary>
		protected virtual void StyleList_SelectedIndexChanged(object sender, System.EventArgs e) {
			if(updateSL) return;
			ShowCollectionProperties(FocusedStyles);
			object[] objs = FocusedStyles;
			btRemove.Enabled = FocusedCanDelete;
			txtName.BackColor = SystemColors.Control;
			if(objs == null) {
				txtName.Text = "(null)";
				txtName.Enabled = false;
				return;
			}
			if(objs.Length > 1) {
				txtName.Text = objs.Length.ToString() + " selected styles...";
				txtName.Enabled = false;
			}
			else {
				bool readOnly = !NavBar.Styles[StyleList.SelectedItem.ToString()].CanDelete;
				txtName.ReadOnly = readOnly;
				txtName.ForeColor = readOnly ? SystemColors.ControlDark : SystemColors.WindowText;
				txtName.BackColor = SystemColors.Window;
				txtName.Text = StyleList.SelectedItem.ToString();
				txtName.Enabled = true;
			}
		}

		private void btAdd_Click(object sender, System.EventArgs e) {
			if(NavBar == null) return;
			// Styles.Add() supplies the new style's name; Items.Add returns its sorted position,
			// which then becomes the only selection.
			ViewStyle style = NavBar.Styles.Add(); 
			int index = StyleList.Items.Add(style.StyleName);
			StyleList.ClearSelected();
			StyleList.SelectedIndex = index;
		}
		private void btClear_Click(object sender, System.EventArgs e) {
			updateSL = true;
			// Walking backwards keeps the indices still to be visited valid after each RemoveAt;
			// styles with CanDelete false are kept.
			for(int i = StyleList.Items.Count - 1; i >= 0; i-- ) {
				string stylename = StyleList.Items[i].ToString();
				if(NavBar.Styles[stylename].CanDelete) {
					this.NavBar.Styles.Remove(stylename);
					this.StyleList.Items.RemoveAt(i);
				}
			}
			updateSL = false;
			// If items remain but none is selected, the first one is selected. Otherwise the
			// handler is called directly, because updateSL blocked it during removal and the grid
			// would still show deleted styles.
			if(StyleList.SelectedIndex < 0 && StyleList.Items.Count > 0) StyleList.SelectedIndex = 0;
			else StyleList_SelectedIndexChanged(null, null);
			if(NavBar != null) NavBar.LayoutChanged();
		}

		private void btRemove_Click(object sender, System.EventArgs e) {
			if(FocusedStyles == null) return;
			StyleList.BeginUpdate();
			int index = 0;
			// Goes from the highest selected index down, so removals don't shift indices still to
			// be read; index ends as the lowest selected index and is used to place the new
			// selection.
			for(int i = StyleList.SelectedIndices.Count - 1; i >= 0; i--) {
				index = StyleList.SelectedIndices[i];
				string stylename = StyleList.Items[index].ToString();
				if(NavBar.Styles[stylename].CanDelete) {
					this.NavBar.Styles.Remove(stylename);
					this.StyleList.Items.RemoveAt(index);
				}
			}
			StyleList.EndUpdate();
			SelectItem(StyleList, index);
			NavBar.LayoutChanged();
		}

		private void btReset_Click(object sender, System.EventArgs e) {
			if(NavBar != null) {
				NavBar.ResetStyles();
				pgMain.Refresh();
				NavBar.LayoutChanged();
			}
		}
		/// <summary>
		/// Renames by adding a style under the typed name, copying the old style into it with
		/// AssignTo and removing the old entry. An empty name reverts to the old one. If Add
		/// throws, the message is shown as a warning and the box is reset.
		/// </summary>
		private void ChangeName() {
			if(StyleList.SelectedItem == null) return;
			string newName = txtName.Text, oldName = StyleList.SelectedItem.ToString();
			if(newName == "") {
				txtName.Text = oldName; newName = oldName;
			}
			if(newName == oldName) return;
			ViewStyle newStyle = null;
			try {
				newStyle = this.NavBar.Styles.Add(newName, "");
			}
			catch(Exception ex) {
				 MessageBox.Show(ex.Message, "Warning" , MessageBoxButtons.OK , MessageBoxIcon.Warning);
			}
			if(newStyle != null) {
				StyleList.BeginUpdate();
				updateSL = true;
				NavBar.Styles[oldName].AssignTo(newStyle);
				NavBar.Styles.Remove(oldName);
				int index = StyleList.SelectedIndex;
				StyleList.ClearSelected();
				// The list is sorted, so the new name's final position is found by searching
				// instead of being taken as index.
				StyleList.Items.RemoveAt(index);
				StyleList.Items.Insert(index, newName);
				for(int i = 0; i < StyleList.Items.Count; i++) {
					if(StyleList.Items[i].ToString() == newName) {
						StyleList.SelectedIndex = i; break;
					}
				}
				updateSL = false;
				StyleList.EndUpdate();
			}
			else txtName.Text = oldName;
			ShowCollectionProperties(FocusedStyles);
		}

		private void txtName_Validated(object sender, System.EventArgs e) {
			if(!updating) ChangeName();
		}

		private void txtName_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e) {
			// Enter commits the rename at once; updating blocks the Validated handler meanwhile.
			if(e.KeyData == Keys.Enter) {
				updating = true;
				ChangeName();
				updating = false;
			}
		}

		/// <summary>
		/// Styles whose StyleCreator is "NavBarControl" are drawn blue, or light yellow when
		/// selected; others use window text, or active caption text when selected. Names missing
		/// from NavBar.Styles are skipped without drawing the background.
		/// </summary>
		private void StyleList_DrawItem(object sender, System.Windows.Forms.DrawItemEventArgs e) {
			if(e.Index < 0) return;
			string name = StyleList.Items[e.Index].ToString();
			Brush foreBrush = SystemBrushes.WindowText;
			if(NavBar.Styles[name] == null) return;
			e.DrawBackground();
			if((e.State & DrawItemState.Focus) != 0) e.DrawFocusRectangle();
			if(NavBar.Styles[name].StyleCreator == "NavBarControl") foreBrush = Brushes.Blue;
			if((e.State & DrawItemState.Selected) != 0) {
				if(foreBrush == Brushes.Blue)
					foreBrush = Brushes.LightYellow;
				else foreBrush = SystemBrushes.ActiveCaptionText;
			}
			StringFormat strF = new StringFormat();
			strF.Trimming = StringTrimming.EllipsisCharacter;
			e.Graphics.DrawString(name, e.Font, foreBrush, e.Bounds, strF);
			strF.Dispose();
		}

		private void chbLayout_CheckedChanged(object sender, System.EventArgs e) {
			pnlLayout.Visible = chbLayout.Checked;
			// Image 1 marks the checked state and image 0 the unchecked one.
			chbLayout.Image = imageList1.Images[chbLayout.Checked ? 1 : 0];
		}
		protected virtual void LoadStyles(string name) {
			StyleLayout.LoadStyles(name, NavBar.Styles, true);
			NavBar.LayoutChanged();
		}
		protected virtual void SaveStyles(string name) {
			StyleLayout.SaveStyles(name, NavBar.Styles, "XtraNavBar"); 
		}

		private void btnLoad_Click(object sender, System.EventArgs e) {
			OpenFileDialog dlg=new OpenFileDialog();
			dlg.Filter = "XML files(*.xml)|*.xml|All files|*.*";
			if(dlg.ShowDialog()==DialogResult.OK)
			{
				LoadStyles(dlg.FileName);
				// The list is rebuilt because loading can add or replace styles.
				FillData();
			}
		}

		private void btnSave_Click(object sender, System.EventArgs e) {
			SaveFileDialog dlg=new SaveFileDialog();
			dlg.Filter = "XML files(*.xml)|*.xml|All files|*.*";
			if(dlg.ShowDialog()==DialogResult.OK) {
				SaveStyles(dlg.FileName);
			}
		}
	}
}
