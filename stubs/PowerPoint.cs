/*
 * Stand-in for PowerPoint automation (PowerPoint and Microsoft.Office.Core), a host program that is
 * not rebuilt here. Presentations.Open reads a .pptx (a zip) and gives one Slide for each
 * ppt/slides/slideN.xml, in N's order; a file that is not one throws.
 */
using System;
using System.Collections;
using System.IO.Compression;
using System.Text.RegularExpressions;

namespace Microsoft.Office.Core
{
	public enum MsoTriState { msoFalse = 0, msoTrue = -1 }
}

namespace PowerPoint
{
	using Microsoft.Office.Core;

	public class ApplicationClass
	{
		public Presentations Presentations = new Presentations();
	}

	public class Presentations
	{
		public Presentation Open(string fileName, MsoTriState readOnly, MsoTriState untitled, MsoTriState withWindow)
		{
			Presentation pres = new Presentation();
			SortedList slides = new SortedList();
			using (ZipArchive zip = ZipFile.OpenRead(fileName))
				foreach (ZipArchiveEntry entry in zip.Entries)
				{
					Match m = Regex.Match(entry.FullName, @"^ppt/slides/slide(\d+)\.xml$");
					if (m.Success)
						slides.Add(int.Parse(m.Groups[1].Value), null);
				}
			if (slides.Count == 0)
				throw new ArgumentException("Not a PowerPoint presentation: " + fileName);
			foreach (int index in slides.Keys)
				pres.Slides.Add(new Slide(index));
			return pres;
		}
	}

	public class Presentation
	{
		public Slides Slides = new Slides();
	}

	public class Slides : CollectionBase
	{
		internal void Add(Slide slide)
		{
			List.Add(slide);
		}
	}

	public class Slide
	{
		public int SlideIndex;

		public Slide(int index)
		{
			SlideIndex = index;
		}
	}
}
