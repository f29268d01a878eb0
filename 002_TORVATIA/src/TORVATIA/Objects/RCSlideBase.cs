/*
 * Abstract base for slides. It holds an ID, a slide name (default "New Slide"), a save-progress
 * flag and a caption, and it declares the exporter and importer interfaces through which other
 * objects read and write them. Import and Export route to ImportPanel and ExportPanel, which act
 * only when the object implements the panel interface. Subclasses override these members along
 * with the content, icon and Type members, and TemplateNeeded is virtual.
 */
using TORVATIA;

namespace TORVATIA.Objects
{
	using System;
	using System.Drawing;

	[Serializable]
	public abstract partial class RCSlideBase : IDisposable
	{
		public virtual event TemplateNeededEventHandler TemplateNeeded;

		public interface Importer
		{
		}

		public interface Exporter
		{
		}

		public interface ContentImporter
		{
			string ID{get;}
		}

		public interface ContentExporter
		{
			string ID{set;}
		}
		public interface ExporterChildren
		{
			System.Collections.ArrayList SlideChildren{set;}
		}
		public interface ExporterChild
		{
			string Child {set;}
			int ChildIndex {set;}
		}
		public interface ExporterIcon
		{
			System.Drawing.Image Icon{set;}
		}

		public interface ExporterName
		{
			string SlideName{set;}
		}
		public RCSlideBase()
		{

		}
		public RCSlideBase(Importer importer)
		{
			Import(importer);
		}

		public string ID
		{
			get{return m_sID;}
			set{m_sID = value;}
		}

		protected string m_sID;
		protected string m_sSlideName = "New Slide";
		protected bool m_bSaveProgress = true;
		protected string m_sCaption = "";
		public interface PanelExporter
		{
			string SlideName{set;}
			string SaveProgress{set;}
			string Caption{set;}
		}

		public interface PanelImporter
		{
			string SlideName{get;}
			string SaveProgress{get;}
			string Caption{get;}
		}

		/// <summary>
		/// The cast yields null for any other object, and ImportPanel then changes nothing.
		/// </summary>
		public virtual void Import(object importer)
		{
			ImportPanel(importer as RCSlideBase.PanelImporter);
		}
		public virtual void ImportPanel(object importer)
		{
			RCSlideBase.PanelImporter panelImporter = importer as RCSlideBase.PanelImporter;
			if (panelImporter != null)
			{
				m_sSlideName = panelImporter.SlideName;
				// SaveProgress must read "True" or "False" in any case, or bool.Parse throws; by
				// then the slide name has already been replaced.
				m_bSaveProgress = bool.Parse(panelImporter.SaveProgress);
				m_sCaption = panelImporter.Caption;
			}
		}

		public virtual void Export(object exporter)
		{
			ExportPanel(exporter as RCSlideBase.PanelExporter);
		}
		public virtual void ExportPanel(object exporter)
		{
			RCSlideBase.PanelExporter panelExporter = exporter as RCSlideBase.PanelExporter;
			if (panelExporter != null)
			{
				panelExporter.Caption = m_sCaption;
				panelExporter.SlideName = m_sSlideName;
				panelExporter.SaveProgress = m_bSaveProgress.ToString();
			}
		}

		protected static int m_iID = 0;

		public virtual void ExportContent(object exporter)
		{
			
		}
		public virtual void ImportContent(object exporter)
		{
			
		}

		public virtual void ExportName(ExporterName exporter)
		{
			exporter.SlideName = m_sSlideName;
		}

		public virtual void ExportIcon(ExporterIcon exporter)
		{
			// The default icon is a new blank 16x16 bitmap, handed to the exporter.
			exporter.Icon = new Bitmap(16, 16);
		}

		public virtual string Type
		{
			// Every concrete slide must override Type, because reading it on a type that doesn't
			// override it throws.
			get{throw new Exception("Do not call this method.  Override.");}
		}
		public virtual void Dispose()
		{
		}
	}
}
