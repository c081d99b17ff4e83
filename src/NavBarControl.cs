using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraNavBar {
	/// <summary>
	/// The bar's named styles and the style each of its elements uses, as the design pages in Frames
	/// edit them. Drawing the bar is not part of this library.
	/// </summary>
	public class NavBarControl : Control {
		private ViewStyleCollection styles = new ViewStyleCollection();
		private Hashtable viewStyles = new Hashtable();
		private int lockUpdate = 0;
		public NavBarControl() {
			// The elements are the properties of ViewStylesInfo. Each gets a style of its own name,
			// which the bar creates and so can't be deleted.
			foreach(PropertyDescriptor element in TypeDescriptor.GetProperties(typeof(ViewStylesInfo))) {
				styles.Add(element.Name, "NavBarControl");
				viewStyles[element.Name] = element.Name;
			}
		}
		public ViewStyleCollection Styles { get { return styles; } }
		/// <summary>Element name to the name of the style that element uses.</summary>
		public Hashtable ViewStyles { get { return viewStyles; } }
		public ViewStylesInfo ViewStylesInfo { get { return new ViewStylesInfo(this); } }
		/// <summary>Gives the bar's own styles their default look back.</summary>
		public void ResetStyles() {
			foreach(DictionaryEntry entry in viewStyles)
				new ViewStyle("", "").AssignTo(styles[(string)entry.Key]);
		}
		public void BeginUpdate() {
			lockUpdate++;
		}
		public void EndUpdate() {
			if(--lockUpdate == 0) LayoutChanged();
		}
		public void LayoutChanged() {
			if(lockUpdate == 0) Invalidate();
		}
	}

	/// <summary>
	/// The View Styles page's grid object: for each element of the bar, the name of the style it uses.
	/// </summary>
	public class ViewStylesInfo {
		private NavBarControl navBar;
		public ViewStylesInfo(NavBarControl navBar) {
			this.navBar = navBar;
		}
		private string GetStyle(string element) {
			return (string)navBar.ViewStyles[element];
		}
		private void SetStyle(string element, string styleName) {
			navBar.ViewStyles[element] = styleName;
			navBar.LayoutChanged();
		}
		public string Background { get { return GetStyle("Background"); } set { SetStyle("Background", value); } }
		public string GroupHeader { get { return GetStyle("GroupHeader"); } set { SetStyle("GroupHeader", value); } }
		public string GroupBackground { get { return GetStyle("GroupBackground"); } set { SetStyle("GroupBackground", value); } }
		public string Item { get { return GetStyle("Item"); } set { SetStyle("Item", value); } }
		public string ItemHotTracked { get { return GetStyle("ItemHotTracked"); } set { SetStyle("ItemHotTracked", value); } }
		public string ItemPressed { get { return GetStyle("ItemPressed"); } set { SetStyle("ItemPressed", value); } }
	}
}
