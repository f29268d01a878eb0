/*
 * Stand-in for Aspose.Flash, which no registry serves: a small reader of the files the code hands
 * it. FlashContainer reads an SWF (FWS, or CWS through zlib): its frame size in twips, frame rate,
 * frame count and tags. FLVUnpacker reads an FLV (header, tags and the onMetaData width, height and
 * framerate) into a FlashContainer; F4vUnpacker accepts an F4V/MP4 by its ftyp box. Data of
 * another kind throws FlashException, UnpackerException or FormatException.
 */
using System;
using System.Collections;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace Aspose.Flash
{
	public class FlashException : Exception
	{
		public FlashException(string message) : base(message) { }
	}
}

namespace Aspose.Flash.Sound
{
	public enum SampleRate { Rate5500 = 0, Rate11000 = 1, Rate22000 = 2, Rate44000 = 3 }
}

namespace Aspose.Flash.Swf
{
	using Aspose.Flash.Sound;

	/// <summary>
	/// The SWF tag codes that GetObjectsOfType looks for.
	/// </summary>
	public enum BaseObjectType { SoundStreamBlock = 19, SoundStreamHead2 = 45 }

	/// <summary>
	/// A rectangle in twips, 20 to the pixel.
	/// </summary>
	public class Rect
	{
		public int XMin, XMax, YMin, YMax;
	}

	public class FlashTag
	{
		public int Code;
		public byte[] Data;
	}

	public class SoundStreamHead2 : FlashTag
	{
		public SampleRate SampleRateStream
		{
			get { return (SampleRate)((Data[1] >> 2) & 3); }
		}

		public int SoundSampleCount
		{
			get { return Data[2] | (Data[3] << 8); }
		}
	}

	public class FlashContainer
	{
		private ArrayList m_Tags = new ArrayList();

		public Rect FrameSize = new Rect();
		public float FrameRate;
		public int NumberOfFrames;

		internal FlashContainer()
		{
		}

		public FlashContainer(string path) : this(File.ReadAllBytes(path))
		{
		}

		public FlashContainer(byte[] data)
		{
			try
			{
				Read(data);
			}
			catch (FlashException)
			{
				throw;
			}
			catch (Exception e)
			{
				throw new FlashException("Not a valid SWF: " + e.Message);
			}
		}

		public ArrayList GetObjectsOfType(BaseObjectType type)
		{
			ArrayList found = new ArrayList();
			foreach (FlashTag tag in m_Tags)
				if (tag.Code == (int)type)
					found.Add(tag);
			return found;
		}

		private void Read(byte[] data)
		{
			if (data == null || data.Length < 8 || data[1] != 'W' || data[2] != 'S' || (data[0] != 'F' && data[0] != 'C'))
				throw new FlashException("Not a SWF file");
			byte[] body = new byte[data.Length - 8];
			Array.Copy(data, 8, body, 0, body.Length);
			if (data[0] == 'C')
			{
				// zlib: a two-byte header before the deflate data
				MemoryStream outStream = new MemoryStream();
				using (DeflateStream inflate = new DeflateStream(new MemoryStream(body, 2, body.Length - 2), CompressionMode.Decompress))
					inflate.CopyTo(outStream);
				body = outStream.ToArray();
			}
			int bit = 0;
			int nBits = (int)ReadBits(body, ref bit, 5);
			FrameSize.XMin = ReadSigned(body, ref bit, nBits);
			FrameSize.XMax = ReadSigned(body, ref bit, nBits);
			FrameSize.YMin = ReadSigned(body, ref bit, nBits);
			FrameSize.YMax = ReadSigned(body, ref bit, nBits);
			int pos = (bit + 7) / 8;
			FrameRate = body[pos + 1] + body[pos] / 256f;
			NumberOfFrames = body[pos + 2] | (body[pos + 3] << 8);
			pos += 4;
			while (pos + 2 <= body.Length)
			{
				int header = body[pos] | (body[pos + 1] << 8);
				pos += 2;
				int length = header & 0x3f;
				if (length == 0x3f)
				{
					length = BitConverter.ToInt32(body, pos);
					pos += 4;
				}
				if (pos + length > body.Length)
					throw new FlashException("Truncated SWF tag");
				FlashTag tag = (header >> 6) == (int)BaseObjectType.SoundStreamHead2 ? new SoundStreamHead2() : new FlashTag();
				tag.Code = header >> 6;
				tag.Data = new byte[length];
				Array.Copy(body, pos, tag.Data, 0, length);
				pos += length;
				if (tag.Code == 0)
					break;
				m_Tags.Add(tag);
			}
		}

		private static uint ReadBits(byte[] data, ref int bit, int count)
		{
			uint value = 0;
			for (int i = 0; i < count; i++, bit++)
				value = (value << 1) | (uint)((data[bit / 8] >> (7 - bit % 8)) & 1);
			return value;
		}

		private static int ReadSigned(byte[] data, ref int bit, int count)
		{
			uint value = ReadBits(data, ref bit, count);
			if (count > 0 && (value & (1u << (count - 1))) != 0)
				value |= ~0u << count;
			return (int)value;
		}
	}
}

namespace Aspose.Flash.Flv
{
	using Aspose.Flash.Swf;

