/*
 * Builds the small media files the tests need: SWF and FLV movies, WAV sound and, through the
 * machine's ffmpeg, MP3 sound; and reads back what items and images hold.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using EldaVia.MediaLibrary;
using TORVATIA.Objects;

namespace Tests
{
	public static class TestMedia
	{
		/// <summary>
		/// An uncompressed SWF of width x height pixels; with soundBlocks > 0 it carries a
		/// SoundStreamHead2 (44 kHz, sampleCount samples a block) and that many SoundStreamBlocks.
		/// </summary>
		public static byte[] Swf(int width, int height, int frameRate, int frames, int sampleCount = 0, int soundBlocks = 0)
		{
			List<byte> body = new List<byte>();
			// RECT with 16 bits a field: 5 + 4*16 = 69 bits, 9 bytes
			ulong bits = 16;
			int[] values = { 0, width * 20, 0, height * 20 };
			var bitList = new List<int>();
			for (int i = 4; i >= 0; i--) bitList.Add((int)(bits >> i) & 1);
			foreach (int v in values) for (int i = 15; i >= 0; i--) bitList.Add((v >> i) & 1);
			while (bitList.Count % 8 != 0) bitList.Add(0);
			for (int i = 0; i < bitList.Count; i += 8)
			{
				int b = 0;
				for (int j = 0; j < 8; j++) b = (b << 1) | bitList[i + j];
				body.Add((byte)b);
			}
			body.AddRange(new byte[] { 0, (byte)frameRate, (byte)frames, (byte)(frames >> 8) });
			if (soundBlocks > 0)
			{
				Tag(body, 45, new byte[] { 0x0e, 0x2e, (byte)sampleCount, (byte)(sampleCount >> 8) });
				for (int i = 0; i < soundBlocks; i++)
					Tag(body, 19, new byte[] { 1, 2, 3 });
			}
			Tag(body, 1, new byte[0]);
			Tag(body, 0, new byte[0]);
			List<byte> swf = new List<byte>(Encoding.ASCII.GetBytes("FWS"));
			swf.Add(6);
			swf.AddRange(BitConverter.GetBytes(8 + body.Count));
			swf.AddRange(body);
			return swf.ToArray();
		}

		private static void Tag(List<byte> body, int code, byte[] data)
		{
			int header = (code << 6) | data.Length;
			body.Add((byte)header);
			body.Add((byte)(header >> 8));
			body.AddRange(data);
		}

		/// <summary>
		/// An FLV whose onMetaData gives width, height and framerate, with the given number of
		/// video tags.
		/// </summary>
		public static byte[] Flv(int width, int height, int frameRate, int frames)
		{
			List<byte> flv = new List<byte>(Encoding.ASCII.GetBytes("FLV"));
			flv.AddRange(new byte[] { 1, 1, 0, 0, 0, 9, 0, 0, 0, 0 });
			List<byte> meta = new List<byte> { 2 };
			AmfString(meta, "onMetaData");
			meta.AddRange(new byte[] { 8, 0, 0, 0, 4 });
			AmfString(meta, "width"); AmfNumber(meta, width);
			AmfString(meta, "height"); AmfNumber(meta, height);
			AmfString(meta, "framerate"); AmfNumber(meta, frameRate);
			AmfString(meta, "stereo"); meta.AddRange(new byte[] { 1, 1 });
			meta.AddRange(new byte[] { 0, 0, 9 });
			FlvTag(flv, 18, 0, meta.ToArray());
			for (int i = 0; i < frames; i++)
				FlvTag(flv, 9, i * 1000 / frameRate, new byte[] { 0x12, 0, 0, 0 });
			return flv.ToArray();
		}

		private static void AmfString(List<byte> data, string s)
		{
			data.Add((byte)(s.Length >> 8));
			data.Add((byte)s.Length);
			data.AddRange(Encoding.ASCII.GetBytes(s));
		}

		private static void AmfNumber(List<byte> data, double value)
		{
			data.Add(0);
			byte[] b = BitConverter.GetBytes(value);
			Array.Reverse(b);
			data.AddRange(b);
		}

		private static void FlvTag(List<byte> flv, int type, int time, byte[] data)
		{
			flv.Add((byte)type);
			flv.AddRange(new byte[] { (byte)(data.Length >> 16), (byte)(data.Length >> 8), (byte)data.Length });
			flv.AddRange(new byte[] { (byte)(time >> 16), (byte)(time >> 8), (byte)time, 0, 0, 0, 0 });
			flv.AddRange(data);
			int size = data.Length + 11;
			flv.AddRange(new byte[] { (byte)(size >> 24), (byte)(size >> 16), (byte)(size >> 8), (byte)size });
		}

		public static Alvas.Audio.WaveFormat Format(int rate, short channels)
		{
			return new Alvas.Audio.WaveFormat { wFormatTag = 1, nChannels = channels, nSamplesPerSec = rate, wBitsPerSample = 16,
				nBlockAlign = (short)(2 * channels), nAvgBytesPerSec = rate * 2 * channels };
		}

		/// <summary>
		/// A mono 16-bit WAV of a 440 Hz tone.
		/// </summary>
		public static byte[] Wav(double seconds, int rate = 22050)
		{
			byte[] pcm = new byte[(int)(seconds * rate) * 2];
			for (int i = 0; i < pcm.Length / 2; i++)
			{
				short s = (short)(8000 * Math.Sin(i * 2 * Math.PI * 440 / rate));
				pcm[2 * i] = (byte)s;
				pcm[2 * i + 1] = (byte)(s >> 8);
			}
			return RCAudioConversion.RCAudioConversion.AddWaveHeader(Format(rate, 1), pcm);
		}

		/// <summary>
		/// An Image holding the item, as a slide's image does.
		/// </summary>
		public static Image Holding(MediaItem item, string type = "IMG_CHOOSE")
		{
			return new Image(new ImageSave { Item = item, ImageType = type, FadeEnabled = "True" });
		}

		/// <summary>
		/// The fields an item exports.
		/// </summary>
		public static DurationalMediaItemSave Fields(MediaItem item)
		{
			DurationalMediaItemSave fields = new DurationalMediaItemSave();
			item.Export(fields);
			return fields;
		}

		public static ImageSave Fields(Image image)
		{
			ImageSave fields = new ImageSave();
			image.Export(fields);
			return fields;
		}

		public static AudioSave Fields(Audio audio)
		{
			AudioSave fields = new AudioSave();
			audio.Export(fields);
			return fields;
		}

		/// <summary>
		/// Encodes a WAV to MP3 with ffmpeg and the extra arguments given.
		/// </summary>
		public static byte[] Mp3(byte[] wav, string args)
		{
			string input = Path.GetTempFileName(), output = input + ".mp3";
			File.WriteAllBytes(input, wav);
			RCAudioConversion.RCAudioConversion.RunFFmpeg("-y -loglevel error -f wav -i \"" + input + "\" " + args + " \"" + output + "\"");
			byte[] mp3 = File.ReadAllBytes(output);
			File.Delete(input);
			File.Delete(output);
			return mp3;
		}
	}
}
