/*
 * Stand-in for DevComponents.DotNetBar, a WinForms toolbar and menu library that no registry
 * serves, drawn with plain WinForms: a Bar shows its items in a ToolStrip, sub-items drop down,
 * ContextMenuBar gives a control a right-click menu, ButtonX drops its sub-items down, ItemPanel
 * lays out headings and toggle buttons, ExpandablePanel shows a title above its controls, and
 * DotNetBarManager relays the item clicks of its bars and writes and reads a layout file. The
 * appearance settings the designer code sets are kept and not drawn.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;

namespace DevComponents.DotNetBar
{
	#region Enums
	public enum eDotNetBarStyle { Office2003, Office2007 }
	public enum eShortcut { F1, CtrlA, CtrlC, CtrlV, CtrlX, CtrlY, CtrlZ, Del, Ins }
	public enum eColorSchemePart { PanelBackground, PanelBackground2, PanelText, ItemBackground, ItemBackground2, ItemBorder, ItemText }
	public enum eStyleBorderType { Solid }
	public enum eBorderType { SingleLine }
	public enum eDockSide { Top, Bottom }
	public enum eOrientation { Vertical }
	public enum eMenuVisibility { VisibleAlways }
	public enum eGrabHandleStyle { Office2003 }
	public enum eBarType { StatusBar }
	public enum eButtonStyle { ImageAndText, ToolbarItem }
	public enum eImagePosition { Left, Top }
	#endregion

	#region Styles
	/// <summary>
	/// A colour taken from a part of the colour scheme.
	/// </summary>
	public class ColorEx
	{
		public eColorSchemePart ColorSchemePart;
	}

	/// <summary>
	/// Appearance settings, kept as they are set.
	/// </summary>
	public class ItemStyle
	{
		public StringAlignment Alignment;
		public ColorEx BackColor1 = new ColorEx(), BackColor2 = new ColorEx(), ForeColor = new ColorEx(), BorderColor = new ColorEx();
		public int GradientAngle;
		public eBorderType Border;
	}

	public class ElementStyle
	{
		public Color BackColor, BorderColor;
		public eStyleBorderType BorderBottom, BorderLeft, BorderRight, BorderTop;
		public int BorderBottomWidth, BorderLeftWidth, BorderRightWidth, BorderTopWidth;
		public int PaddingBottom, PaddingLeft, PaddingRight, PaddingTop;
	}
	#endregion

	#region Items
	public class BaseItem : Component
	{
		private string m_sText = "";
		private bool m_bEnabled = true, m_bVisible = true;
		private SubItemsCollection m_SubItems;

		public event EventHandler Click;
		public event EventHandler DoubleClick;

		public BaseItem()
		{
			m_SubItems = new SubItemsCollection(this);
		}

		public string Name { get; set; }
		public string GlobalName { get; set; }
		public object Tag { get; set; }
		public string Tooltip { get; set; }
		public bool ThemeAware { get; set; }
		public bool Stretch { get; set; }
		public bool GlobalItem { get; set; }
		public bool ShowSubItems { get; set; } = true;
		public bool CanCustomize { get; set; }
		public int Width { get; set; }
		public Size MinimumSize { get; set; }

		public string Text
		{
			get { return m_sText; }
			set { m_sText = value; Changed(); }
		}

		public bool Enabled
		{
			get { return m_bEnabled; }
			set { m_bEnabled = value; Changed(); }
		}

		public bool Visible
		{
			get { return m_bVisible; }
			set { m_bVisible = value; Changed(); }
		}

		/// <summary>
		/// The container the item sits in: an item, or null at the top of a bar or panel.
		/// </summary>
		public BaseItem Parent { get; internal set; }

		/// <summary>
		/// The control that shows the item and its parents.
		/// </summary>
		internal IItemHost Host { get; set; }

		public SubItemsCollection SubItems
		{
			get { return m_SubItems; }
		}

		internal IItemHost FindHost()
		{
			for (BaseItem item = this; item != null; item = item.Parent)
				if (item.Host != null)
					return item.Host;
			return null;
		}

		protected internal void Changed()
		{
			IItemHost host = FindHost();
			if (host != null)
				host.ItemsChanged();
		}

		/// <summary>
		/// Raises Click with the item as sender, then the ItemClick of the control that shows it.
		/// </summary>
		public virtual void RaiseClick()
		{
			if (Click != null)
				Click(this, EventArgs.Empty);
			IItemHost host = FindHost();
			if (host != null)
				host.OnItemClick(this);
		}

		public void RaiseDoubleClick()
		{
			if (DoubleClick != null)
				DoubleClick(this, EventArgs.Empty);
		}
	}

	public class ButtonItem : BaseItem
	{
		private bool m_bChecked;
		private Image m_Image;

		public event EventHandler CheckedChanged;

		public ButtonItem()
		{
		}

		public string OptionGroup { get; set; }
		public bool AutoExpandOnClick { get; set; }
		public int ImagePaddingHorizontal { get; set; }
		public eButtonStyle ButtonStyle { get; set; }
		public eImagePosition ImagePosition { get; set; }

		public Image Image
		{
			get { return m_Image; }
			set { m_Image = value; Changed(); }
		}

		/// <summary>
		/// Checking a button of an OptionGroup unchecks the others of its group.
		/// </summary>
		public bool Checked
		{
			get { return m_bChecked; }
			set
			{
				if (m_bChecked == value)
					return;
				m_bChecked = value;
				if (value && !string.IsNullOrEmpty(OptionGroup) && Parent != null)
					foreach (BaseItem item in Parent.SubItems)
					{
						ButtonItem other = item as ButtonItem;
						if (other != null && other != this && other.OptionGroup == OptionGroup)
							other.Checked = false;
					}
				if (CheckedChanged != null)
					CheckedChanged(this, EventArgs.Empty);
				IItemHost host = FindHost();
				if (host != null)
					host.OnButtonCheckedChanged(this);
				Changed();
			}
		}
	}

	public class LabelItem : BaseItem
	{
		public Color BackColor { get; set; }
		public Font Font { get; set; }
		public eBorderType BorderType { get; set; }
		public Color SingleLineColor { get; set; }
		public int PaddingBottom { get; set; }
		public int PaddingLeft { get; set; }
		public int PaddingRight { get; set; }
		public int PaddingTop { get; set; }
	}

	public class ProgressBarItem : BaseItem
	{
		private int m_iValue;

		public int Maximum { get; set; } = 100;
		public int Minimum { get; set; }
		public float ChunkGradientAngle { get; set; }
		public eMenuVisibility MenuVisibility { get; set; }
		public bool RecentlyUsed { get; set; }

		public int Value
		{
			get { return m_iValue; }
			set { m_iValue = value; Changed(); }
		}
	}

	public class ItemContainer : BaseItem
	{
		public bool MultiLine { get; set; }
	}

	public class SubItemsCollection : CollectionBase
	{
		private BaseItem m_Owner;

		internal SubItemsCollection(BaseItem owner)
		{
			m_Owner = owner;
		}

		public BaseItem this[int index]
		{
			get { return (BaseItem)List[index]; }
		}

		public int Add(BaseItem item)
		{
			return List.Add(item);
		}

		public void AddRange(BaseItem[] items)
		{
			foreach (BaseItem item in items)
				Add(item);
		}

		public void Remove(BaseItem item)
		{
			List.Remove(item);
		}

		protected override void OnInsertComplete(int index, object value)
		{
			((BaseItem)value).Parent = m_Owner;
			m_Owner.Changed();
		}

		protected override void OnRemoveComplete(int index, object value)
		{
			((BaseItem)value).Parent = null;
			m_Owner.Changed();
		}

		protected override void OnClear()
		{
			foreach (BaseItem item in List)
				item.Parent = null;
		}

		protected override void OnClearComplete()
		{
			m_Owner.Changed();
		}
	}
	#endregion

	#region Controls
	/// <summary>
	/// A control that shows items.
	/// </summary>
	internal interface IItemHost
	{
		void ItemsChanged();
		void OnItemClick(BaseItem item);
		void OnButtonCheckedChanged(ButtonItem item);
	}

	/// <summary>
	/// Builds plain WinForms menu items for a list of items.
	/// </summary>
	internal static class Menus
	{
		public static ToolStripItem[] Build(SubItemsCollection items)
		{
			ArrayList built = new ArrayList();
			foreach (BaseItem item in items)
			{
				ButtonItem button = item as ButtonItem;
				ToolStripMenuItem menu = new ToolStripMenuItem(item.Text, button == null ? null : button.Image);
				menu.Name = item.Name;
				menu.Enabled = item.Enabled;
				menu.Visible = item.Visible;
				menu.Checked = button != null && button.Checked;
				menu.ToolTipText = item.Tooltip;
				if (item.SubItems.Count > 0)
					menu.DropDownItems.AddRange(Build(item.SubItems));
				else
				{
					BaseItem clicked = item;
					menu.Click += (s, e) => clicked.RaiseClick();
				}
				built.Add(menu);
			}
			return (ToolStripItem[])built.ToArray(typeof(ToolStripItem));
		}

		/// <summary>
		/// Empties a strip, disposing the items it held.
		/// </summary>
		public static void Clear(ToolStripItemCollection items)
		{
			ToolStripItem[] old = new ToolStripItem[items.Count];
			items.CopyTo(old, 0);
			items.Clear();
			foreach (ToolStripItem item in old)
				item.Dispose();
		}
	}

	public class Bar : Control, ISupportInitialize, IItemHost
	{
		private BaseItem m_Root = new BaseItem();
		protected ToolStrip m_Strip = new ToolStrip();

		public event EventHandler ItemClick;

		public Bar()
		{
			m_Root.Host = this;
			m_Strip.Dock = DockStyle.Fill;
			m_Strip.GripStyle = ToolStripGripStyle.Hidden;
			Controls.Add(m_Strip);
		}

		public SubItemsCollection Items
		{
			get { return m_Root.SubItems; }
		}

		public eDockSide DockSide { get; set; }
		public eBarType BarType { get; set; }
		public bool Stretch { get; set; }
		public eDotNetBarStyle Style { get; set; }
		public int ItemSpacing { get; set; }
		public eGrabHandleStyle GrabHandleStyle { get; set; }
		public bool CanCustomize { get; set; }

		public void BeginInit() { }

		public void EndInit()
		{
			ItemsChanged();
		}

		public virtual void ItemsChanged()
		{
			Menus.Clear(m_Strip.Items);
			foreach (BaseItem item in Items)
			{
				ToolStripItem shown;
				ButtonItem button = item as ButtonItem;
				ProgressBarItem progress = item as ProgressBarItem;
				if (progress != null)
				{
					ToolStripProgressBar bar = new ToolStripProgressBar();
					bar.Minimum = progress.Minimum;
					bar.Maximum = progress.Maximum;
					bar.Value = Math.Max(progress.Minimum, Math.Min(progress.Maximum, progress.Value));
					shown = bar;
				}
				else if (button == null)
					shown = new ToolStripLabel(item.Text);
				else if (item.SubItems.Count > 0)
				{
					ToolStripDropDownButton drop = new ToolStripDropDownButton(item.Text, button.Image);
					drop.DropDownItems.AddRange(Menus.Build(item.SubItems));
					shown = drop;
				}
				else
				{
					ToolStripButton plain = new ToolStripButton(item.Text, button.Image);
					plain.Checked = button.Checked;
					BaseItem clicked = item;
					plain.Click += (s, e) => clicked.RaiseClick();
					shown = plain;
				}
				if (button != null && button.Image != null)
					shown.DisplayStyle = ToolStripItemDisplayStyle.Image;
				shown.Name = item.Name;
				shown.ToolTipText = item.Tooltip;
				shown.Enabled = item.Enabled;
				shown.Visible = item.Visible;
				m_Strip.Items.Add(shown);
			}
		}

		void IItemHost.OnItemClick(BaseItem item)
		{
			if (ItemClick != null)
				ItemClick(item, EventArgs.Empty);
		}

		void IItemHost.OnButtonCheckedChanged(ButtonItem item)
		{
		}
	}

	public class ContextMenuBar : Bar
	{
		/// <summary>
		/// Makes the item's sub-items the control's right-click menu, built anew each time it opens.
		/// </summary>
		public void SetContextMenuEx(Control control, BaseItem item)
		{
			ContextMenuStrip menu = new ContextMenuStrip();
			menu.Items.Add(new ToolStripSeparator());
			menu.Opening += (s, e) =>
			{
				Menus.Clear(menu.Items);
				menu.Items.AddRange(Menus.Build(item.SubItems));
			};
			control.ContextMenuStrip = menu;
		}

		public override void ItemsChanged()
		{
		}
	}

	public class ButtonX : Button, IItemHost
	{
		private BaseItem m_Root = new BaseItem();
		private ToolTip m_ToolTip = new ToolTip();
		private string m_sTooltip;

		public ButtonX()
		{
			m_Root.Host = this;
		}

		public SubItemsCollection SubItems
		{
			get { return m_Root.SubItems; }
		}

		public bool AutoExpandOnClick { get; set; }
		public eDotNetBarStyle Style { get; set; }
		public bool ThemeAware { get; set; }

		public string Tooltip
		{
			get { return m_sTooltip; }
			set { m_sTooltip = value; m_ToolTip.SetToolTip(this, value); }
		}

		/// <summary>
		/// The menu of the sub-items while it is dropped down.
		/// </summary>
		public ContextMenuStrip DropDown { get; private set; }

		protected override void OnClick(EventArgs e)
		{
			base.OnClick(e);
			if (AutoExpandOnClick && SubItems.Count > 0)
			{
				if (DropDown != null)
					DropDown.Dispose();
				DropDown = new ContextMenuStrip();
				DropDown.Items.AddRange(Menus.Build(SubItems));
				DropDown.Show(this, new Point(0, Height));
			}
		}

		void IItemHost.ItemsChanged() { }
		void IItemHost.OnItemClick(BaseItem item) { }
		void IItemHost.OnButtonCheckedChanged(ButtonItem item) { }
	}

	public class ItemPanel : Panel, IItemHost
	{
		private BaseItem m_Root = new BaseItem();
		private FlowLayoutPanel m_Flow = new FlowLayoutPanel();
		private Hashtable m_Shown = new Hashtable();

		public event EventHandler ButtonCheckedChanged;

		public ItemPanel()
		{
			m_Root.Host = this;
			m_Flow.Dock = DockStyle.Fill;
			m_Flow.AutoScroll = true;
			m_Flow.BackColor = Color.White;
			Controls.Add(m_Flow);
		}

		public SubItemsCollection Items
		{
			get { return m_Root.SubItems; }
		}

		public ElementStyle BackgroundStyle { get; } = new ElementStyle();
		public eOrientation LayoutOrientation { get; set; }
		public string LicenseKey { get; set; }
		public eDotNetBarStyle Style { get; set; }
		public bool FadeEffect { get; set; }
		public bool ThemeAware { get; set; }

		/// <summary>
		/// The control that shows an item, or null.
		/// </summary>
		public Control GetShown(BaseItem item)
		{
			return m_Shown[item] as Control;
		}

		public void EnsureVisible(BaseItem item)
		{
			Control shown = GetShown(item);
			if (shown != null)
				m_Flow.ScrollControlIntoView(shown);
		}

		public override void Refresh()
		{
			m_Flow.SuspendLayout();
			foreach (Control shown in m_Shown.Values)
				shown.Dispose();
			m_Flow.Controls.Clear();
			m_Shown.Clear();
			Add(Items);
			m_Flow.ResumeLayout();
			base.Refresh();
		}

		private void Add(SubItemsCollection items)
		{
			foreach (BaseItem item in items)
			{
				if (!item.Visible)
					continue;
				ButtonItem button = item as ButtonItem;
				if (button != null)
				{
					CheckBox box = new CheckBox();
					box.Appearance = Appearance.Button;
					box.Image = button.Image;
					box.Text = button.Text;
					box.TextImageRelation = TextImageRelation.ImageAboveText;
					box.AutoSize = true;
					box.Checked = button.Checked;
					box.Enabled = button.Enabled;
					if (item.Tooltip != null)
						new ToolTip().SetToolTip(box, item.Tooltip);
					box.Click += (s, e) => { button.Checked = true; box.Checked = true; button.RaiseClick(); };
					box.DoubleClick += (s, e) => button.RaiseDoubleClick();
					box.MouseDoubleClick += (s, e) => button.RaiseDoubleClick();
					m_Flow.Controls.Add(box);
					m_Shown[item] = box;
				}
				else if (item is LabelItem)
				{
					Label label = new Label();
					label.Text = item.Text;
					label.Font = ((LabelItem)item).Font ?? Font;
					label.BackColor = ((LabelItem)item).BackColor;
					label.AutoSize = false;
					label.Width = Math.Max(100, m_Flow.ClientSize.Width - 8);
					m_Flow.Controls.Add(label);
					m_Flow.SetFlowBreak(label, true);
					m_Shown[item] = label;
				}
				if (item.SubItems.Count > 0)
				{
					Add(item.SubItems);
					if (m_Flow.Controls.Count > 0)
						m_Flow.SetFlowBreak(m_Flow.Controls[m_Flow.Controls.Count - 1], true);
				}
			}
		}

		void IItemHost.ItemsChanged()
		{
			foreach (DictionaryEntry entry in m_Shown)
			{
				CheckBox box = entry.Value as CheckBox;
				ButtonItem button = entry.Key as ButtonItem;
				if (box != null && button != null)
				{
					box.Checked = button.Checked;
					box.Enabled = button.Enabled;
				}
			}
		}

		void IItemHost.OnItemClick(BaseItem item) { }

		void IItemHost.OnButtonCheckedChanged(ButtonItem item)
		{
			if (ButtonCheckedChanged != null)
				ButtonCheckedChanged(item, EventArgs.Empty);
		}
	}

	/// <summary>
	/// The title here is only a label that shows TitleText, so this panel never collapses or
	/// expands, unlike DotNetBar's ExpandablePanel, which can fold itself down to its title bar.
	/// </summary>
	public class ExpandablePanel : Panel
	{
		private Label m_Title = new Label();

		public ExpandablePanel()
		{
			m_Title.Dock = DockStyle.Top;
			m_Title.Height = 22;
			m_Title.TextAlign = ContentAlignment.MiddleCenter;
			m_Title.BackColor = SystemColors.ActiveCaption;
			Controls.Add(m_Title);
		}

		public ItemStyle Style { get; } = new ItemStyle();
		public ItemStyle TitleStyle { get; } = new ItemStyle();
		public Color CanvasColor { get; set; }

		public string TitleText
		{
			get { return m_Title.Text; }
			set { m_Title.Text = value; }
		}
	}

	public class DocumentDockContainer
	{
	}

	public class DockSite : Panel
	{
		public DocumentDockContainer DocumentDockContainer { get; set; }
	}

	public class DotNetBarManager : Component
	{
		public event EventHandler ItemClick;

		public DotNetBarManager(IContainer container)
		{
			container.Add(this);
		}

		public ArrayList AutoDispatchShortcuts { get; } = new ArrayList();
		public string DefinitionName { get; set; }
		public string LicenseKey { get; set; }
		public Form ParentForm { get; set; }
		public eDotNetBarStyle Style { get; set; }
		public bool EnableFullSizeDock { get; set; }
		public DockSite TopDockSite { get; set; }
		public DockSite BottomDockSite { get; set; }
		public DockSite LeftDockSite { get; set; }
		public DockSite RightDockSite { get; set; }
		private DockSite m_ToolbarTop, m_ToolbarBottom, m_ToolbarLeft, m_ToolbarRight;
		public DockSite ToolbarTopDockSite { get { return m_ToolbarTop; } set { m_ToolbarTop = Watch(value); } }
		public DockSite ToolbarBottomDockSite { get { return m_ToolbarBottom; } set { m_ToolbarBottom = Watch(value); } }
		public DockSite ToolbarLeftDockSite { get { return m_ToolbarLeft; } set { m_ToolbarLeft = Watch(value); } }
		public DockSite ToolbarRightDockSite { get { return m_ToolbarRight; } set { m_ToolbarRight = Watch(value); } }

		/// <summary>
		/// The bars in the dock sites.
		/// </summary>
		public ArrayList Bars
		{
			get
			{
				ArrayList bars = new ArrayList();
				foreach (DockSite site in new[] { TopDockSite, BottomDockSite, LeftDockSite, RightDockSite, m_ToolbarTop, m_ToolbarBottom, m_ToolbarLeft, m_ToolbarRight })
					if (site != null)
						foreach (Control c in site.Controls)
							if (c is Bar)
								bars.Add(c);
				return bars;
			}
		}

		/// <summary>
		/// Relays the ItemClick of the bars in a dock site, those there now and those added later.
		/// </summary>
		private DockSite Watch(DockSite site)
		{
			if (site != null)
			{
				foreach (Control c in site.Controls)
					Relay(c as Bar);
				site.ControlAdded += (s, e) => Relay(e.Control as Bar);
			}
			return site;
		}

		private void Relay(Bar bar)
		{
			if (bar != null)
				bar.ItemClick += (sender, args) => { if (ItemClick != null) ItemClick(sender, args); };
		}

		/// <summary>
		/// Writes each bar's name, visibility and dock side.
		/// </summary>
		public void SaveLayout(string file)
		{
			// Only each bar's name, visibility and dock side go into the file, and LoadLayout
			// reads back just those attributes, so item and size settings are not restored as
			// DotNetBar's own layout file would restore them.
			XmlDocument doc = new XmlDocument();
			XmlElement root = doc.CreateElement("layout");
			doc.AppendChild(root);
			foreach (Bar bar in Bars)
			{
				XmlElement e = doc.CreateElement("bar");
				e.SetAttribute("name", bar.Name);
				e.SetAttribute("visible", bar.Visible.ToString());
				e.SetAttribute("dock", bar.DockSide.ToString());
				root.AppendChild(e);
			}
			doc.Save(file);
		}

		public void LoadLayout(string file)
		{
			XmlDocument doc = new XmlDocument();
			doc.Load(file);
			foreach (Bar bar in Bars)
			{
				XmlElement e = doc.SelectSingleNode("layout/bar[@name='" + bar.Name + "']") as XmlElement;
				if (e != null)
				{
					bar.Visible = bool.Parse(e.GetAttribute("visible"));
					bar.DockSide = (eDockSide)Enum.Parse(typeof(eDockSide), e.GetAttribute("dock"));
				}
			}
		}
	}
	#endregion
}
