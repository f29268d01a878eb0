/*
 * Reads and writes an image's settings on an XML node. For a chosen image, Import resolves the
 * node's embedded bytes or old Id attribute to a media item by raising ImageAdded and taking back
 * the item the handler sets. Render writes the type and FadeEnabled, plus the item's ID but never
 * its bytes. FadeEnabled defaults to "True" when the node has none.
 */
using System;
using System.Xml;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using EldaVia.MediaLibrary;

namespace TORVATIA.Objects
{
	public class ImageSave : Image.Exporter, Image.Importer
	{
		public event ImageAddEventHandler ImageAdded;

		public ImageSave()
		{
		}
		public virtual void Import(XmlNode node)
		{
			byte[] bytes = Convert.FromBase64String(node.InnerText);
			m_ImgType = (Image.ImgType)Enum.Parse(typeof(Image.ImgType), node.Attributes.GetNamedItem("type").Value);
			switch (m_ImgType)
			{
				case Image.ImgType.IMG_CHOOSE:
					if (ImageAdded != null)
					{
						ImageAddEventArgs	img = null;
						XmlNode xOldId = node.Attributes.GetNamedItem("Id");
						// Bytes take precedence, and then the extension attribute is required;
						// with no handler, Item is left unchanged.
						if (bytes.Length != 0)
							img = new ImageAddEventArgs(bytes, node.Attributes.GetNamedItem("extension").InnerText);
						else if (xOldId != null)	// this is for slides using old ImageID
							img = new ImageAddEventArgs(xOldId.InnerText);
							
						if (img != null)
						{
							ImageAdded(this, img);
							m_Item = img.Item;
						}
						else
							m_Item = null;
					}
					break;
			}
			if (node.Attributes["FadeEnabled"] != null)
				m_sFadeEnabled = node.Attributes["FadeEnabled"].InnerText;
			else
				m_sFadeEnabled = true.ToString();
			
		}
			
		/// <summary>
		/// Virtual so FlvSave can append its own attribute and Scale element after these; all
		/// attributes must be written before any child element is opened.
		/// </summary>
		public virtual void Render(XmlTextWriter writer)
		{
			writer.WriteAttributeString("type",m_ImgType.ToString());
			writer.WriteAttributeString("FadeEnabled",m_sFadeEnabled);
			switch (m_ImgType)
			{
				case Image.ImgType.IMG_CHOOSE:
					if (m_Item != null)
						writer.WriteAttributeString("Id", m_Item.ID);
					break;
			}
		}

		public EldaVia.MediaLibrary.MediaItem Item
		{
			get{return m_Item;}
			set{m_Item = value;}
		}

		public string ImageType
		{
			get{return m_ImgType.ToString();}
			set{m_ImgType = (Image.ImgType)Enum.Parse(typeof(Image.ImgType), value);}
		}
		public string FadeEnabled
		{
			get{return m_sFadeEnabled;}
			set{m_sFadeEnabled = value;}
		}

		#region Private Variables
		private Image.ImgType m_ImgType;
		private MediaItem m_Item;
		private string m_sFadeEnabled;
		#endregion

	}
}
