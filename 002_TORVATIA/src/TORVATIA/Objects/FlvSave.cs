/*
 * Extends the image settings with video options: a fast-forward flag and a Scale child element
 * holding the mode, aspect-ratio flag, height and width, all kept as strings. Import and Render
 * call the image versions first, then handle these extra values.
 */
using System.Xml;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using EldaVia.MediaLibrary;

namespace TORVATIA.Objects
{
	/// <summary>
	/// Summary description for RCFlvSave.
	/// </summary>
	public class FlvSave : ImageSave, FLV.Exporter, Image.Exporter, FLV.Importer, Image.Importer
	{
		public FlvSave()
		{
		}

		public override void Import(XmlNode node)
		{
			base.Import (node);
			// Files without AllowFastForward read as "False".
			if (node.Attributes["AllowFastForward"] != null)
			{
				m_sAllowFastForward = node.Attributes["AllowFastForward"].InnerText;
			}
			else
			{
				m_sAllowFastForward = false.ToString();
			}
			// The Scale element and its Mode, AspectRatio, Height and Width attributes are
			// required, and a missing one throws NullReferenceException.
			XmlNode nScale = node.SelectSingleNode("Scale");
			m_sScaleMode = nScale.Attributes.GetNamedItem("Mode").InnerText;
			m_sAspectRatio = nScale.Attributes["AspectRatio"].InnerText;
			m_sHeight = nScale.Attributes["Height"].InnerText;
			m_sWidth = nScale.Attributes["Width"].InnerText;
		}

		public override void Render(XmlTextWriter writer)
		{
			base.Render (writer);
			// This attribute goes on the same element as the base attributes, so it must be
			// written before the Scale element is opened.
			writer.WriteAttributeString("AllowFastForward",m_sAllowFastForward);
			writer.WriteStartElement("Scale");
			writer.WriteAttributeString("Mode",m_sScaleMode);
			writer.WriteAttributeString("AspectRatio", m_sAspectRatio);
			writer.WriteAttributeString("Height", m_sHeight);
			writer.WriteAttributeString("Width", m_sWidth);
			writer.WriteEndElement();
		}
		public string FLVHeight
		{
			get{return m_sHeight;}
			set{m_sHeight = value;}
		}
		public string FLVWidth
		{
			get{return m_sWidth;}
			set{m_sWidth = value;}
		}
		public string MaintainAspectRatio
		{
			get{return m_sAspectRatio;}
			set{m_sAspectRatio = value;}
		}
		public string ScaleMode
		{
			get{return m_sScaleMode;}
			set{m_sScaleMode = value;}
		}
		#region Private Variables
		private string m_sScaleMode;
		private string m_sHeight;
		private string m_sWidth;
		private string m_sAspectRatio;

		#endregion

		#region Properties
		public string AllowFastForward
		{
			get{return m_sAllowFastForward;}
			set{m_sAllowFastForward = value;}
		}
		#endregion
		private string m_sAllowFastForward;
	}
}
