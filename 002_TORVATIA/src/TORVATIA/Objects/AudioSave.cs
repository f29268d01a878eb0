/*
 * Reads and writes a narration's audio settings on an XML node, and the type attribute selects the
 * case. Spoken text keeps a voice, a recorded file is resolved to a media item through the
 * AudioAdded event, and none keeps a pause duration. Render writes the same attributes back,
 * storing a recorded file only by its item ID.
 */
using System;
using System.Xml;
using System.Security.Cryptography;
using EldaVia.MediaLibrary;
using RCAudioConversion;

namespace TORVATIA.Objects
{
	public class AudioSave : Audio.Exporter, Audio.Importer
	{
		public event AudioAddEventHandler AudioAdded;

		public AudioSave()
		{
		}
		

		public void Import(XmlNode node)
		{
			// The node text is decoded for every type, so text that isn't valid Base64 throws here
			// even for speech or silence.
			byte[] bytes = Convert.FromBase64String(node.InnerText);
			m_AudioType = (Audio.AudioType)Enum.Parse(typeof(Audio.AudioType), node.Attributes.GetNamedItem("type").Value);
			switch (m_AudioType)
			{
				case Audio.AudioType.SND_TEXTTOSPEECH:
					// Speech is kept only when an MP3 or AAC encoder is available; otherwise the
					// entry becomes silence with Pause "5".
					if (RCAudioConversion.RCAudioConversion.HasMP3Encoder || RCAudioConversion.RCAudioConversion.HasAACEncoder)
					{
						m_sVoice = node.Attributes.GetNamedItem("voice").InnerText;
					}
					else
					{
						m_AudioType = Audio.AudioType.SND_NONE;
						m_sPause = "5";
					}
					break;
				case Audio.AudioType.SND_AUDIOFILE:
					// With no AudioAdded handler, Item stays as it was. Embedded bytes take
					// precedence over an old Id attribute, and with neither, Item becomes null.
					if (AudioAdded != null)
					{
						AudioAddEventArgs	aud = null;
						XmlNode xOldId = node.Attributes.GetNamedItem("Id");
						if (bytes.Length != 0)
							aud = new AudioAddEventArgs(bytes, node.Attributes.GetNamedItem("extension").InnerText);
						else if (xOldId != null)	// this is for slides using old AudioID
							aud = new AudioAddEventArgs(xOldId.InnerText);
							
						if (aud != null)
						{
							AudioAdded(this, aud);
							m_Item = aud.Item;
						}
						else
							m_Item = null;
					}
					break;
				case Audio.AudioType.SND_NONE:
					if (node.Attributes["Duration"] != null)
						m_sPause = node.Attributes["Duration"].InnerText;
					break;
			}
		}



		public void Render(XmlTextWriter writer)
		{

			writer.WriteAttributeString("type",m_AudioType.ToString());

			switch (m_AudioType)
			{
				case Audio.AudioType.SND_TEXTTOSPEECH:
					writer.WriteAttributeString("voice", m_sVoice);
					break;
				case Audio.AudioType.SND_AUDIOFILE:
					if (m_Item != null)
						writer.WriteAttributeString("Id", m_Item.ID);
					break;
				case Audio.AudioType.SND_NONE:
					writer.WriteAttributeString("Duration", m_sPause);
					break;
			}


		}

		public EldaVia.MediaLibrary.MediaItem Item
		{
			get{return m_Item;}
			set{m_Item = value;}
		}

		public string AudioType
		{
			get{return m_AudioType.ToString();}
			set{m_AudioType = (Audio.AudioType)Enum.Parse(typeof(Audio.AudioType), value);}
		}
		public string Voice
		{
			get{return m_sVoice;}
			set{m_sVoice = value;}
		}

		public string Pause
		{
			get{return m_sPause;}
			set{m_sPause = value;}
		}

		#region Private Variables
		private string m_sPause = "";
		private string m_sVoice;
		private MediaItem m_Item;
		private Audio.AudioType m_AudioType;
		#endregion
	}
}
