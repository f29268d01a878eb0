/*
 * Measures the length of MP3 or WAV data in whole seconds. MP3 data is read from its frame
 * headers after any ID3v2 tag, taking the frame count of a Xing/Info or VBRI header when the first
 * frame has one and counting the frames otherwise; WAV data from its fmt and data chunks.
 */
using System;
using System.IO;
using System.Text;

namespace RCAudioConversion
{
	public class MP3Info
	{
		private static readonly int[,] m_Bitrates = {
			{ 0, 32, 64, 96, 128, 160, 192, 224, 256, 288, 320, 352, 384, 416, 448 },	// MPEG1 layer I
			{ 0, 32, 48, 56, 64, 80, 96, 112, 128, 160, 192, 224, 256, 320, 384 },		// MPEG1 layer II
			{ 0, 32, 40, 48, 56, 64, 80, 96, 112, 128, 160, 192, 224, 256, 320 },		// MPEG1 layer III
			{ 0, 32, 48, 56, 64, 80, 96, 112, 128, 144, 160, 176, 192, 224, 256 },		// MPEG2 layer I
			{ 0, 8, 16, 24, 32, 40, 48, 56, 64, 80, 96, 112, 128, 144, 160 } };			// MPEG2 layers II and III
		private static readonly int[] m_SampleRates = { 44100, 48000, 32000 };

		private byte[] m_Data;
		private ulong m_iAudioLength;

		public MP3Info()
		{
		}

		public void Open(string path)
		{
			Open(File.ReadAllBytes(path));
		}

		public void Open(byte[] data)
		{
			m_Data = data;
			if (data.Length >= 12 && Encoding.ASCII.GetString(data, 0, 4) == "RIFF" && Encoding.ASCII.GetString(data, 8, 4) == "WAVE")
				m_iAudioLength = WaveLength();
			else
				m_iAudioLength = MP3Length();
		}

		public void Close()
		{
			m_Data = null;
		}

		public ulong AudioLength
		{
			get { return m_iAudioLength; }
		}

		private ulong WaveLength()
		{
			int avgBytesPerSec = 0;
			for (int pos = 12; pos + 8 <= m_Data.Length; )
			{
				string id = Encoding.ASCII.GetString(m_Data, pos, 4);
				int size = BitConverter.ToInt32(m_Data, pos + 4);
				if (id == "fmt ")
					avgBytesPerSec = BitConverter.ToInt32(m_Data, pos + 16);
				else if (id == "data" && avgBytesPerSec > 0)
					return (ulong)(Math.Min(size, m_Data.Length - pos - 8) / avgBytesPerSec);
				pos += 8 + size + (size & 1);
			}
			return 0;
		}

		private ulong MP3Length()
		{
			int pos = 0;
			// ID3v2: a ten-byte header whose size is stored in 7-bit bytes, and a footer when flagged
			if (m_Data.Length >= 10 && Encoding.ASCII.GetString(m_Data, 0, 3) == "ID3")
				pos = 10 + ((m_Data[6] & 0x7f) << 21 | (m_Data[7] & 0x7f) << 14 | (m_Data[8] & 0x7f) << 7 | (m_Data[9] & 0x7f)) + ((m_Data[5] & 0x10) != 0 ? 10 : 0);
			long samples = 0;
			int sampleRate = 0;
			bool first = true;
			while (pos + 4 <= m_Data.Length)
			{
				int version, samplesPerFrame, rate, length;
				if (!ReadHeader(pos, out version, out samplesPerFrame, out rate, out length))
				{
					if (!first)
						break;
					pos++;	// look for the first frame's sync
					continue;
				}
				if (first)
				{
					first = false;
					sampleRate = rate;
					long frames = VbrFrames(pos, version);
					if (frames > 0)
						return (ulong)(frames * samplesPerFrame / rate);
				}
				samples += samplesPerFrame;
				pos += length;
			}
			return sampleRate == 0 ? 0 : (ulong)(samples / sampleRate);
		}

		/// <summary>
		/// Reads the frame header at pos: version 1 for MPEG1, 2 for MPEG2 and 2.5.
		/// </summary>
		private bool ReadHeader(int pos, out int version, out int samplesPerFrame, out int rate, out int length)
		{
			version = samplesPerFrame = rate = length = 0;
			if (m_Data[pos] != 0xff || (m_Data[pos + 1] & 0xe0) != 0xe0)
				return false;
			int versionBits = (m_Data[pos + 1] >> 3) & 3;
			int layer = 4 - ((m_Data[pos + 1] >> 1) & 3);
			int bitrateIndex = m_Data[pos + 2] >> 4;
			int rateIndex = (m_Data[pos + 2] >> 2) & 3;
			int padding = (m_Data[pos + 2] >> 1) & 1;
			if (versionBits == 1 || layer == 4 || bitrateIndex == 0 || bitrateIndex == 15 || rateIndex == 3)
				return false;
			version = versionBits == 3 ? 1 : 2;
			rate = m_SampleRates[rateIndex] / (versionBits == 3 ? 1 : versionBits == 2 ? 2 : 4);
			int bitrate = 1000 * m_Bitrates[version == 1 ? layer - 1 : (layer == 1 ? 3 : 4), bitrateIndex];
			if (layer == 1)
			{
				samplesPerFrame = 384;
				length = (12 * bitrate / rate + padding) * 4;
			}
			else
			{
				samplesPerFrame = (layer == 3 && version == 2) ? 576 : 1152;
				length = samplesPerFrame / 8 * bitrate / rate + padding;
			}
			return length > 0;
		}

		/// <summary>
		/// The frame count of a Xing/Info or VBRI header in the frame at pos, or 0 without one.
		/// </summary>
		private long VbrFrames(int pos, int version)
		{
			bool mono = (m_Data[pos + 3] >> 6) == 3;
			int xing = pos + 4 + (version == 1 ? (mono ? 17 : 32) : (mono ? 9 : 17));
			if (xing + 12 <= m_Data.Length)
			{
				string tag = Encoding.ASCII.GetString(m_Data, xing, 4);
				if ((tag == "Xing" || tag == "Info") && (m_Data[xing + 7] & 1) != 0)
					return BigEndian(xing + 8);
			}
			int vbri = pos + 36;
			if (vbri + 18 <= m_Data.Length && Encoding.ASCII.GetString(m_Data, vbri, 4) == "VBRI")
				return BigEndian(vbri + 14);
			return 0;
		}

		private long BigEndian(int pos)
		{
			return (long)m_Data[pos] << 24 | (long)m_Data[pos + 1] << 16 | (long)m_Data[pos + 2] << 8 | m_Data[pos + 3];
		}
	}
}
