/*
 * Keeps the library's media items as a typed CollectionBase list, with lookups by object, by ID or
 * by file content hash. Export walks the items in list order and drives an Exporter with
 * StartList, then StartRow and EndRow for each item, then EndList. The IEnumerable constructor
 * rebuilds a library from any sequence of items, such as the one MediaLibrarySave produces from
 * XML.
 */
using System;
using System.Collections;
using EldaVia.MediaLibrary;

namespace EldaVia.MediaLibrary
{
	/// <summary>
	/// Summary description for MediaLibrary.
	/// </summary>
	/// 
	public class MediaLibrary : CollectionBase
	{

		#region Import/Exported Classes
		// does the work necessary to export the media library to really anything that implements the interface
		// which is pretty wide open, but cannot be dictated without the consent of the team leads
		public interface Exporter
		{
			void StartList();
			EldaVia.MediaLibrary.MediaItem StartRow { set; }
			void EndRow();
			void EndList();
		}


		
		// this class is internal only to the MediaLibrary class and allows for the easy exporting by hash for certain 
		// situations.
		private class HashGetter : MediaItem.ExporterHash
		{
			private byte [] md5;
			#region MediaItem.ExporterHash Members

			public byte[] Hash
			{
				get
				{
					return md5;
				}
				set
				{
					md5 = value;
				}
			}
			#endregion
		}
		#endregion

		#region Construction
		public MediaLibrary() : base() { }

		/// <summary>
		/// Every element must be a MediaItem, or the cast in the foreach throws
		/// InvalidCastException.
		/// </summary>
		public MediaLibrary(IEnumerable importer)
		{
			List.Clear();
			foreach(MediaItem m in importer)
				List.Add(m);
		}
		#endregion

		#region Add/Remove Methods
		public int Add(MediaItem item)
		{
			// No check is made for duplicate content or IDs.
			return List.Add(item);
		}

		public void Remove(MediaItem item)
		{
			List.Remove(item);
		}

		public int IndexOf(MediaItem item)
		{
			return List.IndexOf(item);
		}

		/// <summary>
		/// Linear scan that returns the first item whose MD5 matches the hash of these bytes, or -1
		/// when none does.
		/// </summary>
		public int IndexOf(byte [] fileBytes)
		{
			for(int i = 0;i<this.List.Count;i++)
			{
				MediaItem it = this.List[i] as MediaItem;
				if (it.Equals(fileBytes))
					return i;
			}
			return -1;
		}

		public int IndexOf(string id)
		{
			// Returns the first item with this exact ID, or -1 when none has it.
			for(int i = 0;i<this.List.Count;i++)
			{
				MediaItem it = this.List[i] as MediaItem;
				if (it.Equals(id))
					return i;
			}
			return -1;
		}


		public bool Contains(MediaItem item)
		{
			return List.Contains(item);
		}

		public void Insert(int index,MediaItem item)
		{
			List.Insert(index,item);
		}

		#endregion

		#region Properties
		public MediaItem this[int index]
		{
			get
			{
				return this.List[index] as MediaItem;
				}
			set
			{
				this.List[index] = value; 
			}
		}
		#endregion

		#region Save/Load Functions
		public void Export(Exporter exp)
		{
			// The exporter sees the items in list order, one StartRow and EndRow pair per item.
			exp.StartList();
			foreach(MediaItem item in List)
			{
				exp.StartRow = item;
				exp.EndRow();
			}
			exp.EndList();
		}

		#endregion

	}
}
