/*
 * The media library: items, lookups, its XML, usage tracking and durations.
 */
using System.Drawing;
using System.IO;
using System.Xml;
using EldaVia.MediaLibrary;
using TORVATIA.Objects;
using Xunit;
using Image = TORVATIA.Objects.Image;

namespace Tests.TORVATIA
{
	public class MediaLibraryTests
	{
		/// <summary>
		/// Exports the library into a save object and writes it inside RC and MEDIALIBRARY
		/// elements, the path that Read selects, so Read and Render round trip.
		/// </summary>
		public static string Render(MediaLibrary lib)
		{
			MediaLibrarySave save = new MediaLibrarySave();
			lib.Export(save);
			StringWriter sw = new StringWriter();
			XmlTextWriter writer = new XmlTextWriter(sw);
			writer.WriteStartElement("RC");
			writer.WriteStartElement("MEDIALIBRARY");
			save.Render(writer);
			writer.WriteEndElement();
			writer.WriteEndElement();
			return sw.ToString();
		}

		public static MediaLibrary Read(string xml)
		{
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(xml);
			// Builds the library from the MEDIALIBRARY node.
			return new MediaLibrary(new MediaLibrarySave(doc.SelectSingleNode("RC/MEDIALIBRARY")));
		}

		[Fact]
		public void ItemsRoundTripThroughTheLibraryXml()
		{
			MediaLibrary lib = new MediaLibrary();
			byte[] png = { 1, 2, 3 };
			// The upper-case ".PNG" is expected to come out as ".png", as checked after the round
			// trip.
			MediaItem image = new MediaItem(new MediaItemLoad(MediaItem.MediaType.Image, png, ".PNG", "a.png"));
			MediaItem sound = new DurationalMediaItem(new DurationalMediaItemLoad(MediaItem.MediaType.Audio, new byte[] { 4, 5 }, "mp3", "b.mp3", 7));
			lib.Add(image);
			lib.Add(sound);
			Assert.NotEqual(image.ID, sound.ID);
			Assert.Equal(1, lib.IndexOf(sound.ID));
			// The lookup goes by content, so a new array with equal bytes finds the image.
			Assert.Equal(0, lib.IndexOf(new byte[] { 1, 2, 3 }));
			Assert.Equal(-1, lib.IndexOf(new byte[] { 9 }));
			// The expected name is "Image", the ID and the lower-case extension.
			Assert.Equal("Image" + image.ID + ".png", image.ToString());

			MediaLibrary back = Read(Render(lib));
			Assert.Equal(2, back.Count);
			Assert.IsType<DurationalMediaItem>(back[1]);
			for (int i = 0; i < 2; i++)
			{
				// Fields gives the same save type for plain and durational items, so each item's
				// fields compare one by one.
				DurationalMediaItemSave a = TestMedia.Fields(lib[i]), b = TestMedia.Fields(back[i]);
				Assert.Equal(a.ID, b.ID);
				Assert.Equal(a.Type, b.Type);
				Assert.Equal(a.FileExt, b.FileExt);
				Assert.Equal(a.FileName, b.FileName);
				Assert.Equal(a.FileBytes, b.FileBytes);
				Assert.Equal(a.Duration, b.Duration);
			}
			Assert.Equal(".png", TestMedia.Fields(back[0]).FileExt);
			// an imported numeric ID moves the counter past it
			Assert.True(int.Parse(new MediaItem().ID) > int.Parse(sound.ID));
		}

