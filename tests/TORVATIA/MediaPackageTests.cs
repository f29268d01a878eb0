/*
 * Media package XML: the image, Flash and video media and the narratives with their audio.
 */
using System;
using System.IO;
using System.Xml;
using EldaVia.MediaLibrary;
using TORVATIA.Objects;
using Xunit;
using Image = TORVATIA.Objects.Image;

namespace Tests.TORVATIA
{
	/// <summary>
	/// Checks that media package XML survives a trip through MediaPackageSave and MediaPackage and
	/// renders back with each piece of embedded base64 media replaced by an Id attribute. Import
	/// attaches the saver's ImageAdded and AudioAdded events to Add, which stores new items in, or
	/// finds them in, the shared m_Library. Within a test the library therefore grows across Import
	/// calls, and later asserts pick items by the order they were added. Render exports a package
	/// into a fresh saver and wraps its output in a MediaPackage element so the text can be
	/// compared.
	/// </summary>
	public class MediaPackageTests
	{
		/// <summary>
		/// The host's part: media added by content or found by ID in the library.
		/// </summary>
		private readonly MediaLibrary m_Library = new MediaLibrary();

		/// <summary>
		/// An element that carried only an Id arrives with null bytes and is looked up by that ID.
		/// Content is matched by IndexOf(bytes), so identical bytes reuse the existing item rather
		/// than adding a second one. New durational items become DurationalMediaItem of type Audio;
		/// other new items become a plain MediaItem of type Image.
		/// </summary>
		private MediaItem Add(byte[] bytes, string ext, string id, bool durational)
		{
			if (bytes == null)
				return m_Library[m_Library.IndexOf(id)];
			int index = m_Library.IndexOf(bytes);
			if (index >= 0)
				return m_Library[index];
			MediaItem item = durational ? new DurationalMediaItem(new DurationalMediaItemLoad(MediaItem.MediaType.Audio, bytes, ext, 0))
				: new MediaItem(new MediaItemLoad(MediaItem.MediaType.Image, bytes, ext));
			m_Library.Add(item);
			return item;
		}

		private MediaPackage Import(string xml)
		{
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(xml);
			MediaPackageSave save = new MediaPackageSave();
			// Only the exact extension "flv" (lower case, no dot) counts as durational, so FLV
			// movies become DurationalMediaItem while SWF and PNG content does not.
			save.ImageAdded += (s, e) => e.Item = Add(e.FileBytes, e.FileExt, e.ID, e.FileExt == "flv");
			save.AudioAdded += (s, e) => e.Item = Add(e.FileBytes, e.FileExt, e.ID, true);
			// The handlers must be attached before Import, because both events fire while the
			// elements are being read.
			save.Import(doc.DocumentElement);
			return new MediaPackage(save);
		}

		private static string Render(MediaPackage package)
		{
			MediaPackageSave save = new MediaPackageSave();
			package.Export(save);
			StringWriter sw = new StringWriter();
			XmlTextWriter writer = new XmlTextWriter(sw);
			// The saver writes only the package's content, not its own root element. No
			// WriteStartDocument call is made, so the output has no XML declaration and can be
			// compared as plain text.
			writer.WriteStartElement("MediaPackage");
			save.Render(writer);
			writer.WriteEndElement();
			return sw.ToString();
		}

		/// <summary>
		/// Covers the three audio kinds: text-to-speech with a voice, an audio file carrying base64
		/// content and an extension, and none with a Duration.
		/// </summary>
		private const string Narratives = "<NarrativeCollection>" +
			"<Narrative><NarrativeText>spoken</NarrativeText><Audio type=\"SND_TEXTTOSPEECH\" voice=\"en\"></Audio></Narrative>" +
			"<Narrative><NarrativeText>recorded</NarrativeText><Audio type=\"SND_AUDIOFILE\" extension=\"mp3\">BAUG</Audio></Narrative>" +
			"<Narrative><NarrativeText>silent</NarrativeText><Audio type=\"SND_NONE\" Duration=\"3\"></Audio></Narrative>" +
			"</NarrativeCollection>";

