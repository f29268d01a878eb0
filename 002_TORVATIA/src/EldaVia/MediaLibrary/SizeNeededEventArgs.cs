/*
 * Collects the distinct sizes that handlers request for an item, in the order they were first
 * requested.
 */
using System;
using System.Drawing;
using System.Collections;

namespace EldaVia.MediaLibrary
{
	/// <summary>
	/// Summary description for SizeNeededEventArgs.
	/// </summary>
	public class SizeNeededEventArgs
	{
		private ArrayList m_Sizes = new ArrayList(4);
		public SizeNeededEventArgs()
		{
			
		}

		public SizeF this[int idx]
		{
			get
			{
				return (SizeF)m_Sizes[idx];
			}
		}

		public int Count
		{
			get
			{
				return m_Sizes.Count;
			}
		}

		public SizeF Size
		{
			set
			{
				// Values are compared by SizeF equality, so setting 100x50 twice stores it only
				// once.
				if (m_Sizes.IndexOf(value) == -1)
					m_Sizes.Add(value);
			}
		}
	}
}
