/*
 * Converts a library to and from XML "MediaItem" elements. As a MediaLibrary.Exporter it gathers
 * items through StartRow, and Render then writes each one through a MediaItemSave or
 * DurationalMediaItemSave. The XmlNode constructor reads the elements back into MediaItem objects,
 * and the class can be enumerated, so the result can be passed straight to the
 * MediaLibrary(IEnumerable) constructor. Loading runs each item through Import, so numeric IDs
 * advance the shared ID counter.
 */
using System.Collections;
using System.Xml;

namespace EldaVia.MediaLibrary
{
	/// <summary>
	/// Summary description for MediaLibrarySave.
	/// </summary>
	/// 
	public class MediaLibrarySave :  MediaLibrary.Exporter, System.Collections.IEnumerable
	{
		#region Variables
		
		/// <summary>
		/// Holds the MediaItem objects in the order they were added or read.
		/// </summary>
		private System.Collections.ArrayList m_Rows = new ArrayList			(0);
        
		#endregion

		#region ML.HTML
		//ML.HTML format is defined as this

		//<RC> <MEDIALIBRARY>
		//			<MediaItem type = 'Image' extension = 'gif' name = 'hello.gif' id = '23'>
		//				smfjnsdfnjksdf
		//			</MediaItem>
		//			<MediaItem type = 'Audio' extension = 'mp3' name = 'goodbye.mp3' id = '23' duration = 4234>
		//				AGSDJSAGSD
		//			</MediaItem>
		//			</MEDIALIBRARY> </RC>
		#endregion

		public MediaLibrarySave()
		{
		}

		public MediaLibrarySave(XmlNode node)
		{
			m_Rows = new ArrayList();
			// A null node leaves an empty list; otherwise only direct children named "MediaItem"
			// are read.
			if (node != null)
			{
				XmlNodeList itemNodes;
				string ext;
				MediaItemSave itemSave;
				MediaItem item;
                itemNodes = node.SelectNodes("MediaItem");
                foreach (XmlNode n in itemNodes)
                {
                    ext = n.Attributes["extension"].Value;
                    // items with a duration, or of a durational type, are loaded as durational items
                    if (n.Attributes["duration"] != null)
                    {
                        itemSave = new DurationalMediaItemSave(n);
                        item = new DurationalMediaItem(itemSave);
                    }
                    else if (ext == "mp3" || ext == "mp4" || ext == "wav" || ext == "flv")
                    {
                        itemSave = new DurationalMediaItemSave(n);
                        item = new DurationalMediaItem(itemSave);
                    }
                    else
                    {
                        itemSave = new MediaItemSave(n);
                        item = new MediaItem((MediaItem.Importer)itemSave);
                    }
                    m_Rows.Add(item);
				}
			}
		}

		/// <summary>
		/// The caller writes the enclosing elements; each row becomes one MediaItem element, filled
		/// through Export and then rendered, and DurationalMediaItem rows get a duration attribute.
		/// </summary>
		public void Render(System.Xml.XmlTextWriter writer)
		{
			// store all the rows
			foreach(EldaVia.MediaLibrary.MediaItem mi in m_Rows)
			{
				writer.WriteStartElement("MediaItem");

				MediaItemSave save;
				if (mi is DurationalMediaItem)
					save = new DurationalMediaItemSave();
				else 
					save = new EldaVia.MediaLibrary.MediaItemSave();
				
				mi.Export(save);
				save.Render(writer);

				writer.WriteEndElement();
			}
		}

		#region Export Functions
		/// <summary>
		/// StartList does not clear the rows, so exporting twice into the same instance adds every
		/// item a second time.
		/// </summary>
		public void StartList()
		{
		}

		public EldaVia.MediaLibrary.MediaItem StartRow
		{
			set
			{
				m_Rows.Add(value);
			}
		}

		public void EndRow()
		{
			 
		}

		public void EndList()
		{
		}
		#endregion

		#region IEnumerable Members

		// this method must be here in order to make the collection a type that can be enumerated properly
		public IEnumerator GetEnumerator()
		{
			return this.m_Rows.GetEnumerator();
		}

		#endregion
	}
}
