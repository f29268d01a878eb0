/*
 * A combo box filled by a slide collection that uses it as its exporter. StartList clears the
 * items, and each StartRow adds a listable slide's name as an item while keeping the slide itself
 * in m_Coll. Slide maps the selection back to a slide object, and any change of selection marks
 * the control as changed.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace TORVATIA.Controls
{
	/// <summary>
	/// Summary description for SlideCollectionDropDown.
	/// </summary>
	public class SlideCollectionDropDown : System.Windows.Forms.ComboBox, 
							TORVATIA.Objects.RCSlideBaseCollection.Exporter,
							Changeable
	{
		bool hasChanged = false;
		/// <summary>
		/// Holds only the exported name; ToString supplies the text the combo box shows.
		/// </summary>
		class SlideCollectionDropDownItem : System.Windows.Forms.Control, TORVATIA.Objects.RCSlideBase.ExporterName
		{
			String m_SlideName = "";
			public String SlideName{ set{ m_SlideName = value; } }
			public override String ToString(){return m_SlideName;}
		}
		ArrayList m_Coll = new ArrayList();
		public SlideCollectionDropDown()
		{
		}
		public TORVATIA.Objects.RCSlideBase Slide
		{
			get
			{
				if( this.SelectedIndex == -1 ) return null;
				// Relies on StartRow appending each listed slide to Items and m_Coll together.
				return m_Coll[this.SelectedIndex] as TORVATIA.Objects.RCSlideBase;
			}
			set
			{
				int cnt =0;
				// Slides are matched by reference, and a slide not in the list leaves the
				// selection as it was. Setting SelectedIndex here also sets hasChanged.
				foreach(TORVATIA.Objects.RCSlideBase slide in m_Coll)
				{
					if( slide == value)
					{
						this.SelectedIndex = cnt;
						break;
					}
					cnt++;
				}
			}
		}
		protected override void OnSelectedIndexChanged(EventArgs e)
		{
			base.OnSelectedIndexChanged (e);
			hasChanged = true;
		}
		
		#region RCSlideBaseCollection.Exporter Members

		public void StartList()
		{
			this.Items.Clear();
			m_Coll.Clear();
		}
		public TORVATIA.Objects.RCSlideBase StartRow
		{
			set
			{
				SlideCollectionDropDownItem item = new SlideCollectionDropDownItem();
				TORVATIA.Objects.RCSlideBase slide = value;
				// Slides that are not Listable are skipped and get no index.
				if(slide is Listable)
				{
					slide.ExportName( item );
					this.Items.Add(item);
					m_Coll.Add(slide);
				}
			}
		}
		public void EndRow()
		{
		}
		public void EndList()
		{
		}
		#endregion

		#region Changeable Members

		public bool HasChanged
		{
			get{return  hasChanged;}
			set{hasChanged = value;}
		}

		#endregion
	}
}