	public class UnpackerException : Exception
	{
		public UnpackerException(string message) : base(message) { }
	}

	public class FLVUnpacker
	{
		private Stream m_Stream;

		public FLVUnpacker(Stream stream)
		{
			m_Stream = stream;
		}

		/// <summary>
		/// Reads the whole FLV: video tags count as frames, and the onMetaData script tag gives the
		/// size and the frame rate (else the rate comes from the video timestamps).
		/// </summary>
		public FlashContainer Unpack()
		{
			byte[] data;
			using (MemoryStream ms = new MemoryStream())
			{
				m_Stream.CopyTo(ms);
				data = ms.ToArray();
			}
			if (data.Length < 13 || data[0] != 'F' || data[1] != 'L' || data[2] != 'V')
				throw new UnpackerException("Not an FLV file");
			FlashContainer container = new FlashContainer();
			int pos = BigEndian(data, 5, 4) + 4;
			double width = 0, height = 0, rate = 0;
			int lastTime = 0;
			while (pos + 11 <= data.Length)
			{
				int type = data[pos];
				int size = BigEndian(data, pos + 1, 3);
				int time = BigEndian(data, pos + 4, 3) | (data[pos + 7] << 24);
				int start = pos + 11;
				if (start + size > data.Length)
					throw new UnpackerException("Truncated FLV tag");
				if (type == 9)
				{
					container.NumberOfFrames++;
					lastTime = time;
				}
				else if (type == 18)
				{
					Hashtable meta = Amf0.ReadMetaData(data, start);
					if (meta != null)
					{
						if (meta["width"] is double) width = (double)meta["width"];
						if (meta["height"] is double) height = (double)meta["height"];
						if (meta["framerate"] is double) rate = (double)meta["framerate"];
					}
				}
				pos = start + size + 4;
			}
			if (rate == 0 && lastTime > 0 && container.NumberOfFrames > 1)
				rate = (container.NumberOfFrames - 1) * 1000.0 / lastTime;
			container.FrameRate = (float)rate;
			container.FrameSize.XMax = (int)(width * 20);
			container.FrameSize.YMax = (int)(height * 20);
			return container;
		}

		public void Release()
		{
			m_Stream = null;
		}

		private static int BigEndian(byte[] data, int pos, int count)
		{
			int value = 0;
			for (int i = 0; i < count; i++)
				value = (value << 8) | data[pos + i];
			return value;
		}
	}

	/// <summary>
	/// Reads the AMF0 values of an FLV script tag.
	/// </summary>
	internal static class Amf0
	{
		public static Hashtable ReadMetaData(byte[] data, int pos)
		{
			object name = Read(data, ref pos);
			if (!"onMetaData".Equals(name))
				return null;
			return Read(data, ref pos) as Hashtable;
		}

		private static object Read(byte[] data, ref int pos)
		{
			byte type = data[pos++];
			switch (type)
			{
				case 0:
					byte[] number = new byte[8];
					Array.Copy(data, pos, number, 0, 8);
					Array.Reverse(number);
					pos += 8;
					return BitConverter.ToDouble(number, 0);
				case 1:
					return data[pos++] != 0;
				case 2:
					return ReadString(data, ref pos, 2);
				case 12:
					return ReadString(data, ref pos, 4);
				case 5:
				case 6:
					return null;
				case 8:
					pos += 4;
					return ReadObject(data, ref pos);
				case 3:
					return ReadObject(data, ref pos);
				case 10:
					int count = (data[pos] << 24) | (data[pos + 1] << 16) | (data[pos + 2] << 8) | data[pos + 3];
					pos += 4;
					ArrayList list = new ArrayList();
					for (int i = 0; i < count; i++)
						list.Add(Read(data, ref pos));
					return list;
				case 11:
					pos += 10;
					return null;
			}
			throw new UnpackerException("Unknown AMF0 type " + type);
		}

		private static Hashtable ReadObject(byte[] data, ref int pos)
		{
			Hashtable table = new Hashtable();
			while (true)
			{
				string key = ReadString(data, ref pos, 2);
				if (key.Length == 0 && data[pos] == 9)
				{
					pos++;
					return table;
				}
				table[key] = Read(data, ref pos);
			}
		}

		private static string ReadString(byte[] data, ref int pos, int lengthBytes)
		{
			int length = 0;
			for (int i = 0; i < lengthBytes; i++)
				length = (length << 8) | data[pos++];
			string value = Encoding.UTF8.GetString(data, pos, length);
			pos += length;
			return value;
		}
	}
}

namespace Aspose.Flash.F4v
{
	using Aspose.Flash.Flv;

	public class F4vUnpacker
	{
		private Stream m_Stream;

		public F4vUnpacker(Stream stream)
		{
			m_Stream = stream;
		}

		/// <summary>
		/// Accepts data whose first box is an ftyp box, as F4V and MP4 files begin.
		/// </summary>
		public void Unpack()
		{
			byte[] head = new byte[8];
			if (m_Stream.Read(head, 0, 8) < 8 || Encoding.ASCII.GetString(head, 4, 4) != "ftyp")
				throw new UnpackerException("Not an F4V file");
		}

		public void Release()
		{
			m_Stream = null;
		}
	}
}
