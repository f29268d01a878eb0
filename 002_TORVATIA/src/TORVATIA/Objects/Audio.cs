/*
 * Keeps a slide's sound setting: its type, voice, pause and an optional media item, copied in and
 * out as strings through the Importer and Exporter interfaces. Import subscribes to the item's
 * events, so the item reports this holder as one reference, cannot be deleted while held, and on
 * final deletion makes Audio drop the item and fall back to a default sound type. Dispose removes
 * those subscriptions. The default type depends on whether an MP3 or AAC encoder is present.
 */
using System;
using EldaVia.MediaLibrary;

namespace TORVATIA.Objects
{
	/// <summary>
	/// Summary description for Audio.
	/// </summary>
	/// 

	[Serializable]
	public class Audio : IDisposable
	{
		#region Import/Export Classes
		public enum AudioType
		{
			SND_TEXTTOSPEECH,
			SND_AUDIOFILE, 
			SND_NONE,
			SND_DEFAULT,
		}

		public interface Exporter
		{
			MediaItem Item { set; }
			string AudioType { set; }
			string Voice { set; }
			string Pause { set;}
		}

		public interface Importer
		{
			MediaItem Item { get;}
			string AudioType { get;}
			string Voice { get;}
			string Pause { get;}
		}
		#endregion

		#region Variables
		private string m_sPause;
		private AudioType	m_AudioType;
		private string m_sVoice;
		private MediaItem m_Item;
		#endregion

		
		public Audio()
		{
            // Text-to-speech needs an encoder; without one the sound falls back to none with a
            // pause of "5".
            if (RCAudioConversion.RCAudioConversion.HasMP3Encoder || RCAudioConversion.RCAudioConversion.HasAACEncoder) 
			    m_AudioType = AudioType.SND_TEXTTOSPEECH;
			else 
			{
				this.m_AudioType = AudioType.SND_NONE;
				this.m_sPause = "5";
			}
		}

		public Audio(Importer importer)
		{
			Import ( importer );
		}

		public void Export(Exporter exporter)
		{
			exporter.AudioType = m_AudioType.ToString();
			exporter.Voice = m_sVoice;
			exporter.Item = m_Item;
			exporter.Pause = m_sPause;
		}

		public void Import(Importer importer)
		{
			// This parse is case-sensitive, so the importer must give an exact name such as
			// "SND_AUDIOFILE".
			m_AudioType	= (AudioType)Enum.Parse ( typeof(AudioType), importer.AudioType );	
			m_sVoice	= importer.Voice;
			// The item held before lets go of this holder, so it is no longer counted or kept.
			if (m_Item != null)
			{
				m_Item.MediaItemDelete -= new System.ComponentModel.CancelEventHandler(m_Item_MediaItemDelete);
				m_Item.MediaItemDeleteComplete -= new EventHandler(m_Item_MediaItemDeleteComplete);
				m_Item.MediaItemUsed -= new InUseEventHandler(m_Item_MediaItemUsed);
			}
			m_Item		= importer.Item;
			m_sPause	= importer.Pause;
			
			if (m_Item != null) 
			{
				// Removing the handlers before adding them keeps a repeated import of the same
				// item from subscribing twice, which would count this holder twice in
				// ReferenceCount.
				m_Item.MediaItemDelete -= new System.ComponentModel.CancelEventHandler(m_Item_MediaItemDelete);
				m_Item.MediaItemDeleteComplete -= new EventHandler(m_Item_MediaItemDeleteComplete);
				m_Item.MediaItemUsed -= new InUseEventHandler(m_Item_MediaItemUsed);

				m_Item.MediaItemDelete += new System.ComponentModel.CancelEventHandler(m_Item_MediaItemDelete);
				m_Item.MediaItemDeleteComplete += new EventHandler(m_Item_MediaItemDeleteComplete);
				m_Item.MediaItemUsed += new InUseEventHandler(m_Item_MediaItemUsed);
			}
		}

		public void m_Item_MediaItemDelete(object sender,System.ComponentModel.CancelEventArgs e)
		{
			// Blocks deletion for as long as this object is subscribed to the item.
			e.Cancel = true;
		}

		/// <summary>
		/// Resets the sound type the same way the constructor does, because the sound no longer has
		/// a file.
		/// </summary>
		public void m_Item_MediaItemDeleteComplete(object sender,EventArgs e)
		{
			m_Item = null;
            if (!RCAudioConversion.RCAudioConversion.HasMP3Encoder && !RCAudioConversion.RCAudioConversion.HasAACEncoder) 
			{
				this.m_AudioType = AudioType.SND_NONE;
				this.m_sPause = "5";
			}
			else 
				this.m_AudioType = AudioType.SND_TEXTTOSPEECH;
			
		}

		public void m_Item_MediaItemUsed(object sender,InUseEventArgs e)
		{
			// Adds one to the item's ReferenceCount.
			e.InUse = true;
		}

		public void Dispose()
		{
			if (m_Item != null) 
			{
				m_Item.MediaItemDelete -= new System.ComponentModel.CancelEventHandler(m_Item_MediaItemDelete);
				m_Item.MediaItemDeleteComplete -= new EventHandler(m_Item_MediaItemDeleteComplete);
				m_Item.MediaItemUsed -= new InUseEventHandler(m_Item_MediaItemUsed);
			}
		}
	}
}
