/*
 * Opens a presentation through PowerPoint automation and turns each slide, in order, into an
 * application slide object built by RCSlideFactory and filled from a PPTImportFactory importer.
 * Image notices are forwarded, SlideDone marks each slide, the results can be enumerated, and
 * Dispose releases the COM objects last.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Runtime.InteropServices;
namespace TORVATIA
{
	/// <summary>
	/// Summary description for PPTImport.
	/// </summary>
	public class PPTImport : IEnumerable, IDisposable
	{
		/// <summary>
		/// Import Slide from PowerPoint
		/// </summary>
		public event Objects.ImageAddEventHandler ImageAdded;
		/// <summary>
		/// Event raised when PPT Slide is done importing
		/// </summary>
		public event EventHandler SlideDone;
		private PowerPoint.ApplicationClass app;
		private PowerPoint.Presentation pres;
		/// <summary>
		/// Slides built by Import, in order; calling Import again appends more.
		/// </summary>
		private ArrayList m_rows = new ArrayList();
		private PPTImportOptions m_Options;

		/// <summary>
		/// 
		/// </summary>
		/// <param name="pptOptions"></param>
		public PPTImport(PPTImportOptions pptOptions)
		{
			app = new PowerPoint.ApplicationClass();
			// Opened read-only, untitled and without a window, so the file is not opened for
			// editing and stays hidden.
			pres = app.Presentations.Open(pptOptions.Filename, Microsoft.Office.Core.MsoTriState.msoTrue, Microsoft.Office.Core.MsoTriState.msoTrue, Microsoft.Office.Core.MsoTriState.msoFalse);
			m_Options = pptOptions;		
		}

		/// <summary>
		/// Number of Slides in PowerPoint
		/// </summary>
		public int Count
		{
			get
			{
				// Slides in the file, not the number imported so far.
				return pres.Slides.Count;
			}
		}

		/// <summary>
		/// Import all Slides in PowerPoint Presentation
		/// </summary>
		/// <param name="templates"></param>
		/// <param name="slideTypes"></param>
		public void Import(TemplateTypes templates, SlideTypes slideTypes)
		{	
			try
			{
				foreach (PowerPoint.Slide pptslide in pres.Slides)
				{
					// Takes the first type whose attribute names a PPT importer; this test ignores
					// the slide itself, and slides with no such type are skipped.
					foreach (Type type in slideTypes.Values)
					{
						object[] attrs = type.GetCustomAttributes(typeof(SlideTypeAttribute), false);
						SlideTypeAttribute attr =  attrs[0] as SlideTypeAttribute;
						if (attr.PPT != null)
						{
							PPTBaseImport import = PPTImportFactory.Create(slideTypes, attr.Name, pptslide, m_Options);
							import.ImageAdded += new Objects.ImageAddEventHandler(pptslide_ImageAdded);
							Objects.RCSlideBase slide = Objects.RCSlideFactory.Create(slideTypes, attr.Name);	
							slide.Import(import);		
							m_rows.Add(slide);
							import.ImageAdded -= new Objects.ImageAddEventHandler(pptslide_ImageAdded);	
							if (SlideDone != null)
							{
								SlideDone(this, new EventArgs());
							}
							break;
						} 
					}
				}
			}
			catch
			{
				// Any failure ends the whole import; slides already built stay in the list.
				MessageBox.Show("Error importing PowerPoint Presentation");
			}
		}

		/// <summary>
		/// Get Enumerator for Slides
		/// </summary>
		/// <returns></returns>
		public IEnumerator GetEnumerator()
		{
			return m_rows.GetEnumerator();
		}

		private void pptslide_ImageAdded(object sender, Objects.ImageAddEventArgs e)
		{
			if (ImageAdded != null)
			{
				// Re-raised with this object as the sender.
				ImageAdded(this, e);
			}
		}

		/// <summary>
		/// 
		/// </summary>
		public void Dispose()
		{
			try
			{
				
				if (pres != null)
					Marshal.ReleaseComObject(pres);
				
				if (app != null)
					Marshal.ReleaseComObject(app);
			}
			catch
			{
			}
		}
	}
}
