/*
 * Maps each slide type name to a SortedList, keyed by template name, of the templates read from an
 * XML file that support it. Load expects a Templates root with Template elements carrying name,
 * desc, thumbnail, swf and player attributes, an optional Image element with Width and Height, and
 * a SlideTypes list; the text of each SlideType becomes a key. Reload empties the existing lists
 * and loads again.
 */
using TORVATIA;
using System.Collections;
using System.Windows.Forms;
using System.Xml;

namespace TORVATIA
{
	/// <summary>
	/// Summary description for TemplateTypes.
	/// </summary>
	public class TemplateTypes : Hashtable
	{
		public TemplateTypes(string file)
		{
			m_sFile = file;
			Load();
		}
		public void Reload()
		{
			// Lists are cleared, not removed, so a slide type absent from the new file stays as a
			// key with an empty list.
			foreach (SortedList templates in Values)
			{
				templates.Clear();
			}
			Load();
		}
		private void Load()
		{
			XmlDocument doc = new XmlDocument();
			doc.Load(m_sFile);
			XmlNode templatesNode = doc.SelectSingleNode("Templates");
			foreach (XmlNode templateNode in templatesNode.SelectNodes("Template"))
			{
				string	sName = templateNode.Attributes.GetNamedItem("name").InnerText;
				string	sDesc = templateNode.Attributes.GetNamedItem("desc").InnerText;
				string	sThumb = templateNode.Attributes.GetNamedItem("thumbnail").InnerText;
				string	sSwf = templateNode.Attributes.GetNamedItem("swf").InnerText;
				string	sPlayer = templateNode.Attributes.GetNamedItem("player").InnerText;
				string	sHeight = "";
				string	sWidth = "";
				XmlNode imageNode = templateNode.SelectSingleNode("Image");
				if(imageNode!=null)
				{
					
					sWidth = imageNode.Attributes.GetNamedItem("Width").InnerText;
					sHeight = imageNode.Attributes.GetNamedItem("Height").InnerText;
				}

				XmlNode slideTypesNode = templateNode.SelectSingleNode("SlideTypes");
				foreach (XmlNode slideTypeNode in slideTypesNode.SelectNodes("SlideType"))
				{
					bool bDefault = false;
					if (slideTypeNode.Attributes.GetNamedItem("default") != null)
						bDefault = bool.Parse(slideTypeNode.Attributes.GetNamedItem("default").InnerText);
					// A separate Template is built for each slide type because the default flag
					// belongs to that entry; a later template with the same name replaces the
					// earlier one in the list.
					Template template = new Template(sName, sDesc, sThumb, sSwf, sPlayer, sHeight, sWidth, bDefault);

					if (this[slideTypeNode.InnerText] == null)
						this[slideTypeNode.InnerText] = new SortedList();

					SortedList templates = this[slideTypeNode.InnerText] as SortedList;
					templates[sName] = template;
				}
			}
		}

		private string m_sFile;
	}
}
