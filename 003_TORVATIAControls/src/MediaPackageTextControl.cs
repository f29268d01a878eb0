/*
 * Edits one media text item: a single-line text box and two small icons, one shown when a regular
 * image is attached and one showing the number of attached narratives. The image and narrative
 * child controls are never added to Controls; a host reaches them through ImageControl and
 * NarrativeControl. Importing fills those children through the Image and NarrativeCollection
 * setters, which also refresh the icons and tooltips. Exporting reads them back through the
 * getters, which wrap the same children. Change tracking combines the text box with both children.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;
using System.IO;

using EldaVia.MediaLibrary;
using TORVATIA;


namespace TORVATIA.Controls
{
	/// <summary>
	/// Media Package Text Editable is a custom control used in the RC media package
	/// maintenance to edit media text strings.
	/// </summary>
	[ToolboxItem(true)]
    public class MediaPackageTextControl : System.Windows.Forms.UserControl, MediaPackageCtrl, Objects.MediaPackage.Importer, TemplateChangeable, Objects.MediaPackage.Exporter, Changeable
    {
        /// <summary>
        /// Occurs when template changed item is passed up to a control
        /// </summary>
        public RCSlideBaseCtrl.TemplateChanged TemplateChangedCallback;

        #region Data
        protected TextBoxModPaste txtText;
		private System.Windows.Forms.PictureBox pictureBox1;
		/// <summary>
		/// Image-present icon, loaded once in the constructor and reused each time an image is
		/// attached; pictureBox1 itself starts empty.
		/// </summary>
		private System.Drawing.Image m_Image;
		/// <summary>
		/// Base narrative icon; each count update draws on a new Bitmap copy, so this original
		/// never carries a number.
		/// </summary>
		private System.Drawing.Image m_NarrImage;
		private System.Windows.Forms.PictureBox pictureBox2;
		private ToolTip toolTip1 = null;
        
		protected bool m_bShowLabel = true;

		/// <summary>
		/// Holds the item's image or Flash media; the Image getter wraps it and the Image setter
		/// exports into it.
		/// </summary>
		private ImageCtrl2 m_ImageCtrl;
		private NarrativeCollectionCtrlInline m_NarrCollCtrl;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		#endregion

		public MediaPackageTextControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// Icons are read from the resource file because InitializeComponent sets both picture
			// boxes' Image to null.
			System.Resources.ResourceManager resources = new
				System.Resources.ResourceManager(typeof(MediaPackageTextControl));

			m_Image = (System.Drawing.Image) resources.GetObject("pictureBox1.Image");
			m_NarrImage = (System.Drawing.Image) resources.GetObject("pictureBox2.Image");

			this.toolTip1 = new ToolTip();
			this.toolTip1.SetToolTip(this.pictureBox1, "This item has an associated image.");

		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// These two children are not in Controls, so base.Dispose would not reach them;
				// they are disposed here by hand.
				m_ImageCtrl.Dispose();
				m_NarrCollCtrl.Dispose();
				toolTip1.Dispose();
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent() {
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(MediaPackageTextControl));
			this.txtText = new TORVATIA.Controls.TextBoxModPaste();
			this.m_ImageCtrl = new TORVATIA.Controls.ImageCtrl2();
			this.m_NarrCollCtrl = new TORVATIA.Controls.NarrativeCollectionCtrlInline();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.pictureBox2 = new System.Windows.Forms.PictureBox();
			this.SuspendLayout();
			// 
			// txtText
			// 
			this.txtText.Dock = System.Windows.Forms.DockStyle.Left;
			this.txtText.HasChanged = false;
			this.txtText.Location = new System.Drawing.Point(5, 5);
			this.txtText.Name = "txtText";
			this.txtText.Size = new System.Drawing.Size(486, 20);
			this.txtText.TabIndex = 4;
			this.txtText.Text = "";
			this.txtText.Enter += new System.EventHandler(this.txtText_Enter);
			// 
			// m_ImageCtrl
			// 
			this.m_ImageCtrl.ImageSettingsChanged += new ImageSettingsChangedEventHandler(this.m_ImageCtrl_ImageSettingsChanged);
			// 
			// m_NarrCollCtrl
			// 
			this.m_NarrCollCtrl.ItemCountChanged += new System.EventHandler(this.m_NarrCollCtrl_ItemCountChanged);
			// 
			// pictureBox1
			// 
			this.pictureBox1.Dock = System.Windows.Forms.DockStyle.Right;
			this.pictureBox1.Image = null;
			this.pictureBox1.Location = new System.Drawing.Point(491, 5);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(16, 22);
			this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pictureBox1.TabIndex = 5;
			this.pictureBox1.TabStop = false;
			// 
			// pictureBox2
			// 
			this.pictureBox2.Dock = System.Windows.Forms.DockStyle.Right;
			this.pictureBox2.Image = null;
			this.pictureBox2.Location = new System.Drawing.Point(507, 5);
			this.pictureBox2.Name = "pictureBox2";
			this.pictureBox2.Size = new System.Drawing.Size(16, 22);
			this.pictureBox2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pictureBox2.TabIndex = 6;
			this.pictureBox2.TabStop = false;
			// 
			// MediaPackageTextControl
			// 
			this.Controls.Add(this.txtText);
			this.Controls.Add(this.pictureBox1);
			this.Controls.Add(this.pictureBox2);
			this.DockPadding.All = 5;
			this.Name = "MediaPackageTextControl";
			this.Size = new System.Drawing.Size(528, 32);
			this.ResumeLayout(false);
		}

		#region Properties

		/// <summary>
		/// sets / gets the value that indicates whether or not the label should be shown.
		/// </summary>
		public bool ShowLabel
		{
			get {return m_bShowLabel;}
			set {m_bShowLabel = value; ResetControls();}
		}

		public ImageCtrl2 ImageControl
		{
			get { return m_ImageCtrl; }
		}

		public NarrativeCollectionCtrlInline NarrativeControl
		{
			get { return m_NarrCollCtrl; }
		}
		
		#endregion

	
		private void ResetControls()
		{
		}

		/// <summary>
		/// Selecting everything on entry lets typing replace the whole value.
		/// </summary>
		private void txtText_Enter(object sender, System.EventArgs e)
		{
			this.txtText.SelectAll();
		}

		public override void Refresh()
		{
			base.Refresh ();
			// Draws a black frame inset by one pixel after the normal repaint; at the default
			// 528x32 size it spans 526x30 starting at (1,1).
			using (Graphics g = base.CreateGraphics())
			using (Pen pen = new Pen(System.Drawing.Color.Black))
				g.DrawRectangle(pen, 1, 1, this.Width - 2, this.Height - 2);
		}

		#region MediaPackageCtrl Members

		public void TemplateChanged(Template t)
		{
		}

		#endregion

		#region TORVATIA.Objects.MediaPackage.Importer Members
		/// <summary>
		/// Gets or sets the ShortText value
		/// </summary>
		public virtual string ShortText
		{
			// ShortText is the text box contents, read and written directly.
			get { return this.txtText.Text; }
			set { this.txtText.Text = value; }
		}

		/// <summary>
		/// Gets or sets the Image objects
		/// </summary>		
		public virtual TORVATIA.Objects.Image Image
		{
			// Exports the current item's bytes and probes them with Aspose.Flash parsers instead
			// of relying on the extension alone. With no item the probes are skipped, all flags
			// stay false, and only the empty getter's FileExt decides.
			get
			{
				TORVATIA.Objects.Image oImage;

				ImageCtrl2.MediaItemGetter oMediaItemGetter = new ImageCtrl2.MediaItemGetter();
				
				bool isswf = false;
				bool isflv = false;
				bool isf4v = false;

				if (this.m_ImageCtrl.Item != null)
				{
					this.m_ImageCtrl.Item.Export(oMediaItemGetter);
					
					// Don't trust FileExt to be correct!
					try
					{
						// Building the container parses the bytes; a FlashException means they are
						// not SWF. The object itself is discarded.
						new Aspose.Flash.Swf.FlashContainer(oMediaItemGetter.FileBytes);
						isswf = true;
					}
					catch(Aspose.Flash.FlashException)
					{
						isswf = false;
					}

                    // Any exception counts as not FLV; the flag is set only after Unpack succeeds.
                    try
                    {
                        MemoryStream ms = new MemoryStream(oMediaItemGetter.FileBytes);
                        Aspose.Flash.Flv.FLVUnpacker flvunpacker = new Aspose.Flash.Flv.FLVUnpacker(ms);
                        flvunpacker.Unpack();
                        isflv = true;
                        flvunpacker.Release();
                    }
                    catch { }

					try
					{
						MemoryStream ms = new MemoryStream(oMediaItemGetter.FileBytes);
						Aspose.Flash.F4v.F4vUnpacker f4vunpacker = new Aspose.Flash.F4v.F4vUnpacker(ms);
						f4vunpacker.Unpack();
						isf4v = true;
						f4vunpacker.Release();
					}
					catch {}
				}

				// Either the extension or a successful probe is enough, checked in SWF, FLV, F4V
				// order, so the first match wins. Example: FLV bytes with a ".swf" extension
				// become SWF because the extension test comes first.
				if (oMediaItemGetter.FileExt == ".swf" || isswf)
				{
					oImage = new TORVATIA.Objects.SWF(m_ImageCtrl);
				}
				else if (oMediaItemGetter.FileExt == ".flv" || isflv)
				{
					oImage = new TORVATIA.Objects.FLV(m_ImageCtrl);
				}
				else if (oMediaItemGetter.FileExt == ".f4v" || isf4v)
				{
					oImage = new TORVATIA.Objects.F4V(m_ImageCtrl);
				}
				else
				{
					// Anything unmatched, including no item, becomes a plain Image over the same
					// control.
					oImage = new TORVATIA.Objects.Image(m_ImageCtrl);
				}

				return oImage;
			}
			set
			{
				// A null value leaves the child control, the icon and the tooltip unchanged.
				if (value != null)
				{
					value.Export(this.m_ImageCtrl);

					// The icon appears only for the IMG_CHOOSE image type with an item present; any
					// other ImageType, or no item, clears the icon and its tooltip.
					if (this.m_ImageCtrl.ImageType == TORVATIA.Objects.Image.ImgType.IMG_CHOOSE.ToString() && this.m_ImageCtrl.Item != null)
					{
						pictureBox1.Image = m_Image;
						this.toolTip1.SetToolTip(this.pictureBox1, "This item has an associated image.");
					}
					else
					{
						pictureBox1.Image = null;
						this.toolTip1.SetToolTip(this.pictureBox1, "");
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the NarrativeCollection objects
		/// </summary>
		public virtual TORVATIA.Objects.NarrativeCollection NarrativeCollection
		{
			get
			{ 
				// Each read wraps the live narrative control in a new collection object.
				return new TORVATIA.Objects.NarrativeCollection(this.m_NarrCollCtrl);
			}
			set
			{
				if (value != null)
				{
					value.Export(this.m_NarrCollCtrl);
					
					// Same drawing as m_NarrCollCtrl_ItemCountChanged; keep the two in step.
					if (this.m_NarrCollCtrl.Items.Count > 0)
					{
						if (pictureBox2.Image != null && pictureBox2.Image != m_NarrImage)
							pictureBox2.Image.Dispose();
						pictureBox2.Image = m_NarrImage;

						// The count is drawn on a copy, centered horizontally at the top. Example:
						// 3 narratives give "3" in navy 7pt bold and the tooltip "This item has 3
						// associated narratives."
						Bitmap bmap = new Bitmap(m_NarrImage);
						Graphics g = Graphics.FromImage(bmap);

						StringFormat sf = new StringFormat();
						sf.Alignment = StringAlignment.Center;
						sf.LineAlignment = StringAlignment.Near;

						System.Drawing.Font font1 = new System.Drawing.Font("Microsoft Sans Serif",7, FontStyle.Bold);
						RectangleF rF1 = new RectangleF(0,0,bmap.Width, bmap.Height);
						SolidBrush brush;
						brush = new SolidBrush(Color.Navy);
                        g.DrawString(m_NarrCollCtrl.Items.Count.ToString(), font1, brush, rF1, sf);
						g.Dispose(); font1.Dispose(); brush.Dispose(); sf.Dispose();
						pictureBox2.Image = bmap;
						// Exactly one narrative gets singular wording; every other positive count
						// uses the plural.
						if (this.m_NarrCollCtrl.Items.Count == 1)
							this.toolTip1.SetToolTip(this.pictureBox2, "This item has 1 associated narrative.");
						else
							this.toolTip1.SetToolTip(this.pictureBox2, "This item has "+this.m_NarrCollCtrl.Items.Count+" associated narratives.");
					}
					else
					{
						// An empty list removes the icon and blanks its tooltip.
						pictureBox2.Image = null;
						this.toolTip1.SetToolTip(this.pictureBox2, "");
					}
				}
			}
		}

		#endregion

		#region Changeable Members

		/// <summary>
		/// Gets or sets the HasChanged parameter
		/// </summary>
		public bool HasChanged
		{
			// Reports true if any of the three sources changed; assigning a value writes it to all
			// three at once.
			get { return (this.txtText.Modified || m_ImageCtrl.HasChanged || m_NarrCollCtrl.HasChanged); }
			set { this.txtText.Modified = m_ImageCtrl.HasChanged = m_NarrCollCtrl.HasChanged = value; }
		}

		#endregion

		/// <summary>
		/// Raised by the image control. Only HasImage decides the icon here, unlike the Image
		/// setter, which also checks the image type.
		/// </summary>
		private void m_ImageCtrl_ImageSettingsChanged(object sender, ImageSettingsChangedEventArgs e)
		{
			if (e.HasImage)
			{
				pictureBox1.Image = m_Image;
				this.toolTip1.SetToolTip(this.pictureBox1, "This item has an associated image.");
			}
			else
			{
				pictureBox1.Image = null;
				this.toolTip1.SetToolTip(this.pictureBox1, "");
			}
		}

		/// <summary>
		/// Runs whenever rows are added or removed. A count above 0 redraws the numbered icon; 0
		/// clears the icon and tooltip.
		/// </summary>
		private void m_NarrCollCtrl_ItemCountChanged(object sender, System.EventArgs e)
		{
			if (this.m_NarrCollCtrl.Items.Count > 0)
			{
				if (pictureBox2.Image != null && pictureBox2.Image != m_NarrImage)
					pictureBox2.Image.Dispose();
				pictureBox2.Image = m_NarrImage;
						
				Bitmap bmap = new Bitmap(m_NarrImage);
				Graphics g = Graphics.FromImage(bmap);

				StringFormat sf = new StringFormat();
				sf.Alignment = StringAlignment.Center;
				sf.LineAlignment = StringAlignment.Near;

				System.Drawing.Font font1 = new System.Drawing.Font("Microsoft Sans Serif",7, FontStyle.Bold);
				RectangleF rF1 = new RectangleF(0,0,bmap.Width, bmap.Height);
				SolidBrush brush;
				brush = new SolidBrush(Color.Navy);
                g.DrawString(this.m_NarrCollCtrl.Items.Count.ToString(), font1, brush, rF1, sf);
				g.Dispose(); font1.Dispose(); brush.Dispose(); sf.Dispose();
						
				pictureBox2.Image = bmap;
                if (this.m_NarrCollCtrl.Items.Count == 1)
                    this.toolTip1.SetToolTip(this.pictureBox2, "This item has 1 associated narrative.");
                else
                    this.toolTip1.SetToolTip(this.pictureBox2, "This item has " + this.m_NarrCollCtrl.Items.Count + " associated narratives.");
			}
			else
			{
				pictureBox2.Image = null;
				this.toolTip1.SetToolTip(this.pictureBox2, "");
			}
		}
	}
}
