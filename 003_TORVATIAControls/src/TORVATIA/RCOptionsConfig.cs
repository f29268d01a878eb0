/*
 * The options store: key and value pairs kept in an XML file in the user's application-data
 * folder. GetValue gives null for a key it lacks; AddKeyValue sets a key and Save writes the file.
 */
using System;
using System.IO;
using System.Xml;

namespace TORVATIA
{
	public class RCOptionsConfig
	{
		private XmlDocument m_Doc = new XmlDocument();

		public RCOptionsConfig()
		{
			if (File.Exists(FileName))
				m_Doc.Load(FileName);
			else
				m_Doc.AppendChild(m_Doc.CreateElement("Options"));
		}

		public static string FileName
		{
			get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "TORVATIA", "options.xml"); }
		}

		private XmlElement Find(string key)
		{
			foreach (XmlElement e in m_Doc.DocumentElement.SelectNodes("Option"))
				if (e.GetAttribute("key") == key)
					return e;
			return null;
		}

		public string GetValue(string key)
		{
			XmlElement e = Find(key);
			return e == null ? null : e.GetAttribute("value");
		}

		public void AddKeyValue(string key, string value)
		{
			XmlElement e = Find(key);
			if (e == null)
			{
				e = m_Doc.CreateElement("Option");
				e.SetAttribute("key", key);
				m_Doc.DocumentElement.AppendChild(e);
			}
			e.SetAttribute("value", value);
		}

		public void Save()
		{
			Directory.CreateDirectory(Path.GetDirectoryName(FileName));
			m_Doc.Save(FileName);
		}
	}
}
