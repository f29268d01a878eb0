/*
 * Represents an F4V video clip, the clip kind beside FLV: the same settings and XML as FLV, but
 * the size is not read from the file, whose format the FLV reader does not take.
 */
namespace TORVATIA.Objects
{
	using EldaVia.MediaLibrary;

	public class F4V : FLV
	{
		public F4V(FLV.Importer importer)
		{
			Import(importer);
		}

		protected override void Import(object imp)
		{
			FLV.Importer importer = imp as FLV.Importer;
			base.Import(new Settings(importer));
			m_Item = importer.Item;
			if (m_Item != null)
			{
				m_Item.MediaItemDelete += new System.ComponentModel.CancelEventHandler(m_Item_MediaItemDelete);
				m_Item.MediaItemDeleteComplete += new System.EventHandler(m_Item_MediaItemDeleteComplete);
				m_Item.MediaItemUsed += new InUseEventHandler(m_Item_MediaItemUsed);
				m_Item.SizeNeeded += new SizeNeededEventHandler(m_Item_SizeNeeded);
			}
		}

		/// <summary>
		/// The importer's settings without its item, so that FLV does not read the file.
		/// </summary>
		private class Settings : FLV.Importer
		{
			private FLV.Importer m_Importer;

			public Settings(FLV.Importer importer)
			{
				m_Importer = importer;
			}

			public string ImageType { get { return m_Importer.ImageType; } }
			public MediaItem Item { get { return null; } }
			public string FadeEnabled { get { return m_Importer.FadeEnabled; } }
			public string ScaleMode { get { return m_Importer.ScaleMode; } }
			public string MaintainAspectRatio { get { return m_Importer.MaintainAspectRatio; } }
			public string FLVHeight { get { return m_Importer.FLVHeight; } }
			public string FLVWidth { get { return m_Importer.FLVWidth; } }
			public string AllowFastForward { get { return m_Importer.AllowFastForward; } }
		}
	}
}
