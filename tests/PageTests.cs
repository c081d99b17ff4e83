/*
 * Drives both design pages through the window that Example.Program.CreateWindow builds around a
 * fresh NavBarControl. The page's controls are found by name, its buttons are clicked, and
 * protected methods are called by reflection. Results are checked against the bar's Styles and
 * ViewStyles as well as against the designer's list, name box and property grid. xUnit builds a
 * new instance for each test, so each test gets its own bar and shown window, and Dispose closes
 * that window afterwards.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using DevExpress.XtraNavBar;
using DevExpress.XtraNavBar.Frames;
using Xunit;

namespace Tests {
	/// <summary>Both pages open on one NavBarControl, in the window that the example opens.</summary>
	public class PageTests : IDisposable {
		/// <summary>
		/// The bar's own styles in sorted order; the NavBarControl constructor adds one style named
		/// after each property of ViewStylesInfo.
		/// </summary>
		static readonly string[] OwnStyles = { "Background", "GroupBackground", "GroupHeader", "Item", "ItemHotTracked", "ItemPressed" };
		NavBarControl navBar = new NavBarControl();
		Form form;
		Control designer, viewStyles;
		public PageTests() {
			form = Example.Program.CreateWindow(navBar);
			form.Show();
			// The pages are looked up by their control Name, and the collection indexer gives null
			// when no child has that name.
			designer = form.Controls["StyleDesigner"];
			viewStyles = form.Controls["ViewStyles"];
		}
		public void Dispose() {
			form.Dispose();
		}
		/// <summary>
		/// Searches every descendant and takes the first match; with no match, indexing the empty
		/// array throws.
		/// </summary>
		T Find<T>(Control page, string name) where T : Control {
			return (T)page.Controls.Find(name, true)[0];
		}
		ListBox List { get { return Find<ListBox>(designer, "StyleList"); } }
		TextBox NameBox { get { return Find<TextBox>(designer, "txtName"); } }
		/// <summary>
		/// Single throws unless exactly one PropertyGrid is a direct child of the page.
		/// </summary>
		object[] GridObjects { get { return designer.Controls.OfType<PropertyGrid>().Single().SelectedObjects; } }
		string[] Items { get { return List.Items.Cast<object>().Select(item => item.ToString()).ToArray(); } }
		void Click(Control page, string button) {
			Find<Button>(page, button).PerformClick();
		}
		/// <summary>Calls a protected method, as the framework or a subclass would.</summary>
		static void Call(object target, Type type, string method, params object[] args) {
			// The method is looked up on the given type rather than on the target's own type, so
			// protected members declared on ListBox or Control are found; only non-public instance
			// methods are searched.
			type.GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, args);
		}
		void Select(params string[] names) {
			List.ClearSelected();
			// A name missing from the list gives index -1, which SetSelected rejects with an
			// exception.
			foreach(string name in names) List.SetSelected(List.Items.IndexOf(name), true);
		}

		[Fact]
		public void OpenListsSortedNamesAndShowsTheFirst() {
			Assert.Equal(OwnStyles, Items);
			Assert.Equal(DrawMode.OwnerDrawFixed, List.DrawMode);
			Assert.Equal(0, List.SelectedIndex);
			Assert.Equal(new object[] { navBar.Styles["Background"] }, GridObjects);
			Assert.Equal("Background", NameBox.Text);
		}
		[Fact]
		public void OwnStylesAreDrawnBlue() {
			Click(designer, "btAdd");
			using(Bitmap bitmap = new Bitmap(200, List.ItemHeight))
			using(Graphics graphics = Graphics.FromImage(bitmap)) {
				// Each item is drawn into the bitmap by calling OnDrawItem directly. The bar's own
				// Background must leave a strongly blue pixel and the user's Style1 must not.
				foreach(string name in new[] { "Background", "Style1" }) {
					graphics.Clear(Color.White);
					Call(List, typeof(ListBox), "OnDrawItem", new DrawItemEventArgs(graphics, List.Font,
						new Rectangle(Point.Empty, bitmap.Size), List.Items.IndexOf(name), DrawItemState.None));
					// Pixel i sits at x = i % width, y = i / width; with width 200, i = 450 is
					// (50, 2). A pixel such as (0, 0, 255) counts as blue, while (100, 100, 255)
					// does not.
					bool blue = Enumerable.Range(0, bitmap.Width * bitmap.Height)
						.Select(i => bitmap.GetPixel(i % bitmap.Width, i / bitmap.Width)).Any(c => c.B > 200 && c.R < 60 && c.G < 60);
					Assert.Equal(name == "Background", blue);
				}
			}
		}
		[Fact]
		public void SeveralSelectedStylesAreEditedTogether() {
			Click(designer, "btAdd");
			Click(designer, "btAdd");
			Select("Style1", "Style2");
			Assert.Equal(new object[] { navBar.Styles["Style1"], navBar.Styles["Style2"] }, GridObjects);
			Assert.Equal("2 selected styles...", NameBox.Text);
			Assert.False(NameBox.Enabled);
			Assert.True(Find<Button>(designer, "btRemove").Enabled);
			// Mixing an own style into the selection must disable Remove, because own styles can't
			// be deleted.
			Select("Style1", "Item");
			Assert.False(Find<Button>(designer, "btRemove").Enabled);
		}
		[Fact]
		public void AddSelectsANewStyle() {
			Click(designer, "btAdd");
			Assert.Equal(OwnStyles.Concat(new[] { "Style1" }), Items);
			Assert.Equal("Style1", List.SelectedItem);
			Assert.Equal(new object[] { navBar.Styles["Style1"] }, GridObjects);
		}
		[Fact]
		public void RemoveMovesTheSelectionToTheLowestRemovedPosition() {
			// The four adds give Style1 to Style4 at indices 6 to 9. Removing indices 6 and 8
			// leaves Style2 at index 6, the lowest removed position, so Style2 ends up selected.
			for(int i = 0; i < 4; i++) Click(designer, "btAdd");
			Select("Style1", "Style3");
			Click(designer, "btRemove");
			Assert.Equal(OwnStyles.Concat(new[] { "Style2", "Style4" }), Items);
			Assert.Null(navBar.Styles["Style3"]);
			Assert.Equal("Style2", List.SelectedItem);
		}
		[Fact]
		public void ClearKeepsOnlyTheControlsOwnStyles() {
			Click(designer, "btAdd");
			Click(designer, "btAdd");
			Click(designer, "btClear");
			Assert.Equal(OwnStyles, Items);
			Assert.Equal(OwnStyles.Length, navBar.Styles.Count);
			// A control with only user styles: Clear empties the list, which still draws its focus.
			foreach(string name in OwnStyles) navBar.Styles.Remove(name);
			Call(designer, typeof(StyleDesigner), "FillData");
			Click(designer, "btAdd");
			Click(designer, "btClear");
			Assert.Empty(Items);
			Assert.Equal("(null)", NameBox.Text);
			using(Bitmap bitmap = new Bitmap(10, 10))
			using(Graphics graphics = Graphics.FromImage(bitmap))
				Call(List, typeof(ListBox), "OnDrawItem", new DrawItemEventArgs(graphics, List.Font, Rectangle.Empty, -1, DrawItemState.Focus));
		}
		[Fact]
		public void DefaultSettingsGiveTheDefaultLookBack() {
			navBar.Styles["Background"].BackColor = Color.Red;
			Click(designer, "btReset");
			// SystemColors.Control is the BackColor a new ViewStyle starts with.
			Assert.Equal(SystemColors.Control, navBar.Styles["Background"].BackColor);
			Assert.Equal(new object[] { navBar.Styles["Background"] }, GridObjects);
		}
		[Fact]
		public void RenameKeepsTheLookAndAnEmptyNameReverts() {
			// Background is selected when the page opens, and an own style's name can't be edited.
			Assert.True(NameBox.ReadOnly);
			Click(designer, "btAdd");
			Assert.False(NameBox.ReadOnly);
			navBar.Styles["Style1"].BackColor = Color.Red;
			NameBox.Text = "Renamed";
			// Enter commits the rename, and the same style object carries its red look under the
			// new key.
			Call(NameBox, typeof(Control), "OnKeyDown", new KeyEventArgs(Keys.Enter));
			Assert.Null(navBar.Styles["Style1"]);
			Assert.Equal(Color.Red, navBar.Styles["Renamed"].BackColor);
			Assert.Equal("Renamed", List.SelectedItem);
			NameBox.Text = "";
			Call(NameBox, typeof(Control), "OnValidated", EventArgs.Empty);
			Assert.Equal("Renamed", NameBox.Text);
			NameBox.Text = "Left";
			Call(NameBox, typeof(Control), "OnValidated", EventArgs.Empty);
			Assert.Equal(OwnStyles.Concat(new[] { "Left" }), Items);
			Assert.Equal(new object[] { navBar.Styles["Left"] }, GridObjects);
			// A name typed but not yet validated is kept when the page closes.
			NameBox.Text = "Closed";
			designer.Dispose();
			Assert.NotNull(navBar.Styles["Closed"]);
		}
		[Fact]
		public void LayoutToggleShowsAndHidesTheLayoutPanel() {
			CheckBox toggle = Find<CheckBox>(designer, "chbLayout");
			Panel layout = Find<Panel>(designer, "pnlLayout");
			Assert.False(layout.Visible);
			toggle.Checked = true;
			Assert.True(layout.Visible);
			toggle.Checked = false;
			Assert.False(layout.Visible);
		}
		[Fact]
		public void LoadingASavedLayoutSetsTheSavedStylesAgain() {
			// GetTempFileName creates an empty file, which SaveStyles then overwrites.
			string file = Path.GetTempFileName();
			Click(designer, "btAdd");
			navBar.Styles["Item"].BackColor = Color.Red;
			Call(designer, typeof(StyleDesigner), "SaveStyles", file);
			// The file's style order is not fixed, so its names are sorted before they are
			// compared with the list.
			Assert.Equal(Items, XDocument.Load(file).Root.Elements("Style").Select(style => (string)style.Attribute("StyleName")).OrderBy(name => name));
			Click(designer, "btAdd");
			Select("Style1");
			Click(designer, "btRemove");
			navBar.Styles["Item"].BackColor = Color.Green;
			// Style2 was added after the save and Style1 was removed. The expected result, which
			// has Style1 again and no Style2, means the load drops user styles that the file lacks
			// and brings back the ones it holds.
			Call(designer, typeof(StyleDesigner), "LoadStyles", file);
			Call(designer, typeof(StyleDesigner), "FillData");
			File.Delete(file);
			Assert.Equal(OwnStyles.Concat(new[] { "Style1" }), Items);
			Assert.Equal(Color.Red, navBar.Styles["Item"].BackColor);
		}
		[Fact]
		public void ViewStylesGridSetsTheStyleAnElementUses() {
			PropertyGrid grid = Find<PropertyGrid>(viewStyles, "pg");
			Assert.IsType<ViewStylesInfo>(grid.SelectedObject);
			PropertyDescriptorCollection entries = TypeDescriptor.GetProperties(grid.SelectedObject);
			Assert.Equal(OwnStyles, entries.Cast<PropertyDescriptor>().Select(entry => (string)entry.GetValue(grid.SelectedObject)).OrderBy(name => name));
			// Setting the value through the descriptor runs ViewStylesInfo.SetStyle, which writes
			// the bar's ViewStyles table.
			entries["Item"].SetValue(grid.SelectedObject, "Background");
			Assert.Equal("Background", navBar.ViewStyles["Item"]);
		}
		[Fact]
		public void ViewStylesDefaultSettingsGiveEachElementItsOwnStyle() {
			// navBar.ViewStylesInfo returns a new wrapper on each call, but every wrapper writes
			// to the same table.
			navBar.ViewStylesInfo.Item = "Background";
			Click(viewStyles, "btReset");
			Assert.Equal("Item", navBar.ViewStyles["Item"]);
		}
	}
}
