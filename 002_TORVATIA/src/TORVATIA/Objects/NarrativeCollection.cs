/*
 * A typed list of Narrative objects. Import clears the list and builds a new Narrative from each
 * element of the sequence, and each element must implement Narrative.Importer. Export walks the
 * list in order, passing each item as a StartRow/EndRow pair between StartList and EndList.
 * Dispose disposes every narrative but leaves them in the list.
 */
using System.Collections;

namespace TORVATIA.Objects
{
	/// <summary>
	/// Summary description for NarrativeCollection.
	/// </summary>
	[System.Serializable]
	public class NarrativeCollection : CollectionBase, System.IDisposable
	{
		public NarrativeCollection(IEnumerable importer)
		{
			Import(importer);
		}
		public NarrativeCollection()
		{
		}

		#region Exporter
		public interface Exporter
		{
			void StartList();
			Narrative StartRow{set;}
			void EndRow();
			void EndList();
		}
		#endregion
		public void Export(Exporter exporter)
		{
			exporter.StartList();
			foreach (Narrative nNarrative in List)
			{
				exporter.StartRow = nNarrative;
				exporter.EndRow();
			}
			exporter.EndList();
		}

		public Narrative this[int index] 
		{
			get { return (Narrative) List[index]; }
			set { List[index] = value;}
		}

		public int Add(Narrative value) 
		{
			return List.Add(value);
		}
		public int IndexOf(Narrative value) 
		{
			return List.IndexOf(value);
		}
		public void Insert(int index, Narrative value) 
		{
			List.Insert(index, value);
		}
		public void Remove(Narrative value) 
		{
			List.Remove(value);
		}
		public bool Contains(Narrative value) 
		{
			return List.Contains(value);
		}

		public void Import(IEnumerable importer)
		{
			List.Clear();
			// The foreach casts each element, so an element that isn't a Narrative.Importer throws
			// InvalidCastException, after the earlier rows have already been added.
			foreach (Narrative.Importer nImporter in importer)
				List.Add(new Narrative(nImporter));
		}

		public void Dispose()
		{
			foreach (Narrative nNarrative in List)
				nNarrative.Dispose();
		}
	}
}
