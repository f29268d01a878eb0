/*
 * What a host program supplies for one slide type: the slide, its saver, copier and PowerPoint
 * importer, and the import options.
 */
using System.Xml;
using TORVATIA;
using TORVATIA.Objects;

namespace Tests.TORVATIA
{
	/// <summary>
	/// Registers the test slide as "Presentation Slide" and names its saver, copier and PowerPoint
	/// importer classes. TestSlideSave reads id, name and an optional ref from a Slide element,
	/// resolving ref by raising ReferenceAdded, and renders the name and ref back out. TestSlide
	/// copies the ID and reference from that saver on import and writes the reference's ID back on
	/// export. TestPPTImport names each PowerPoint slide "PPT n" and raises ImageAdded with a
	/// one-byte image whenever that name is read. TestPPTOptions returns fixed answers for every
	/// import option.
	/// </summary>
	[SlideType("Presentation Slide", Saver = typeof(TestSlideSave), Copier = typeof(TestSlideCopier), PPT = typeof(TestPPTImport))]
	public class TestSlide : RCSlideBase
	{
		public RCSlideBase Reference;

		public override string Type
		{
			get { return "Presentation Slide"; }
		}

		public override void Import(object importer)
		{
			// The base import runs for every importer; only a TestSlideSave also supplies the ID
			// and the reference.
			base.Import(importer);
			TestSlideSave save = importer as TestSlideSave;
			if (save != null)
			{
				ID = save.ID;
				Reference = save.Reference;
			}
		}

		public override void Export(object exporter)
		{
			base.Export(exporter);
			TestSlideSave save = exporter as TestSlideSave;
			// With no reference, ReferenceID is set to null, so Render writes no ref attribute.
			if (save != null)
				save.ReferenceID = Reference == null ? null : Reference.ID;
		}
	}

	public class TestSlideCopier : RCSlideBase.Exporter
	{
	}

	public class TestSlideSave : RCSlideBaseSave, RCSlideBase.PanelImporter, RCSlideBase.PanelExporter
	{
		public override event ReferenceAddEventHandler ReferenceAdded;

		public string ID;
		public string ReferenceID;
		public RCSlideBase Reference;

		public string SlideName { get; set; }
		public string SaveProgress { get; set; }
		public string Caption { get; set; }

		public override void Import(XmlNode node)
		{
			ID = node.Attributes["id"].Value;
			SlideName = node.Attributes["name"].Value;
			SaveProgress = "true";
			Caption = "";
			XmlAttribute reference = node.Attributes["ref"];
			if (reference != null)
			{
				ReferenceAddEventArgs e = new ReferenceAddEventArgs { ID = reference.Value };
				// The handler fills e.Item with the slide that has this ID. As asserted in
				// SlideTests, Item comes back null for a slide not yet read.
				ReferenceAdded(this, e);
				Reference = e.Item;
			}
		}

		public override void Render(XmlTextWriter writer)
		{
			writer.WriteAttributeString("name", SlideName);
			if (ReferenceID != null)
				writer.WriteAttributeString("ref", ReferenceID);
		}
	}

	public class TestPPTImport : PPTBaseImport, RCSlideBase.PanelImporter
	{
		public override event ImageAddEventHandler ImageAdded;

		private readonly PowerPoint.Slide m_Slide;

		public TestPPTImport(PowerPoint.Slide slide, PPTImportOptions options)
		{
			m_Slide = slide;
		}

		public string SlideName
		{
			get
			{
				// The event fires on each read of SlideName, so reading the name twice would add
				// two images.
				ImageAdded(this, new ImageAddEventArgs(new byte[] { (byte)m_Slide.SlideIndex }, ".png"));
				return "PPT " + m_Slide.SlideIndex;
			}
		}

		public string SaveProgress { get { return "True"; } }
		public string Caption { get { return ""; } }
	}

	public class TestPPTOptions : PPTImportOptions
	{
		public string Filename { get; set; }
		public Template Template { get { return null; } }
		public bool IsScreenshot { get { return false; } }
		public bool IsSlideBullet { get { return true; } }
		public bool LoadImages { get { return true; } }
		public bool CompressImages { get { return false; } }
		public bool IgnoreSpeakerNotes { get { return true; } }
	}
}
