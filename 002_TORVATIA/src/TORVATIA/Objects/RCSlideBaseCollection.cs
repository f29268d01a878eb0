/*
 * A typed list of slides that passes each slide's TemplateNeeded event on through its own
 * TemplateNeeded event. Import adds slide objects from a sequence, clearing the list first unless
 * appending. Export hands each slide to the exporter between StartList and EndList and, on the
 * way, subscribes the relay handler to it. Dispose unsubscribes that handler from every slide
 * still in the list.
 */
using System.Collections;
using System;
using TORVATIA.Objects;

namespace TORVATIA.Objects
{
	/// <summary>
	/// Summary description for RCSlideBaseCollection.
	/// </summary>
	[Serializable]
	public class RCSlideBaseCollection : CollectionBase, IDisposable
	{
		#region Exporter
		public interface Exporter
		{
			void StartList();
			TORVATIA.Objects.RCSlideBase StartRow{set;}
			void EndRow();
			void EndList();

		}
		#endregion

		public RCSlideBaseCollection()
		{
		}

		public RCSlideBaseCollection(IEnumerable importer)
		{
			Import(importer, false);
		}

		public void Export(Exporter exporter)
		{
			exporter.StartList();
			foreach (RCSlideBase rcSlideBase in List)
			{
				// Removing before adding keeps one subscription per slide however often Export
				// runs, because delegates built from the same method and target compare equal.
				rcSlideBase.TemplateNeeded -= new TemplateNeededEventHandler(slide_TemplateNeeded);
				rcSlideBase.TemplateNeeded += new TemplateNeededEventHandler(slide_TemplateNeeded);
				exporter.StartRow = rcSlideBase;
				exporter.EndRow();
			}
			exporter.EndList();
		}

		public RCSlideBase this[int index] 
		{
			get { return (RCSlideBase) List[index]; }
			set { List[index] = value;}
		}

		public int Add(RCSlideBase value) 
		{
			return List.Add(value);
		}
		public int IndexOf(RCSlideBase value) 
		{
			return List.IndexOf(value);
		}
		/// <summary>
		/// Linear search by ID using string equality; it returns the first match, or -1 when there
		/// is no match or the list is empty.
		/// </summary>
		public int IndexOf(string id) 
		{
			for(int i=0 ; i<List.Count ; i++)
			{
				if(id==((RCSlideBase)List[i]).ID)
					return i;
			}
			return -1;
		}

		public void Insert(int index, RCSlideBase value) 
		{
			List.Insert(index, value);
		}
		public void Remove(RCSlideBase value) 
		{
			List.Remove(value);
		}
		public bool Contains(RCSlideBase value) 
		{
			return List.Contains(value);
		}

		public void Import(IEnumerable importer, bool append)
		{
			if(!append)
				List.Clear();
			foreach (RCSlideBase importSlide in importer)
				List.Add(importSlide);
		}

		public event TemplateNeededEventHandler TemplateNeeded;
		public void slide_TemplateNeeded(object sender, TemplateNeededEventArgs e)
		{
			if (TemplateNeeded != null)
				TemplateNeeded(sender, e);  
		}

		public void Dispose()
		{
			foreach (RCSlideBase slide in List)
				slide.TemplateNeeded -= new TemplateNeededEventHandler(slide_TemplateNeeded);
		}
	}
}
