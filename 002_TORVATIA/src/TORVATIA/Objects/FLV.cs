/*
 * Represents a video clip as an image-like media item that carries a scale mode, an aspect-ratio
 * flag, a fast-forward flag and a pixel size. Import first lets the Image base read its part. When
 * a media item is attached, Import then has that item export its bytes into this object and reads
 * the video's frame size from them; explicit sizes from the importer take precedence over it.
 * Export writes these settings as strings before and after the base export.
 */
namespace TORVATIA.Objects
{
	using System;
	using System.IO;
	using TORVATIA;
	using Aurigma.GraphicsMill;
	using EldaVia.MediaLibrary;

	/// <summary>
	/// Summary description for FLV.
	/// </summary>
	public class FLV : Image, DurationalMediaItem.Exporter, MediaItem.Exporter
	{
		public FLV()
		{
		}
		public FLV(FLV.Importer importer)
		{
			Import(importer);
		}

		#region Exporter
		public interface Exporter : Image.Exporter
		{
			string ScaleMode{set;}
			string MaintainAspectRatio{set;}
			string FLVHeight{set;}
			string FLVWidth{set;}
			string AllowFastForward{set;}

		}
		#endregion
		/// <summary>
		/// exp must implement FLV.Exporter, or the first assignment throws. FadeEnabled is written
		/// after base.Export so it replaces whatever the base wrote, which means clips always
		/// export with fading off.
		/// </summary>
		public override void Export(object exp)
		{
			Exporter exporter = exp as Exporter;
			exporter.ScaleMode = m_ScaleMode.ToString();
			if (m_bAspectRatio)
				exporter.MaintainAspectRatio = true.ToString();
			else
				exporter.MaintainAspectRatio = false.ToString();
			exporter.AllowFastForward = m_bAllowFastForward.ToString();
			exporter.FLVHeight = m_iHeight.ToString();
			exporter.FLVWidth = m_iWidth.ToString();
			base.Export(exp);

			exporter.FadeEnabled = false.ToString();

		}
		#region Importer
		public interface Importer : Image.Importer
		{
			
			string ScaleMode{get;}
			string MaintainAspectRatio{get;}
			string FLVHeight{get;}
			string FLVWidth{get;}
			string AllowFastForward{get;}

		}
		#endregion
		protected override void Import(object imp)
		{
			Importer importer = imp as Importer;
			base.Import(importer);

			if (m_Item != null)
			{
				m_Item.Export(this);

				MemoryStream memoryStream = new MemoryStream(m_FileBytes);

				Aspose.Flash.Flv.FLVUnpacker unpacker = new Aspose.Flash.Flv.FLVUnpacker(memoryStream);

				Aspose.Flash.Swf.FlashContainer result = unpacker.Unpack();
					
				// Frame bounds are in twips, 20 per pixel, and each bound is divided separately:
				// XMin 0 and XMax 6400 give a width of 320.
				m_iHeight = ((result.FrameSize.YMax/20)-(result.FrameSize.YMin/20));
				m_iWidth = ((result.FrameSize.XMax/20)-(result.FrameSize.XMin/20));

				unpacker.Release();
	

			}

			m_bAspectRatio = bool.Parse(importer.MaintainAspectRatio);

			// A size given by the importer overrides the one read from the file.
			if (importer.FLVHeight != null)
			{
				m_iHeight = int.Parse(importer.FLVHeight);
			}
			if (importer.FLVWidth != null)
			{
				m_iWidth = int.Parse(importer.FLVWidth);
			}

			m_ScaleMode = (SWF.ScaleMode) System.Enum.Parse(typeof(SWF.ScaleMode), importer.ScaleMode, true);
			m_bAllowFastForward = bool.Parse(importer.AllowFastForward);
		}
		public string Type
			{set{}}
		/// <summary>
		/// Only FileBytes keeps what m_Item.Export(this) writes, and Import needs those bytes to
		/// read the frame size.
		/// </summary>
		public byte[] FileBytes{set{m_FileBytes = value;}}
		public string FileExt{set{}}
		public string ID{set{}}
		public string FileName{set{}}
		public ulong Duration{set{}}
		#region Properties
		#endregion

		#region Private Variables
		private int m_iHeight;
		private int m_iWidth;
		private bool m_bAspectRatio;
		private byte[] m_FileBytes;
		private SWF.ScaleMode m_ScaleMode;
		private bool m_bAllowFastForward;
		#endregion
	}
}
