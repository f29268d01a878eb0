/*
 * Carries an image to be added to the media library, either as file bytes with an extension and an
 * optional file name, or as the ID of an existing item. An event handler stores the resulting
 * media item in Item for the sender to read back.
 */
using System;
using EldaVia.MediaLibrary;

namespace TORVATIA.Objects
{
	/// <summary>
	/// Summary description for RCImageAddEventArgs.
	/// </summary>
	public class ImageAddEventArgs : EventArgs
	{
		/// <summary>
		/// Chains to the bytes-and-extension constructor, then sets the file name.
		/// </summary>
		public 	ImageAddEventArgs(byte[] fileBytes, string fileExt, string fileName) : this(fileBytes, fileExt)
		{
			m_sFileName = fileName;
		}

		public ImageAddEventArgs(byte[] fileBytes, string fileExt)
		{
			m_FileBytes = fileBytes;
			m_sFileExt = fileExt;
		}
		public ImageAddEventArgs(string id)
		{
			m_sID = id;
		}
		public byte[] FileBytes
		{
			get{return m_FileBytes;}
			set{m_FileBytes = value;}
		}
		public string FileExt
		{
			get{return m_sFileExt;}
			set{m_sFileExt = value;}
		}
		public string FileName
		{
			get{return m_sFileName;}
			set{m_sFileName = value;}
		}
		public EldaVia.MediaLibrary.MediaItem Item
		{
			get{return m_Item;}
			set{m_Item = value;}
		}
		public string ID
		{
			get{return m_sID;}
			set{m_sID = value;}
		}


		#region Private Variables
		private byte[] m_FileBytes;
		private MediaItem m_Item;
		private string m_sFileExt;
		private string m_sID;
		private string m_sFileName;
		#endregion
	}
}