		[Fact]
		public void DurationsAreComputedWhenMissing()
		{
			byte[] wav = TestMedia.Wav(3);
			byte[] mp3 = TestMedia.Mp3(TestMedia.Wav(4), "-ac 1");
			byte[] flv = TestMedia.Flv(320, 240, 25, 310);
			// The elements have an empty id and no duration, so the durations are worked out as
			// the library loads.
			string xml = "<RC><MEDIALIBRARY>" + Element("mp3", mp3) + Element("wav", wav) + Element("flv", flv) + Element("png", new byte[] { 1 }) + "</MEDIALIBRARY></RC>";
			MediaLibrary lib = Read(xml);
			Assert.Equal(4ul, TestMedia.Fields(lib[0]).Duration);
			Assert.Equal(3ul, TestMedia.Fields(lib[1]).Duration);
			// 310 frames at 25 fps is 12.4 seconds, reported as 12.
			Assert.Equal(12ul, TestMedia.Fields(lib[2]).Duration);	// 310 frames at 25 fps
			// A PNG's bytes give no duration, so it stays a plain item even though it is tagged
			// Audio.
			Assert.IsNotType<DurationalMediaItem>(lib[3]);
		}

		private static string Element(string ext, byte[] data)
		{
			// Writes a MediaItem element with type Audio, the extension, the name n.ext, an empty
			// id and the data in Base64, with no duration.
			return "<MediaItem type=\"Audio\" extension=\"" + ext + "\" name=\"n." + ext + "\" id=\"\">" + System.Convert.ToBase64String(data) + "</MediaItem>";
		}

		[Fact]
		public void HoldersTrackUsageAndSizes()
		{
			// A new item has no references and no sizes.
			MediaItem item = new MediaItem(new MediaItemLoad(MediaItem.MediaType.Image, new byte[] { 1 }, ".png"));
			Assert.False(item.InUse);
			Assert.Equal(0, item.ReferenceCount);
			Assert.Null(item.Sizes);

			AudioSave holder = new AudioSave { Item = item, AudioType = "SND_AUDIOFILE" };
			Image image = TestMedia.Holding(item);
			Audio audio = new Audio(holder);
			Audio again = new Audio(holder);
			// The references come from the image holder, audio and again, which makes 3. Importing
			// the same holder again adds nothing.
			again.Import(holder);	// the same holder imported twice counts once
			Assert.True(item.InUse);
			Assert.Equal(3, item.ReferenceCount);
			Audio moved = new Audio(holder);
			// Building moved from the holder adds a fourth reference, and importing a save with no
			// item releases it, back to 3.
			moved.Import(new AudioSave { AudioType = "SND_NONE", Pause = "1" });	// given no item, it lets this one go
			Assert.Equal(3, item.ReferenceCount);

			MediaPackage package = new MediaPackage(new MediaPackageSave { Image = image, NarrativeCollection = new NarrativeCollection() });
			MediaPackageCollection packages = new MediaPackageCollection();
			packages.Add(package);
			// Export goes through a sink whose members do nothing; the sizes assertion below needs
			// it to run first.
			packages.Export(new MediaPackageCollectionSink());
			// Three sizes are set, but only two are distinct. Sizes keeps each distinct size once,
			// in order.
			packages.SizeNeeded += (s, e) => { e.Size = new SizeF(100, 50); e.Size = new SizeF(100, 50); e.Size = new SizeF(20, 10); };
			Assert.Equal(new[] { new SizeF(100, 50), new SizeF(20, 10) }, item.Sizes);

			// Disposing again releases its reference: 3 becomes 2.
			again.Dispose();
			Assert.Equal(2, item.ReferenceCount);
			// Deleting the item clears its holders: the image falls back to IMG_NONE and the audio
			// to text to speech.
			item.Delete();
			Assert.Null(TestMedia.Fields(image).Item);
			Assert.Equal("IMG_NONE", TestMedia.Fields(image).ImageType);
			Assert.Equal("SND_TEXTTOSPEECH", TestMedia.Fields(audio).AudioType);
			Assert.Null(TestMedia.Fields(audio).Item);
		}

		/// <summary>
		/// Implements the exporter with empty members, so exporting through it builds nothing.
		/// </summary>
		private class MediaPackageCollectionSink : MediaPackageCollection.Exporter
		{
			public void StartList() { }
			public MediaPackage StartRow { set { } }
			public void EndRow() { }
			public void EndList() { }
		}
	}
}
