/*
 * Carries audio to be added to the media library, either as file bytes with an extension, an
 * optional file name and a duration, or as the ID of an existing item. The handler sets Item to
 * the resulting media item for the raiser to read.
 */
using System;
using EldaVia.MediaLibrary;

namespace TORVATIA.Objects
{
	/// <summary>
	/// Summary description for RCAudioAddEventArgs.
	/// </summary>
	public class AudioAddEventArgs : EventArgs
	{
		/// <summary>
		/// The constructors chain: this one sets Duration after the file-name overload, which
		/// itself calls the bytes-and-extension overload. Duration stays 0 for the other overloads.
		/// </summary>
		public 	AudioAddEventArgs(byte[] fileBytes, string fileExt, string fileName, ulong duration) : this(
			fileBytes, fileExt, fileName)
		{
			m_iDuration = duration;
		}

		public AudioAddEventArgs(byte[] fileBytes, string fileExt, string fileName) : this(fileBytes, fileExt)
		{
			m_sFileName = fileName;
		}
		private ulong m_iDuration = 0;

		public AudioAddEventArgs(byte[] fileBytes, string fileExt)
		{
			m_FileBytes = fileBytes;
			m_sFileExt = fileExt;
		}
		public AudioAddEventArgs(string id)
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
		public ulong Duration
		{
			get{return m_iDuration;}
			set{m_iDuration = value;}	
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
