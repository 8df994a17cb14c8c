using System;
using System.Collections.Specialized;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using System.Xml;

namespace TF.Winform.Configuration
{
	/// <summary>
	/// Keeps window layout in ConfigurationXml.xml beside the program that defines the form, one
	/// section per name: &lt;configuration&gt;&lt;section name="MainWindow"&gt;&lt;add key="MainWindow.Left" value="10" /&gt;...
	/// Keys are "form name.Left/Top/Width/Height" and "split container name.SplitterDistance".
	/// </summary>
	public static class ConfigurationXml
	{
		private const string FileName = "ConfigurationXml.xml";

		/// <summary>
		/// Restores the form's bounds from the section named after the form. Nothing changes
		/// while no bounds are saved.
		/// </summary>
		public static void LoadConfiguration(Form form)
		{
			NameValueCollection _values = GetSection(form, form.Name);
			int _left, _top, _width, _height;
			if (TryGet(_values, form.Name + ".Left", out _left) && TryGet(_values, form.Name + ".Top", out _top) &&
				TryGet(_values, form.Name + ".Width", out _width) && TryGet(_values, form.Name + ".Height", out _height))
			{
				form.StartPosition = FormStartPosition.Manual;
				form.Bounds = new Rectangle(_left, _top, _width, _height);
			}
		}

		/// <summary>
		/// Restores the splitter of the split container from the given section.
		/// </summary>
		public static void LoadConfiguration(Form form, string section, SplitContainer splitContainer)
		{
			int _distance;
			if (TryGet(GetSection(form, section), splitContainer.Name + ".SplitterDistance", out _distance))
			{
				splitContainer.SplitterDistance = _distance;
			}
		}

		/// <summary>
		/// Adds the form's bounds (its normal bounds while minimized or maximized) to the values.
		/// </summary>
		/// <returns>The same collection.</returns>
		public static NameValueCollection AppendConfiguration(NameValueCollection values, Form form)
		{
			Rectangle _bounds = form.WindowState == FormWindowState.Normal ? form.Bounds : form.RestoreBounds;
			values.Set(form.Name + ".Left", _bounds.Left.ToString(CultureInfo.InvariantCulture));
			values.Set(form.Name + ".Top", _bounds.Top.ToString(CultureInfo.InvariantCulture));
			values.Set(form.Name + ".Width", _bounds.Width.ToString(CultureInfo.InvariantCulture));
			values.Set(form.Name + ".Height", _bounds.Height.ToString(CultureInfo.InvariantCulture));
			return values;
		}

		/// <summary>
		/// Adds the splitter position of the split container to the values.
		/// </summary>
		/// <returns>The same collection.</returns>
		public static NameValueCollection AppendConfiguration(NameValueCollection values, SplitContainer splitContainer)
		{
			values.Set(splitContainer.Name + ".SplitterDistance", splitContainer.SplitterDistance.ToString(CultureInfo.InvariantCulture));
			return values;
		}

		/// <summary>
		/// Replaces the section's values in the file with the given ones; other sections are kept.
		/// </summary>
		public static void SetSection(Form form, string section, NameValueCollection values)
		{
			XmlDocument _document = Load(form);
			XmlElement _section = FindSection(_document, section);
			if (_section == null)
			{
				_section = _document.CreateElement("section");
				_section.SetAttribute("name", section);
				_document.DocumentElement.AppendChild(_section);
			}
			_section.RemoveAll();
			_section.SetAttribute("name", section);
			foreach (string _key in values.AllKeys)
			{
				XmlElement _add = _document.CreateElement("add");
				_add.SetAttribute("key", _key);
				_add.SetAttribute("value", values[_key]);
				_section.AppendChild(_add);
			}
			_document.Save(GetFilePath(form));
		}

		/// <summary>
		/// The section's values; empty when the file or the section does not exist.
		/// </summary>
		private static NameValueCollection GetSection(Form form, string section)
		{
			NameValueCollection _values = new NameValueCollection();
			XmlElement _section = FindSection(Load(form), section);
			if (_section != null)
			{
				foreach (XmlElement _add in _section.GetElementsByTagName("add"))
				{
					_values.Set(_add.GetAttribute("key"), _add.GetAttribute("value"));
				}
			}
			return _values;
		}

		private static XmlElement FindSection(XmlDocument document, string section)
		{
			foreach (XmlElement _section in document.DocumentElement.GetElementsByTagName("section"))
			{
				if (_section.GetAttribute("name") == section)
				{
					return _section;
				}
			}
			return null;
		}

		/// <summary>
		/// The file's document, or a new one with an empty configuration element.
		/// </summary>
		private static XmlDocument Load(Form form)
		{
			XmlDocument _document = new XmlDocument();
			string _filePath = GetFilePath(form);
			if (File.Exists(_filePath))
			{
				_document.Load(_filePath);
			}
			else
			{
				_document.AppendChild(_document.CreateXmlDeclaration("1.0", "utf-8", null));
				_document.AppendChild(_document.CreateElement("configuration"));
			}
			return _document;
		}

		private static string GetFilePath(Form form)
		{
			return Path.Combine(Path.GetDirectoryName(form.GetType().Assembly.Location), FileName);
		}

		private static bool TryGet(NameValueCollection values, string key, out int value)
		{
			return int.TryParse(values[key], NumberStyles.Integer, CultureInfo.InvariantCulture, out value);
		}
	}
}
