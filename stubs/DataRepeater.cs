/*
 * Stand-in for the DataRepeater control library that NarrativeCollectionCtrlInline derives from:
 * a scrolling list of rows, each in a DataRepeaterPanel with an image and a tooltip beside it,
 * followed by one blank row made from ItemTemplate that joins the items when it raises
 * DataChanged. The panel of item i is Controls[i].
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace DataRepeater
{
	public interface DataRepeaterItem
	{
		event EventHandler DataChanged;
	}

	public class ItemAddedEventArgs : EventArgs
	{
		public ItemAddedEventArgs(Control item)
		{
			Item = item;
		}

		public Control Item { get; private set; }
	}

	public delegate void ItemAddedEventHandler(object sender, ItemAddedEventArgs e);

	/// <summary>
	/// A row's frame: the row fills it, with its Image and Tooltip at the left.
	/// </summary>
	public class DataRepeaterPanel : Panel
	{
		private PictureBox m_Picture = new PictureBox();
		private ToolTip m_ToolTip = new ToolTip();
		private string m_sTooltip = "";

		public DataRepeaterPanel(Control item)
		{
			Item = item;
			m_Picture.Dock = DockStyle.Left;
			m_Picture.Width = 20;
			m_Picture.SizeMode = PictureBoxSizeMode.CenterImage;
			item.Dock = DockStyle.Fill;
			Height = item.Height;
			Controls.Add(item);
			Controls.Add(m_Picture);
		}

		public Control Item { get; private set; }

		public Image Image
		{
			get { return m_Picture.Image; }
			set { m_Picture.Image = value; }
		}

		public string Tooltip
		{
			get { return m_sTooltip; }
			set { m_sTooltip = value; m_ToolTip.SetToolTip(m_Picture, value); }
		}
	}

	public class DataRepeater : Panel
	{
		private ItemCollection m_Items;
		private Type m_ItemTemplate;
		private DataRepeaterPanel m_Blank;
		private int m_iSelectedIndex = -1;

		public event ItemAddedEventHandler BlankItemCreated;
		public event EventHandler SelectedIndexChanged;
		public event EventHandler ItemCountChanged;

		public DataRepeater()
		{
			m_Items = new ItemCollection(this);
		}

		public ItemCollection Items
		{
			get { return m_Items; }
		}

		public bool HasChanged { get; set; }

		/// <summary>
		/// The row type; setting it makes the blank row.
		/// </summary>
		public Type ItemTemplate
		{
			get { return m_ItemTemplate; }
			set { m_ItemTemplate = value; CreateBlank(); }
		}

		public int SelectedIndex
		{
			get { return m_iSelectedIndex; }
			set
			{
				if (m_iSelectedIndex == value)
					return;
				m_iSelectedIndex = value;
				if (SelectedIndexChanged != null)
					SelectedIndexChanged(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// The blank row after the items, or null.
		/// </summary>
		public Control BlankItem
		{
			get { return m_Blank == null ? null : m_Blank.Item; }
		}

		protected virtual void OnBlankItemCreated(ItemAddedEventArgs e)
		{
			if (BlankItemCreated != null)
				BlankItemCreated(this, e);
		}

		private void CreateBlank()
		{
			if (m_ItemTemplate == null)
				return;
			Control item = (Control)Activator.CreateInstance(m_ItemTemplate);
			OnBlankItemCreated(new ItemAddedEventArgs(item));
			m_Blank = AddPanel(item, Controls.Count);
			((DataRepeaterItem)item).DataChanged += Blank_DataChanged;
		}

		private void Blank_DataChanged(object sender, EventArgs e)
		{
			DataRepeaterItem item = (DataRepeaterItem)sender;
			item.DataChanged -= Blank_DataChanged;
			DataRepeaterPanel panel = m_Blank;
			m_Blank = null;
			m_Items.Join(panel);
			CreateBlank();
		}

		private void Item_DataChanged(object sender, EventArgs e)
		{
			HasChanged = true;
		}

		internal DataRepeaterPanel AddPanel(Control item, int index)
		{
			DataRepeaterPanel panel = new DataRepeaterPanel(item);
			panel.Enter += (s, e) => SelectedIndex = Controls.IndexOf(panel);
			Controls.Add(panel);
			Controls.SetChildIndex(panel, index);
			LayoutRows();
			return panel;
		}

		internal void OnItemAdded(Control item, DataRepeaterPanel panel)
		{
			if (item is DataRepeaterItem)
				((DataRepeaterItem)item).DataChanged += Item_DataChanged;
			HasChanged = true;
			OnCountChanged();
		}

		internal void OnItemRemoved(DataRepeaterPanel panel)
		{
			if (panel.Item is DataRepeaterItem)
				((DataRepeaterItem)panel.Item).DataChanged -= Item_DataChanged;
			Controls.Remove(panel);
			LayoutRows();
		}

		internal void OnCountChanged()
		{
			if (ItemCountChanged != null)
				ItemCountChanged(this, EventArgs.Empty);
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			LayoutRows();
		}

		/// <summary>
		/// Stacks the rows in the order of Controls.
		/// </summary>
		private void LayoutRows()
		{
			int y = AutoScrollPosition.Y;
			foreach (Control c in Controls)
			{
				c.SetBounds(0, y, ClientSize.Width, c.Height);
				y += c.Height;
			}
		}

		public class ItemCollection : IEnumerable
		{
			private DataRepeater m_Owner;
			private ArrayList m_Panels = new ArrayList();

			internal ItemCollection(DataRepeater owner)
			{
				m_Owner = owner;
			}

			public int Count
			{
				get { return m_Panels.Count; }
			}

			public Control this[int index]
			{
				get { return ((DataRepeaterPanel)m_Panels[index]).Item; }
			}

			public int Add(Control item)
			{
				DataRepeaterPanel panel = m_Owner.AddPanel(item, m_Panels.Count);
				m_Panels.Add(panel);
				m_Owner.OnItemAdded(item, panel);
				return m_Panels.Count - 1;
			}

			internal void Join(DataRepeaterPanel panel)
			{
				m_Panels.Add(panel);
				m_Owner.OnItemAdded(panel.Item, panel);
			}

			public void Clear()
			{
				if (m_Panels.Count == 0)
					return;
				foreach (DataRepeaterPanel panel in m_Panels)
					m_Owner.OnItemRemoved(panel);
				m_Panels.Clear();
				m_Owner.OnCountChanged();
			}

			public IEnumerator GetEnumerator()
			{
				ArrayList items = new ArrayList();
				foreach (DataRepeaterPanel panel in m_Panels)
					items.Add(panel.Item);
				return items.GetEnumerator();
			}
		}
	}
}
