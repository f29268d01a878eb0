/*
 * Represents a Flash movie as an image-like item with a scale mode, a pixel size and a
 * wait-for-complete flag, and defines the ScaleMode enum that FLV also uses. Import lets the base
 * read its part and sets a 100 by 100 size when a media item is attached. It then reads the scale
 * mode and the flag and applies any explicit sizes from the importer. Export writes these settings
 * as strings around the base export and forces fading off.
 */
namespace TORVATIA.Objects
{
	using System;
	using TORVATIA;
	using Aurigma.GraphicsMill;
	using EldaVia.MediaLibrary;

	/// <summary>
	/// Summary description for SWF.
	/// </summary>
	public class SWF : Image, MediaItem.Exporter
	{
		public SWF()
		{
		}
		public SWF(SWF.Importer importer)
		{
			Import(importer);
		}
		/// <summary>
		/// A movie built from a plain image importer starts with AutoScale.
		/// </summary>
		public SWF(Image.Importer importer) : base(importer)
		{
			m_ScaleMode = ScaleMode.AutoScale;

		}
		public override void Export(object exp)
		{
			Exporter exporter = exp as Exporter;
			exporter.ScaleMode = m_ScaleMode.ToString();
			exporter.SwfHeight = m_iHeight.ToString();
			exporter.SwfWidth = m_iWidth.ToString();
			exporter.WaitForComplete = m_WaitForComplete.ToString();
			base.Export(exp);
			exporter.FadeEnabled = false.ToString();

		}

		#region Exporter
		public interface Exporter : Image.Exporter
		{
			string ScaleMode{set;}
			string SwfHeight{set;}
			string SwfWidth{set;}
			string WaitForComplete{set;}
		}
		#endregion

		#region Importer
		public interface Importer : Image.Importer
		{
			string ScaleMode{get;}
			string SwfHeight{get;}
			string SwfWidth{get;}
			string WaitForComplete{get;}
		}
		#endregion
		public enum ScaleMode {NoScale, AutoScale, Custom};
		protected override void Import(object imp)
		{
			Importer importer = imp as Importer;
			base.Import (imp);
			if (m_Item != null)
			{
				m_Item.Export(this);
				new Aspose.Flash.Swf.FlashContainer(m_FileBytes);
				m_iHeight = 100;
				m_iWidth = 100;
			}
			// A plain image importer carries no Flash settings.
			if (importer == null)
				return;
			
			m_ScaleMode = (ScaleMode) System.Enum.Parse(typeof(ScaleMode), importer.ScaleMode, true);
			m_WaitForComplete = bool.Parse(importer.WaitForComplete);

			// An empty or missing height keeps the current value, except in Custom mode, where it
			// becomes 100; any other text must parse as an integer. Width follows the same rule.
			if ((importer.SwfHeight == "") || (importer.SwfHeight == null))
			{
				if (m_ScaleMode == ScaleMode.Custom)
				{
					m_iHeight = 100;
				}
			}
			else
			{
				m_iHeight = int.Parse(importer.SwfHeight);
			}

			if ((importer.SwfWidth == "") || (importer.SwfWidth == null))
			{
				if (m_ScaleMode == ScaleMode.Custom)
				{
					m_iWidth = 100;
				}
			}
			else
			{
				m_iWidth = int.Parse(importer.SwfWidth);
			}
		}

		public string Type
			{set{}}
		public byte[] FileBytes{set{m_FileBytes = value;}}
		public string FileExt{set{}}
		public string ID{set{}}
		public string FileName{set{}}
		#region Properties
		#endregion
		#region Private Variables
		private ScaleMode m_ScaleMode;
		private int m_iHeight;
		private int m_iWidth;
		private byte[] m_FileBytes;
		/// <summary>
		/// Defaults to true, and Import replaces it with the importer's value.
		/// </summary>
		private bool m_WaitForComplete = true;
		#endregion
	}
}