		[Fact]
		public void ImagePackageAndNarrativesRoundTrip()
		{
			string xml = "<MediaPackage><ShortText>Hello</ShortText><Image type=\"IMG_CHOOSE\" FadeEnabled=\"False\" extension=\".png\">AQID</Image>" + Narratives + "</MediaPackage>";
			MediaPackage package = Import(xml);
			// One image item plus one audio item; of the narratives, only the SND_AUDIOFILE one
			// carries bytes.
			Assert.Equal(2, m_Library.Count);
			string id = m_Library[0].ID, audioId = m_Library[1].ID;
			string rendered = Render(package);
			// On output, the extension and the content give way to an Id attribute, and the empty
			// elements render self-closed.
			Assert.Equal("<MediaPackage><ShortText>Hello</ShortText><Image type=\"IMG_CHOOSE\" FadeEnabled=\"False\" Id=\"" + id + "\" /><NarrativeCollection>" +
				"<Narrative><NarrativeText>spoken</NarrativeText><Audio type=\"SND_TEXTTOSPEECH\" voice=\"en\" /></Narrative>" +
				"<Narrative><NarrativeText>recorded</NarrativeText><Audio type=\"SND_AUDIOFILE\" Id=\"" + audioId + "\" /></Narrative>" +
				"<Narrative><NarrativeText>silent</NarrativeText><Audio type=\"SND_NONE\" Duration=\"3\" /></Narrative></NarrativeCollection></MediaPackage>", rendered);

			// read back by ID: the same items, the same XML
			MediaPackage back = Import(rendered);
			// The rendered XML carries IDs only, so Add takes the lookup path and the count stays
			// at 2.
			Assert.Equal(2, m_Library.Count);
			Assert.Equal(rendered, Render(back));
			MediaPackageSave g = new MediaPackageSave();
			back.Export(g);
			Assert.Equal("Hello", g.ShortText);
			Assert.Equal(3, g.NarrativeCollection.Count);
			NarrativeSave n = new NarrativeSave();
			// The cast picks which export interface the narrative fills.
			g.NarrativeCollection[1].Export((Narrative.ExporterAll)n);
			Assert.Equal("recorded", n.NarrativeText);
			// Same, not Equal: the narrative must hold the library's own item instance.
			Assert.Same(m_Library[1], TestMedia.Fields(n.Audio).Item);

			// an Image with no library item keeps its choice
			string none = "<MediaPackage><ShortText>None</ShortText><Image type=\"IMG_NONE\" FadeEnabled=\"False\" /><NarrativeCollection /></MediaPackage>";
			// An IMG_NONE image with no content and no Id renders back unchanged.
			Assert.Equal(none, Render(Import(none)));
		}

		[Fact]
		public void SwfAndFlvPackagesRoundTrip()
		{
			// A 200x100 movie at 12 frames a second, 24 frames long.
			string swf = Convert.ToBase64String(TestMedia.Swf(200, 100, 12, 24));
			string xml = "<MediaPackage><ShortText>Movie</ShortText><Swf type=\"IMG_CHOOSE\" FadeEnabled=\"True\" extension=\"swf\" WaitForComplete=\"True\">" + swf +
				"<Scale Mode=\"Custom\" Height=\"50\" Width=\"60\" /></Swf><NarrativeCollection /></MediaPackage>";
			MediaPackage package = Import(xml);
			string id = m_Library[0].ID;
			// As asserted, the movie renders with FadeEnabled False even though the input said
			// True.
			Assert.Equal("<MediaPackage><ShortText>Movie</ShortText><Swf type=\"IMG_CHOOSE\" FadeEnabled=\"False\" Id=\"" + id + "\" WaitForComplete=\"True\">" +
				"<Scale Mode=\"Custom\" Height=\"50\" Width=\"60\" /></Swf><NarrativeCollection /></MediaPackage>", Render(package));

			// an Image whose item is a movie loads as one, scaled automatically
			xml = "<MediaPackage><ShortText>Old</ShortText><Image type=\"IMG_CHOOSE\" FadeEnabled=\"True\" extension=\"swf\">" + swf + "</Image><NarrativeCollection /></MediaPackage>";
			// The same SWF bytes match the item stored by the first import, so the Id is
			// unchanged. The Image element comes back as Swf with AutoScale at 100x100.
			Assert.Contains("<Swf type=\"IMG_CHOOSE\" FadeEnabled=\"False\" Id=\"" + id + "\" WaitForComplete=\"True\"><Scale Mode=\"AutoScale\" Height=\"100\" Width=\"100\" /></Swf>", Render(Import(xml)));

			string flv = Convert.ToBase64String(TestMedia.Flv(320, 240, 25, 5));
			xml = "<MediaPackage><ShortText>Clip</ShortText><Flv type=\"IMG_CHOOSE\" FadeEnabled=\"True\" extension=\"flv\" AllowFastForward=\"True\">" + flv +
				"<Scale Mode=\"AutoScale\" AspectRatio=\"True\" Height=\"240\" Width=\"320\" /></Flv><NarrativeCollection /></MediaPackage>";
			package = Import(xml);
			// Index 1 because the SWF item at index 0 was reused. The flv extension made
			// ImageAdded ask for a durational item.
			Assert.IsType<DurationalMediaItem>(m_Library[1]);
			Assert.Equal("<MediaPackage><ShortText>Clip</ShortText><Flv type=\"IMG_CHOOSE\" FadeEnabled=\"False\" Id=\"" + m_Library[1].ID + "\" AllowFastForward=\"True\">" +
				"<Scale Mode=\"AutoScale\" AspectRatio=\"True\" Height=\"240\" Width=\"320\" /></Flv><NarrativeCollection /></MediaPackage>", Render(package));
		}
	}
}
