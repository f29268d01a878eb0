/*
 * Image resizing, Flash durations, hashing, audio conversion and lengths, and the file checks.
 */
using System.Drawing;
using System.IO;
using Aspose.Flash.Swf;
using EldaVia.MediaLibrary;
using RCAudioConversion;
using RCClasses;
using TORVATIA;
using TORVATIA.Objects;
using Xunit;

namespace Tests.TORVATIA
{
	/// <summary>
	/// Tests ImageUtilities resizing and JPEG saving, FlashUtilities durations, RCHasher,
	/// WAV-to-MP3 conversion, MP3Info length measurement and MediaItem's file-type checks. Every
	/// test builds its media through TestMedia or a fresh Bitmap, and the MP3 and file-type tests
	/// write them to temporary files.
	/// </summary>
	public class UtilityTests
	{
		[Fact]
		public void ImageResizeKeepsTheAspectRatioAndSavesJpeg()
		{
			ImageUtilities util = new ImageUtilities(new Bitmap(800, 600));
			// From 800x600, the width factor is 0.5 and the height factor about 0.67. The smaller
			// factor wins, giving 400x300.
			util.Resize(400, 400);
			Assert.Equal(new Size(400, 300), util.Bitmap.Size);
			util.Resize(new Size(100, 200));	// the width is further off: 100x75
			Assert.Equal(new Size(100, 75), util.Bitmap.Size);
			MemoryStream ms = new MemoryStream();
			util.Save(ms);
			// FF D8 is the JPEG start-of-image marker, so Save wrote a JPEG.
			Assert.Equal(new byte[] { 0xff, 0xd8 }, new[] { ms.ToArray()[0], ms.ToArray()[1] });
			ms.Position = 0;
			Assert.Equal(new Size(100, 75), new ImageUtilities(ms).Bitmap.Size);
		}

		[Fact]
		public void FlashDurationComesFromSoundOrFrames()
		{
			// No sound is given, so the duration is 300 frames at 12 a second: 25 seconds.
			Assert.Equal(25f, new FlashUtilities(new FlashContainer(TestMedia.Swf(100, 100, 12, 300))).Duration);
			// 1470 samples in each of 30 blocks at 44 kHz
			Assert.Equal(44100f / 44000f, new FlashUtilities(new FlashContainer(TestMedia.Swf(100, 100, 12, 300, 1470, 30))).Duration, 4);
		}

		[Fact]
		public void HashIsMd5OfUtf16()
		{
			// "ab" in UTF-16LE is the bytes 61 00 62 00; BitConverter.ToString formats the hash as
			// dash-separated upper-case hex.
			Assert.Equal(System.BitConverter.ToString(System.Security.Cryptography.MD5.Create().ComputeHash(new byte[] { 0x61, 0, 0x62, 0 })), new RCHasher().GetHash("ab"));
		}

		[Fact]
		public void WavIsEncodedToMp3AndMeasured()
		{
			MemoryStream mp3 = new MemoryStream();
			new RCAudioConversion.RCAudioConversion().ConvertWavToMP3(TestMedia.Wav(5), mp3, true);
			MP3Info info = new MP3Info();
			info.Open(mp3.ToArray());
			// AudioLength counts whole seconds, as a ulong.
			Assert.Equal(5ul, info.AudioLength);

			// without a Xing header the frames are counted; an ID3v2 tag is skipped
			byte[] plain = TestMedia.Mp3(TestMedia.Wav(6), "-ac 1 -write_xing 0 -metadata title=" + new string('x', 300));
			// The file starts with the ID3v2 tag, which makes the frame count depend on skipping
			// it.
			Assert.Equal((byte)'I', plain[0]);
			info.Open(plain);
			Assert.Equal(6ul, info.AudioLength);
			// a VBR file at a lower rate, MPEG2
			info.Open(TestMedia.Mp3(TestMedia.Wav(7, 16000), "-ac 1 -q:a 6"));
			Assert.Equal(7ul, info.AudioLength);
			string file = Path.GetTempFileName();
			File.WriteAllBytes(file, TestMedia.Wav(2.5));
			info.Open(file);
			// A WAV file opened by path, 2.5 seconds long, reports 2.
			Assert.Equal(2ul, info.AudioLength);
			info.Close();
		}

		[Fact]
		public void SupportedFilesAreRecognised()
		{
			// A new random directory keeps these files apart from other temporary files.
			string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
			Directory.CreateDirectory(dir);
			string png = Path.Combine(dir, "a.png"), swf = Path.Combine(dir, "a.swf"), flv = Path.Combine(dir, "a.flv"), txt = Path.Combine(dir, "a.txt");
			new Bitmap(4, 4).Save(png);
			File.WriteAllBytes(swf, TestMedia.Swf(10, 10, 12, 1));
			File.WriteAllBytes(flv, TestMedia.Flv(10, 10, 25, 2));
			File.WriteAllText(txt, "text");
			MediaItem.ImageType type;
			Assert.True(MediaItem.IsSupportedImage(png, out type));
			Assert.Equal(MediaItem.ImageType.Image, type);
			Assert.True(MediaItem.IsSupportedImage(swf, out type));
			Assert.Equal(MediaItem.ImageType.SWF, type);
			Assert.True(MediaItem.IsSupportedImage(flv, out type));
			Assert.Equal(MediaItem.ImageType.FLV, type);
			Assert.False(MediaItem.IsSupportedImage(txt, out type));
			// An unsupported file sets type to Unknown and returns false.
			Assert.Equal(MediaItem.ImageType.Unknown, type);
			Assert.True(MediaItem.IsSupportedAudio("a.ogg"));	// an AAC encoder takes the others too
			Assert.False(MediaItem.IsSupportedAudio("a.MP3"));
			Assert.False(MediaItem.IsSupportedAudio("a.txt"));
		}
	}
}
