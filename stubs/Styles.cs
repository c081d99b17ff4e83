// Stand-in for the shared library's named styles and their layout files, which can't be had here:
// the members that the pages in src/ and NavBarControl call, and no more.
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace DevExpress.Utils {
	/// <summary>
	/// A named look. StyleCreator names who made the style; only a user's style, made by no one,
	/// can be deleted.
	/// </summary>
	public class ViewStyle {
		private string styleName, styleCreator;
		private Color backColor = SystemColors.Control, foreColor = SystemColors.ControlText;
		private Font font = Control.DefaultFont;
		public ViewStyle(string styleName, string styleCreator) {
			this.styleName = styleName;
			this.styleCreator = styleCreator;
		}
		public string StyleName { get { return styleName; } }
		public string StyleCreator { get { return styleCreator; } }
		public bool CanDelete { get { return styleCreator == ""; } }
		public Color BackColor {
			get { return backColor; }
			set { backColor = value; }
		}
		public Color ForeColor {
			get { return foreColor; }
			set { foreColor = value; }
		}
		public Font Font {
			get { return font; }
			set { font = value; }
		}
		/// <summary>Copies this style's look into style; the name and creator stay.</summary>
		public void AssignTo(ViewStyle style) {
			style.BackColor = BackColor;
			style.ForeColor = ForeColor;
			style.Font = Font;
		}
	}

	/// <summary>Styles by name; foreach yields DictionaryEntry items keyed by name.</summary>
	public class ViewStyleCollection : DictionaryBase {
		/// <summary>The style of that name, or null.</summary>
		public ViewStyle this[string name] { get { return (ViewStyle)Dictionary[name]; } }
		/// <summary>Adds a user's style under the first free name of the form StyleN.</summary>
		public ViewStyle Add() {
			int i = 1;
			while(Dictionary.Contains("Style" + i)) i++;
			return Add("Style" + i, "");
		}
		public ViewStyle Add(string name, string creator) {
			if(Dictionary.Contains(name)) throw new ArgumentException("A style named '" + name + "' already exists.");
			ViewStyle style = new ViewStyle(name, creator);
			Dictionary.Add(name, style);
			return style;
		}
		public void Remove(string name) {
			Dictionary.Remove(name);
		}
	}
}

namespace DevExpress.Utils.Serializing {
	/// <summary>
	/// Saves styles to an XML file and loads them back: one Style element a style, with its name,
	/// its creator and every property of its look.
	/// </summary>
	public class StyleLayout {
		/// <summary>Writes every style under a root element named rootName.</summary>
		public static void SaveStyles(string fileName, ViewStyleCollection styles, string rootName) {
			XmlDocument doc = new XmlDocument();
			XmlElement root = doc.CreateElement(rootName);
			doc.AppendChild(root);
			foreach(DictionaryEntry entry in styles) {
				ViewStyle style = (ViewStyle)entry.Value;
				XmlElement element = doc.CreateElement("Style");
				element.SetAttribute("StyleName", style.StyleName);
				element.SetAttribute("StyleCreator", style.StyleCreator);
				foreach(PropertyDescriptor look in TypeDescriptor.GetProperties(style))
					if(!look.IsReadOnly) element.SetAttribute(look.Name, look.Converter.ConvertToInvariantString(look.GetValue(style)));
				root.AppendChild(element);
			}
			doc.Save(fileName);
		}
		/// <summary>
		/// Gives each style that the file names the file's look, adding the names the collection lacks.
		/// With replaceStyles, the styles that can be deleted go first, so those the file lacks are dropped.
		/// </summary>
		public static void LoadStyles(string fileName, ViewStyleCollection styles, bool replaceStyles) {
			XmlDocument doc = new XmlDocument();
			doc.Load(fileName);
			if(replaceStyles) {
				ArrayList names = new ArrayList();
				foreach(DictionaryEntry entry in styles)
					if(((ViewStyle)entry.Value).CanDelete) names.Add(entry.Key);
				foreach(string name in names) styles.Remove(name);
			}
			foreach(XmlElement element in doc.DocumentElement.SelectNodes("Style")) {
				string name = element.GetAttribute("StyleName");
				ViewStyle style = styles[name];
				if(style == null) style = styles.Add(name, element.GetAttribute("StyleCreator"));
				foreach(PropertyDescriptor look in TypeDescriptor.GetProperties(style))
					if(!look.IsReadOnly && element.HasAttribute(look.Name))
						look.SetValue(style, look.Converter.ConvertFromInvariantString(element.GetAttribute(look.Name)));
			}
		}
	}
}
