/*
 * Slides and their XML through the slide type registry, templates and PowerPoint import.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Xml;
using TORVATIA;
using TORVATIA.Objects;
using Xunit;

namespace Tests.TORVATIA
{
	/// <summary>
	/// Tests the slide collection, the template list and PowerPoint import. Slides travel through
	/// RCSlideCollectionSave using the registry from Types, which maps only "Presentation Slide" to
	/// TestSlide. Templates are read and reloaded from a temporary file by TemplateTypes. PPTImport
	/// runs on a minimal pptx zip, and its events are counted. The static helpers Types, Name and
	/// TemplatesFile build the fixtures these tests use.
	/// </summary>
	public class SlideTests
	{
		/// <summary>
		/// Registers TestSlide under its type name; the attribute on TestSlide supplies the saver,
		/// copier and PowerPoint importer types. Each call returns a new registry.
		/// </summary>
		public static SlideTypes Types()
		{
			SlideTypes types = new SlideTypes();
			types["Presentation Slide"] = typeof(TestSlide);
			return types;
		}

		/// <summary>
		/// Implements only the name exporter, so ExportName fills nothing but SlideName.
		/// </summary>
		private class Namer : RCSlideBase.ExporterName
		{
			public string SlideName { get; set; }
		}

		public static string Name(RCSlideBase slide)
		{
			Namer n = new Namer();
			slide.ExportName(n);
			return n.SlideName;
		}

		[Fact]
		public void SlidesRoundTripThroughTheirSavers()
		{
			XmlDocument doc = new XmlDocument();
			// Slide 1's type is not in the registry, yet it imports and later renders as
			// Presentation Slide. Slide 2 refers back to slide 1, while slide 3 refers forward to
			// slide 4.
			doc.LoadXml("<Slides><Slide id=\"1\" SlideType=\"Slide Bullet List\" name=\"First\" />" +
				"<Slide id=\"2\" SlideType=\"Presentation Slide\" name=\"Second\" ref=\"1\" />" +
				"<Slide id=\"3\" SlideType=\"Presentation Slide\" name=\"Third\" ref=\"4\" />" +
				"<Slide id=\"4\" SlideType=\"Presentation Slide\" name=\"Fourth\" /></Slides>");
			RCSlideCollectionSave save = new RCSlideCollectionSave(Types());
			save.Import(doc.DocumentElement);
			RCSlideBaseCollection slides = new RCSlideBaseCollection(save);
			Assert.Equal(4, slides.Count);
			Assert.Equal("Second", Name(slides[1]));
			// ref="1" is resolved while reading, through the saver's ReferenceAdded event, to the
			// slide already read with that ID.
			Assert.Same(slides[0], ((TestSlide)slides[1]).Reference);
			Assert.Null(((TestSlide)slides[2]).Reference);	// a later slide is not known yet
			// IndexOf looks a slide up by its ID string: "4" is the fourth slide, index 3.
			Assert.Equal(3, slides.IndexOf("4"));

			RCSlideCollectionSave output = new RCSlideCollectionSave(Types());
			slides.Export(output);
			StringWriter sw = new StringWriter();
			XmlTextWriter writer = new XmlTextWriter(sw);
			writer.WriteStartElement("Slides");
			output.Render(writer);
			writer.WriteEndElement();
			// Slide 3's forward reference was never resolved, so it renders without a ref
			// attribute.
			Assert.Equal("<Slides><Slide id=\"1\" SlideType=\"Presentation Slide\" name=\"First\" />" +
				"<Slide id=\"2\" SlideType=\"Presentation Slide\" name=\"Second\" ref=\"1\" />" +
				"<Slide id=\"3\" SlideType=\"Presentation Slide\" name=\"Third\" />" +
				"<Slide id=\"4\" SlideType=\"Presentation Slide\" name=\"Fourth\" /></Slides>", sw.ToString());

			Assert.IsType<TestSlideCopier>(RCSlideCopyFactory.Create(Types(), "Presentation Slide"));
			doc.LoadXml("<Slides><Slide id=\"1\" SlideType=\"Unknown\" /></Slides>");
			// Assert.Throws demands exactly System.Exception, not a derived type.
			Exception e = Assert.Throws<Exception>(() => new RCSlideCollectionSave(Types()).Import(doc.DocumentElement));
			Assert.Equal("Invalid Slide Type", e.Message);
			Assert.Throws<Exception>(() => RCSlideFactory.Create(Types(), "Unknown"));
			Assert.Throws<Exception>(() => RCSlideCopyFactory.Create(Types(), "Unknown"));
		}

		/// <summary>
		/// Writes two templates to a temporary file. Blue has an image size and is the default for
		/// Presentation Slide, and it also lists Quiz. The second template is named by the
		/// argument, has no Image element and lists only Presentation Slide.
		/// </summary>
		public static string TemplatesFile(string secondName)
		{
			string file = Path.GetTempFileName();
			File.WriteAllText(file, "<Templates>" +
				"<Template name=\"Blue\" desc=\"Blue sky\" thumbnail=\"blue.png\" swf=\"blue.swf\" player=\"player.swf\"><Image Width=\"320\" Height=\"240\" />" +
				"<SlideTypes><SlideType default=\"true\">Presentation Slide</SlideType><SlideType>Quiz</SlideType></SlideTypes></Template>" +
				"<Template name=\"" + secondName + "\" desc=\"Plain\" thumbnail=\"plain.png\" swf=\"plain.swf\" player=\"player.swf\">" +
				"<SlideTypes><SlideType>Presentation Slide</SlideType></SlideTypes></Template></Templates>");
			return file;
		}

		[Fact]
		public void TemplatesAreReadPerSlideType()
		{
			string file = TemplatesFile("Plain");
			TemplateTypes types = new TemplateTypes(file);
			// Each slide type maps to a SortedList keyed by template name, so the keys come back
			// in sorted order.
			SortedList slides = (SortedList)types["Presentation Slide"];
			Assert.Equal(new object[] { "Blue", "Plain" }, new ArrayList(slides.Keys).ToArray());
			Template blue = (Template)slides["Blue"];
			Assert.True(blue.Default);
			Assert.Equal("320", blue.Width);
			Assert.Equal("blue.swf", blue.FileName);
			Assert.EndsWith("/templates/player.swf", blue.Player);
			Assert.False(((Template)slides["Plain"]).Default);
			// Plain has no Image element, so its Height is an empty string rather than null.
			Assert.Equal("", ((Template)slides["Plain"]).Height);
			// The default flag is set per slide type: Blue is the default for Presentation Slide
			// only.
			Assert.False(((Template)((SortedList)types["Quiz"])["Blue"]).Default);

			// Rewrites the file with a template named Grey and with Quiz removed from Blue.
			File.WriteAllText(file, File.ReadAllText(TemplatesFile("Grey")).Replace("<SlideType>Quiz</SlideType>", ""));
			types.Reload();
			// The list fetched before Reload now shows Grey, so Reload refills the existing lists
			// in place.
			Assert.Equal(new object[] { "Blue", "Grey" }, new ArrayList(slides.Keys).ToArray());
			// Quiz keeps its entry after the reload, but with no templates in it.
			Assert.Empty((SortedList)types["Quiz"]);
		}

		[Fact]
		public void PowerPointSlidesBecomeSlides()
		{
			// A zip holding two slide parts, each just "<x/>", is enough for the import to count
			// two slides.
			string file = Path.GetTempFileName() + ".pptx";
			using (ZipArchive zip = ZipFile.Open(file, ZipArchiveMode.Create))
				foreach (string name in new[] { "[Content_Types].xml", "ppt/slides/slide1.xml", "ppt/slides/slide2.xml" })
					using (StreamWriter w = new StreamWriter(zip.CreateEntry(name).Open()))
						w.Write("<x/>");
			List<string> images = new List<string>();
			int done = 0;
			using (PPTImport import = new PPTImport(new TestPPTOptions { Filename = file }))
			{
				import.ImageAdded += (s, e) => { Assert.Same(import, s); images.Add(e.FileBytes[0] + e.FileExt); };
				import.SlideDone += (s, e) => done++;
				// The count is known before Import runs.
				Assert.Equal(2, import.Count);
				import.Import(new TemplateTypes(TemplatesFile("Plain")), Types());
				List<string> names = new List<string>();
				foreach (RCSlideBase slide in import)
					names.Add(Name(slide));
				// The names come from TestPPTImport.SlideName. Reading a name also raises
				// ImageAdded, which fills the images list.
				Assert.Equal(new[] { "PPT 1", "PPT 2" }, names);
			}
			Assert.Equal(2, done);
			// Each recorded entry is the slide index byte followed by ".png".
			Assert.Equal(new[] { "1.png", "2.png" }, images);
		}
	}
}
