/*
 * Keeps a slide's image setting: its display type, fade flag and an optional media item, exchanged
 * through the Importer and Exporter string interfaces. Import subscribes to the item's events, so
 * the item counts this holder as in use, cannot be deleted while held, and on deletion makes the
 * image drop to IMG_NONE. The item's SizeNeeded request is passed on to this object's own
 * SizeNeeded event, so whoever listens to the Image supplies the sizes. Dispose removes the
 * subscriptions.
 */
using System;
using System.Drawing;
using EldaVia.MediaLibrary;

namespace TORVATIA.Objects
{
	/// <summary>
	/// Summary description for Image.
	/// </summary>
	/// 

	[Serializable]
	public class Image : IDisposable
	{
		#region Import/Export Classes
		public enum ImgType
		{
			IMG_NONE,
			IMG_PREV,
			IMG_CHOOSE
		}

		public interface Exporter
		{
			string ImageType { set; }
			EldaVia.MediaLibrary.MediaItem Item { set; }
			string FadeEnabled { set; }
		}

		public interface Importer
		{
			string ImageType { get;}
			EldaVia.MediaLibrary.MediaItem Item { get; }
			string FadeEnabled { get;}
		}
		#endregion

		#region Variables
		/// <summary>
		/// A new image fades by default and uses IMG_PREV until Import replaces these values.
		/// </summary>
		private bool m_bFadeEnabled = true;
		private ImgType m_ImageType = ImgType.IMG_PREV;
		protected EldaVia.MediaLibrary.MediaItem m_Item;
		#endregion

		#region Events
		private event SizeNeededEventHandler m_SizeNeeded;
		public event SizeNeededEventHandler SizeNeeded
		{
			add
			{
				m_SizeNeeded += value;
			}
			remove
			{
				m_SizeNeeded -= value;
			}
		}
		#endregion

		public Image()
		{
		}

		public Image(Importer importer)
		{
			Import(importer );
		}

		public virtual void Export(object exp)
		{
			// The argument must implement Exporter; the fade flag goes out as "True" or "False",
			// which bool.Parse in Import reads back.
			Exporter exporter = exp as Exporter;

			exporter.Item = m_Item;
			exporter.ImageType = m_ImageType.ToString();
			exporter.FadeEnabled = m_bFadeEnabled.ToString();
		}

		/// <summary>
		/// The argument must implement Importer; ImageType must be an exact ImgType name, and
		/// FadeEnabled must be a value that bool.Parse accepts.
		/// </summary>
		virtual protected void Import(object imp)
		{
			Importer importer = imp as Importer;

			m_ImageType = (ImgType)Enum.Parse(typeof(ImgType),importer.ImageType);
			m_Item		= importer.Item;
			m_bFadeEnabled = bool.Parse(importer.FadeEnabled);
			if (m_Item != null) 
			{
				// Removing before adding keeps repeated imports of the same item from doubling the
				// handlers and the reference count.
				m_Item.MediaItemDelete -= new System.ComponentModel.CancelEventHandler(m_Item_MediaItemDelete);
				m_Item.MediaItemDeleteComplete -= new EventHandler(m_Item_MediaItemDeleteComplete);
				m_Item.MediaItemUsed -= new InUseEventHandler(m_Item_MediaItemUsed);
				m_Item.SizeNeeded -= new SizeNeededEventHandler(m_Item_SizeNeeded);

				m_Item.MediaItemDelete += new System.ComponentModel.CancelEventHandler(m_Item_MediaItemDelete);
				m_Item.MediaItemDeleteComplete += new EventHandler(m_Item_MediaItemDeleteComplete);
				m_Item.MediaItemUsed += new InUseEventHandler(m_Item_MediaItemUsed);
				m_Item.SizeNeeded += new SizeNeededEventHandler(m_Item_SizeNeeded);
			}
		}

		public void m_Item_MediaItemDelete(object sender,System.ComponentModel.CancelEventArgs e)
		{
			e.Cancel = true;
		}

		public void m_Item_MediaItemDeleteComplete(object sender,EventArgs e)
		{
			// With the file gone the image also switches to IMG_NONE, so the slide no longer
			// expects a picture.
			m_Item = null;
			m_ImageType = ImgType.IMG_NONE;
		}

		public void m_Item_MediaItemUsed(object sender,InUseEventArgs e)
		{
			e.InUse = true;
		}

		public void m_Item_SizeNeeded(object sender,SizeNeededEventArgs e)
		{
			// Passes on the item's sender and the shared args unchanged, so sizes added by this
			// object's listeners reach the item's Sizes property.
			if (m_SizeNeeded != null)
				m_SizeNeeded(sender,e);
		}

		public void Dispose()
		{
			if (m_Item != null) 
			{
				m_Item.MediaItemDelete -= new System.ComponentModel.CancelEventHandler(m_Item_MediaItemDelete);
				m_Item.MediaItemDeleteComplete -= new EventHandler(m_Item_MediaItemDeleteComplete);
				m_Item.MediaItemUsed -= new InUseEventHandler(m_Item_MediaItemUsed);
				m_Item.SizeNeeded -= new SizeNeededEventHandler(m_Item_SizeNeeded);
			}
		}
	}
}
