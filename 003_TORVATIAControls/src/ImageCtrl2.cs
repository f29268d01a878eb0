/*
 * Lets an author pick a slide picture (none, the previous one, or a chosen file, library item,
 * clipboard image or dropped file) and previews it with a details tooltip. A chosen picture
 * becomes a MediaItem through the ImageAdded or ShowImageLibrary events. The item then pushes its
 * bytes, extension and name back through the Exporter setters here (FileBytes, FileExt, FileName).
 * FileBytes calls RenderImage, which probes the bytes for SWF or FLV, draws the thumbnail and
 * switches the toolbar and context menu into image, SWF, FLV or no-image mode. The paired menu and
 * toolbar items hold the playback and scaling choices that the Importer getters report back.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Drawing.Imaging;

using DevComponents.DotNetBar;

using RCClasses;

using EldaVia.MediaLibrary;
using TORVATIA;
using TORVATIA.Objects;
using static TORVATIA.Objects.Image;
using static TORVATIA.Objects.SWF;

using Aspose.Flash.Swf;
using Aspose.Flash.Flv;


namespace TORVATIA.Controls
{
	/// <summary>
	/// The context menu on the picture and the toolbar above it carry matching items that share a
	/// GlobalName. Every handler updates both members of a pair, so each one mirrors the other's
	/// Checked state.
	/// </summary>
	public class ImageCtrl2 : System.Windows.Forms.UserControl, DurationalMediaItem.Exporter, MediaItem.Exporter, Changeable, TemplateChangeable, TORVATIA.Objects.SWF.Importer, TORVATIA.Objects.SWF.Exporter, FLV.Importer, TORVATIA.Objects.Image.Importer, FLV.Exporter, TORVATIA.Objects.Image.Exporter
	{
		
		#region Controls

		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.LinkLabel linkLabel1;
		private System.Windows.Forms.RadioButton rdbNoImg;
		private System.Windows.Forms.RadioButton rdbPrev;
		private System.Windows.Forms.RadioButton rdbChoose;
		private System.Windows.Forms.ImageList imageList1;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.LinkLabel lnkLib;
		private ExpandablePanel expandablePanel1;
		private System.Windows.Forms.Panel panel1;
		private ContextMenuBar contextMenuBar1;
		private ButtonItem cmenuImage;
		private ButtonItem cmenuItemImageSaveAs;
		private ButtonItem menuItemEditImage;
		private System.Windows.Forms.ToolTip tipImg;
		private System.Windows.Forms.LinkLabel lnkPaste;
		private ButtonItem menuItemNoScaling;
		private ButtonItem menuItemAutoScaling;
		private ButtonItem menuItemCustomScaling;
		private ButtonItem menuItemScaling;

		#endregion

		#region Data

		/// <summary>
		/// The library item now shown. It is null until a picture is chosen, and it is replaced
		/// rather than edited each time a new picture is picked.
		/// </summary>
		private MediaItem m_Item;
		/// <summary>
		/// Custom SWF size is kept as text for the SWF Importer. It is parsed with int.Parse when
		/// the custom scaling dialog opens.
		/// </summary>
		private string m_sSwfHeight;
		private string m_sSwfWidth;
		private string m_sFLVHeight;
		private ButtonItem btnNoScale;
		private ButtonItem btnAutoScale;
		private ButtonItem buttonItem1;
		private ButtonItem menuitemAspectRatio;
		private ButtonItem menuitemScaleToFit;
		private ButtonItem menuitemWait;
		private ButtonItem menuItemFastForward;
		private ButtonItem menuItemFading;
		private Bar tbarImage;
		private ButtonItem buttonItem2;
		private ButtonItem tbtnEditImage;
		private ButtonItem tbtnSaveAs;
		private ButtonItem tbtnFading;
		private ButtonItem tbtnFastForward;
		private ButtonItem tbtnWait;
		private ButtonItem tbtnScaling;
		private ButtonItem tbtnNoScale;
		private ButtonItem tbtnAutoScale;
		private ButtonItem tbtnCustomScale;
		private ButtonItem tbtnMaintainAR;
		private ButtonItem tbtnScaleToFit;
		private string m_sFLVWidth;
		/// <summary>
		/// These record whether the last RenderImage probe found SWF or FLV data. IsFlash and IsFLV
		/// only report them while Select Image is checked.
		/// </summary>
		private bool isFlash = false;
		private bool isFLV = false;
		/// <summary>
		/// This dirty flag is set by every user action that changes the picture or its options. It
		/// is exposed and reset through HasChanged.
		/// </summary>
		private bool hasChanged = false;
		/// <summary>
		/// Template height and width come from TemplateChanged, with 0 when unparsable. They are
		/// handed to the image editor.
		/// </summary>
		private int m_iHeight;
		private int m_iWidth;
		/// <summary>
		/// Raw bytes of the current picture. For SWF or FLV these are the clip itself and are never
		/// drawn directly.
		/// </summary>
		private byte[] m_FileBytes;
		/// <summary>
		/// The extension includes its leading dot and is compared case-sensitively with ".swf" and
		/// ".flv". It picks the render branch, the Image payload and the Save As format.
		/// </summary>
		private string m_sImageExt;
		private string m_sFileName;

		#endregion

		/// <summary>
		/// The argument tells the host whether a library item is behind the picture shown. Every
		/// path through ReLoadPicture raises it.
		/// </summary>
		public event ImageSettingsChangedEventHandler ImageSettingsChanged;
		/// <summary>
		/// This asks the host to supply the slide's previous picture. ReLoadPicture raises it
		/// whenever Previous Image or No Image is checked.
		/// </summary>
		public event EventHandler PreviousImageNeeded;
		public event ImageAddEventHandler ImageAdded;
		public event ShowImageLibraryEventHandler ShowImageLibrary;
		public event ImageChangedEventHandler ImageChanged;

		#region Constructors

		/// <summary>
		/// Drop support is switched on here, so files can be dragged onto the panel as well as
		/// chosen through the links.
		/// </summary>
		public ImageCtrl2()
		{
			InitializeComponent();
            this.AllowDrop = true;
		}

        /// <summary>
        /// Only file drops are accepted. Other data, such as dragged text, gets no drop effect, so
        /// OnDragDrop is not reached for it.
        /// </summary>
        protected override void OnDragEnter(DragEventArgs drgevent)
        {
            base.OnDragEnter(drgevent);
            if (drgevent.Data.GetDataPresent(DataFormats.FileDrop, false))
            {
                drgevent.Effect = DragDropEffects.Scroll | DragDropEffects.Copy | DragDropEffects.Move;
            }
            else
            {
                drgevent.Effect = DragDropEffects.None;
            }
        }

        /// <summary>
        /// Follows the same add path as the file link: load and check the file, have the host
        /// create a MediaItem, subscribe to its in-use query, then let it export into this control.
        /// </summary>
        protected override void OnDragDrop(DragEventArgs drgevent)
        {
            base.OnDragDrop(drgevent);
            string[] files = (string[])drgevent.Data.GetData(DataFormats.FileDrop);
            // Only the first dropped file is used. The rest are ignored.
            if (files.Length > 0)
            {
                string fileName = files[0];
                byte[] bytes = LoadImageFile(fileName);
                if (bytes == null) // invalid
                {
                    MessageBox.Show(this, "The specified file is not a supported image type.", "Invalid Image", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                // The extension is stored again here, but LoadImageFile has already set it on
                // success.
                m_sImageExt = Path.GetExtension(fileName);
                if(ImageAdded != null)
                {
                    ImageAddEventArgs args = new ImageAddEventArgs(bytes,m_sImageExt,Path.GetFileName(fileName));
                    ImageAdded(this,args);
                    if (m_Item != null)
                        m_Item.MediaItemUsed -= new EldaVia.MediaLibrary.InUseEventHandler(m_Item_MediaItemUsed);
                    m_Item = args.Item;
                    // Answering the item's in-use query keeps it marked as used while this panel
                    // shows it. Dispose removes the handler from the item that is current at that
                    // time.
                    m_Item.MediaItemUsed +=new EldaVia.MediaLibrary.InUseEventHandler(m_Item_MediaItemUsed);
                    m_Item.Export(this);
                }
                // If Select Image was not already checked, this fires rdbChoose_CheckedChanged,
                // which reloads the preview and enables the links.
                rdbChoose.Checked=true;
                hasChanged=true;
            }
        }

		
		
		#endregion

		#region Dispose
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
                
                // Removing a handler that was never added does nothing. This is so for items taken
                // from the library or set through Item, which are not subscribed here.
                if (m_Item != null)
                    m_Item.MediaItemUsed -= new EldaVia.MediaLibrary.InUseEventHandler(m_Item_MediaItemUsed);
            }
			base.Dispose( disposing );
		}
		#endregion

		#region Designer Code
		
		
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ImageCtrl2));
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.linkLabel1 = new System.Windows.Forms.LinkLabel();
			this.lnkLib = new System.Windows.Forms.LinkLabel();
			this.rdbChoose = new System.Windows.Forms.RadioButton();
			this.rdbPrev = new System.Windows.Forms.RadioButton();
			this.rdbNoImg = new System.Windows.Forms.RadioButton();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.expandablePanel1 = new DevComponents.DotNetBar.ExpandablePanel();
			this.lnkPaste = new System.Windows.Forms.LinkLabel();
			this.panel1 = new System.Windows.Forms.Panel();
			this.tbarImage = new DevComponents.DotNetBar.Bar();
			this.tbtnEditImage = new DevComponents.DotNetBar.ButtonItem();
			this.tbtnFading = new DevComponents.DotNetBar.ButtonItem();
			this.tbtnSaveAs = new DevComponents.DotNetBar.ButtonItem();
			this.tbtnWait = new DevComponents.DotNetBar.ButtonItem();
			this.tbtnFastForward = new DevComponents.DotNetBar.ButtonItem();
			this.tbtnScaling = new DevComponents.DotNetBar.ButtonItem();
			this.tbtnNoScale = new DevComponents.DotNetBar.ButtonItem();
			this.tbtnAutoScale = new DevComponents.DotNetBar.ButtonItem();
			this.tbtnMaintainAR = new DevComponents.DotNetBar.ButtonItem();
			this.tbtnScaleToFit = new DevComponents.DotNetBar.ButtonItem();
			this.tbtnCustomScale = new DevComponents.DotNetBar.ButtonItem();
			this.contextMenuBar1 = new DevComponents.DotNetBar.ContextMenuBar();
			this.cmenuImage = new DevComponents.DotNetBar.ButtonItem();
			this.menuItemEditImage = new DevComponents.DotNetBar.ButtonItem();
			this.menuItemScaling = new DevComponents.DotNetBar.ButtonItem();
			this.menuItemNoScaling = new DevComponents.DotNetBar.ButtonItem();
			this.menuItemAutoScaling = new DevComponents.DotNetBar.ButtonItem();
			this.menuitemAspectRatio = new DevComponents.DotNetBar.ButtonItem();
			this.menuitemScaleToFit = new DevComponents.DotNetBar.ButtonItem();
			this.menuItemCustomScaling = new DevComponents.DotNetBar.ButtonItem();
			this.menuitemWait = new DevComponents.DotNetBar.ButtonItem();
			this.menuItemFastForward = new DevComponents.DotNetBar.ButtonItem();
			this.menuItemFading = new DevComponents.DotNetBar.ButtonItem();
			this.cmenuItemImageSaveAs = new DevComponents.DotNetBar.ButtonItem();
			this.tipImg = new System.Windows.Forms.ToolTip(this.components);
			this.btnNoScale = new DevComponents.DotNetBar.ButtonItem();
			this.btnAutoScale = new DevComponents.DotNetBar.ButtonItem();
			this.buttonItem1 = new DevComponents.DotNetBar.ButtonItem();
			this.buttonItem2 = new DevComponents.DotNetBar.ButtonItem();
			this.expandablePanel1.SuspendLayout();
			this.panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.tbarImage)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.contextMenuBar1)).BeginInit();
			this.SuspendLayout();
			// 
			// pictureBox1
			// 
			this.contextMenuBar1.SetContextMenuEx(this.pictureBox1, this.cmenuImage);
			this.pictureBox1.Location = new System.Drawing.Point(16, 24);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(136, 120);
			this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
			this.pictureBox1.TabIndex = 0;
			this.pictureBox1.TabStop = false;
			// 
			// linkLabel1
			// 
			this.linkLabel1.Location = new System.Drawing.Point(24, 103);
			this.linkLabel1.Name = "linkLabel1";
			this.linkLabel1.Size = new System.Drawing.Size(112, 16);
			this.linkLabel1.TabIndex = 4;
			this.linkLabel1.TabStop = true;
			this.linkLabel1.Text = "Choose From &File...";
			this.linkLabel1.Click += new System.EventHandler(this.linkLabel1_Click);
			// 
			// lnkLib
			// 
			this.lnkLib.Location = new System.Drawing.Point(24, 87);
			this.lnkLib.Name = "lnkLib";
			this.lnkLib.Size = new System.Drawing.Size(120, 16);
			this.lnkLib.TabIndex = 3;
			this.lnkLib.TabStop = true;
			this.lnkLib.Text = "Choose From &Library...";
			this.lnkLib.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkLib_LinkClicked);
			// 
			// rdbChoose
			// 
			this.rdbChoose.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.rdbChoose.Location = new System.Drawing.Point(8, 68);
			this.rdbChoose.Name = "rdbChoose";
			this.rdbChoose.Size = new System.Drawing.Size(104, 16);
			this.rdbChoose.TabIndex = 2;
			this.rdbChoose.Text = "Select Image";
			this.tipImg.SetToolTip(this.rdbChoose, "Specifies that you will choose an image to display.");
			this.rdbChoose.CheckedChanged += new System.EventHandler(this.rdbChoose_CheckedChanged);
			// 
			// rdbPrev
			// 
			this.rdbPrev.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.rdbPrev.Location = new System.Drawing.Point(8, 50);
			this.rdbPrev.Name = "rdbPrev";
			this.rdbPrev.Size = new System.Drawing.Size(104, 16);
			this.rdbPrev.TabIndex = 1;
			this.rdbPrev.Text = "Previous Image";
			this.tipImg.SetToolTip(this.rdbPrev, "Specifies that the previous image from this slide is displayed.");
			this.rdbPrev.CheckedChanged += new System.EventHandler(this.rdbPrev_CheckedChanged);
			// 
			// rdbNoImg
			// 
			this.rdbNoImg.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.rdbNoImg.Location = new System.Drawing.Point(8, 32);
			this.rdbNoImg.Name = "rdbNoImg";
			this.rdbNoImg.Size = new System.Drawing.Size(104, 16);
			this.rdbNoImg.TabIndex = 0;
			this.rdbNoImg.Text = "No Image";
			this.tipImg.SetToolTip(this.rdbNoImg, "Specifies that no image will be displayed.");
			this.rdbNoImg.CheckedChanged += new System.EventHandler(this.rdbNoImg_CheckedChanged);
			// 
			// imageList1
			// 
			this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;
			this.imageList1.ImageSize = new System.Drawing.Size(136, 115);
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// expandablePanel1
			// 
			this.expandablePanel1.CanvasColor = System.Drawing.SystemColors.Control;
			this.expandablePanel1.Controls.Add(this.lnkPaste);
			this.expandablePanel1.Controls.Add(this.rdbNoImg);
			this.expandablePanel1.Controls.Add(this.rdbPrev);
			this.expandablePanel1.Controls.Add(this.rdbChoose);
			this.expandablePanel1.Controls.Add(this.lnkLib);
			this.expandablePanel1.Controls.Add(this.linkLabel1);
			this.expandablePanel1.Dock = System.Windows.Forms.DockStyle.Top;
			this.expandablePanel1.Location = new System.Drawing.Point(0, 144);
			this.expandablePanel1.Name = "expandablePanel1";
			this.expandablePanel1.Size = new System.Drawing.Size(152, 134);
			this.expandablePanel1.Style.Alignment = StringAlignment.Center;
			this.expandablePanel1.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
			this.expandablePanel1.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
			this.expandablePanel1.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
			this.expandablePanel1.Style.GradientAngle = 90;
			this.expandablePanel1.TabIndex = 0;
			this.expandablePanel1.TitleStyle.Alignment = StringAlignment.Center;
			this.expandablePanel1.TitleStyle.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemBackground;
			this.expandablePanel1.TitleStyle.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemBackground2;
			this.expandablePanel1.TitleStyle.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
			this.expandablePanel1.TitleStyle.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemBorder;
			this.expandablePanel1.TitleStyle.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemText;
			this.expandablePanel1.TitleStyle.GradientAngle = 90;
			this.expandablePanel1.TitleText = "Image Options";
			// 
			// lnkPaste
			// 
			this.lnkPaste.Location = new System.Drawing.Point(24, 119);
			this.lnkPaste.Name = "lnkPaste";
			this.lnkPaste.Size = new System.Drawing.Size(120, 16);
			this.lnkPaste.TabIndex = 5;
			this.lnkPaste.TabStop = true;
			this.lnkPaste.Text = "&Paste From Clipboard";
			this.lnkPaste.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkPaste_LinkClicked);
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.tbarImage);
			this.panel1.Controls.Add(this.pictureBox1);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(152, 144);
			this.panel1.TabIndex = 1;
			// 
			// tbarImage
			// 
			this.tbarImage.Dock = System.Windows.Forms.DockStyle.Top;
			this.tbarImage.DockSide = DevComponents.DotNetBar.eDockSide.Top;
			this.tbarImage.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.tbtnEditImage,
            this.tbtnFading,
            this.tbtnSaveAs,
            this.tbtnWait,
            this.tbtnFastForward,
            this.tbtnScaling});
			this.tbarImage.Location = new System.Drawing.Point(0, 0);
			this.tbarImage.Name = "tbarImage";
			this.tbarImage.Size = new System.Drawing.Size(152, 25);
			this.tbarImage.Stretch = true;
			this.tbarImage.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2003;
			this.tbarImage.TabIndex = 2;
			this.tbarImage.TabStop = false;
			this.tbarImage.Text = "Image Toolbar";
			this.tbarImage.ItemClick += new System.EventHandler(this.contextMenuBar1_ItemClick);
			// 
			// tbtnEditImage
			// 
			this.tbtnEditImage.GlobalName = "EditImage";
			this.tbtnEditImage.Image = ((System.Drawing.Image)(resources.GetObject("tbtnEditImage.Image")));
			this.tbtnEditImage.ImagePaddingHorizontal = 8;
			this.tbtnEditImage.Name = "tbtnEditImage";
			this.tbtnEditImage.Text = "Edit Image";
			this.tbtnEditImage.Tooltip = "Edit Image";
			// 
			// tbtnFading
			// 
			this.tbtnFading.GlobalName = "Fading";
			this.tbtnFading.Image = ((System.Drawing.Image)(resources.GetObject("tbtnFading.Image")));
			this.tbtnFading.ImagePaddingHorizontal = 8;
			this.tbtnFading.Name = "tbtnFading";
			this.tbtnFading.Text = "Fading Enabled";
			this.tbtnFading.Tooltip = "Fading Enabled";
			// 
			// tbtnSaveAs
			// 
			this.tbtnSaveAs.GlobalName = "ImageSaveAs";
			this.tbtnSaveAs.Image = ((System.Drawing.Image)(resources.GetObject("tbtnSaveAs.Image")));
			this.tbtnSaveAs.ImagePaddingHorizontal = 8;
			this.tbtnSaveAs.Name = "tbtnSaveAs";
			this.tbtnSaveAs.Text = "Save As";
			this.tbtnSaveAs.Tooltip = "Save As";
			// 
			// tbtnWait
			// 
			this.tbtnWait.GlobalName = "Wait";
			this.tbtnWait.Image = ((System.Drawing.Image)(resources.GetObject("tbtnWait.Image")));
			this.tbtnWait.ImagePaddingHorizontal = 8;
			this.tbtnWait.Name = "tbtnWait";
			this.tbtnWait.Text = "Wait For Completion";
			this.tbtnWait.Tooltip = "Wait For Completion";
			// 
			// tbtnFastForward
			// 
			this.tbtnFastForward.GlobalName = "FastForward";
			this.tbtnFastForward.Image = ((System.Drawing.Image)(resources.GetObject("tbtnFastForward.Image")));
			this.tbtnFastForward.ImagePaddingHorizontal = 8;
			this.tbtnFastForward.Name = "tbtnFastForward";
			this.tbtnFastForward.Text = "Enable Fast Forward";
			this.tbtnFastForward.Tooltip = "Enable Fast Forward";
			// 
			// tbtnScaling
			// 
			this.tbtnScaling.Image = ((System.Drawing.Image)(resources.GetObject("tbtnScaling.Image")));
			this.tbtnScaling.ImagePaddingHorizontal = 8;
			this.tbtnScaling.Name = "tbtnScaling";
			this.tbtnScaling.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.tbtnNoScale,
            this.tbtnAutoScale,
            this.tbtnCustomScale});
			this.tbtnScaling.Text = "Scaling";
			// 
			// tbtnNoScale
			// 
			this.tbtnNoScale.GlobalName = "NoScale";
			this.tbtnNoScale.ImagePaddingHorizontal = 8;
			this.tbtnNoScale.Name = "tbtnNoScale";
			this.tbtnNoScale.Text = "No Scaling";
			// 
			// tbtnAutoScale
			// 
			this.tbtnAutoScale.Checked = true;
			this.tbtnAutoScale.GlobalName = "AutoScale";
			this.tbtnAutoScale.ImagePaddingHorizontal = 8;
			this.tbtnAutoScale.Name = "tbtnAutoScale";
			this.tbtnAutoScale.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.tbtnMaintainAR,
            this.tbtnScaleToFit});
			this.tbtnAutoScale.Text = "Auto Scaling";
			// 
			// tbtnMaintainAR
			// 
			this.tbtnMaintainAR.Checked = true;
			this.tbtnMaintainAR.GlobalName = "MaintainAR";
			this.tbtnMaintainAR.ImagePaddingHorizontal = 8;
			this.tbtnMaintainAR.Name = "tbtnMaintainAR";
			this.tbtnMaintainAR.Text = "Maintain Aspect Ratio";
			// 
			// tbtnScaleToFit
			// 
			this.tbtnScaleToFit.GlobalName = "ScaleToFit";
			this.tbtnScaleToFit.ImagePaddingHorizontal = 8;
			this.tbtnScaleToFit.Name = "tbtnScaleToFit";
			this.tbtnScaleToFit.Text = "Scale to Fit";
			// 
			// tbtnCustomScale
			// 
			this.tbtnCustomScale.GlobalName = "CustomScale";
			this.tbtnCustomScale.ImagePaddingHorizontal = 8;
			this.tbtnCustomScale.Name = "tbtnCustomScale";
			this.tbtnCustomScale.Text = "Custom Scaling...";
			this.tbtnCustomScale.Click += new System.EventHandler(this.menuItemCustomScaling_Click);
			// 
			// contextMenuBar1
			// 
			this.contextMenuBar1.DockSide = DevComponents.DotNetBar.eDockSide.Top;
			this.contextMenuBar1.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.cmenuImage});
			this.contextMenuBar1.Location = new System.Drawing.Point(8, 136);
			this.contextMenuBar1.Name = "contextMenuBar1";
			this.contextMenuBar1.Size = new System.Drawing.Size(75, 25);
			this.contextMenuBar1.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2003;
			this.contextMenuBar1.TabIndex = 1;
			this.contextMenuBar1.TabStop = false;
			this.contextMenuBar1.Text = "contextMenuBar1";
			this.contextMenuBar1.ItemClick += new System.EventHandler(this.contextMenuBar1_ItemClick);
			// 
			// cmenuImage
			// 
			this.cmenuImage.AutoExpandOnClick = true;
			this.cmenuImage.ImagePaddingHorizontal = 8;
			this.cmenuImage.Name = "cmenuImage";
			this.cmenuImage.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.menuItemEditImage,
            this.menuItemScaling,
            this.menuitemWait,
            this.menuItemFastForward,
            this.menuItemFading,
            this.cmenuItemImageSaveAs});
			this.cmenuImage.Text = "buttonItem1";
			// 
			// menuItemEditImage
			// 
			this.menuItemEditImage.GlobalName = "EditImage";
			this.menuItemEditImage.ImagePaddingHorizontal = 8;
			this.menuItemEditImage.Name = "menuItemEditImage";
			this.menuItemEditImage.Text = "&Edit Image...";
			// 
			// menuItemScaling
			// 
			this.menuItemScaling.ImagePaddingHorizontal = 8;
			this.menuItemScaling.Name = "menuItemScaling";
			this.menuItemScaling.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.menuItemNoScaling,
            this.menuItemAutoScaling,
            this.menuItemCustomScaling});
			this.menuItemScaling.Text = "S&caling";
			// 
			// menuItemNoScaling
			// 
			this.menuItemNoScaling.GlobalName = "NoScale";
			this.menuItemNoScaling.ImagePaddingHorizontal = 8;
			this.menuItemNoScaling.Name = "menuItemNoScaling";
			this.menuItemNoScaling.Text = "&No Scaling";
			// 
			// menuItemAutoScaling
			// 
			this.menuItemAutoScaling.Checked = true;
			this.menuItemAutoScaling.GlobalName = "AutoScale";
			this.menuItemAutoScaling.ImagePaddingHorizontal = 8;
			this.menuItemAutoScaling.Name = "menuItemAutoScaling";
			this.menuItemAutoScaling.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.menuitemAspectRatio,
            this.menuitemScaleToFit});
			this.menuItemAutoScaling.Text = "&Auto Scaling";
			// 
			// menuitemAspectRatio
			// 
			this.menuitemAspectRatio.Checked = true;
			this.menuitemAspectRatio.GlobalName = "MaintainAR";
			this.menuitemAspectRatio.ImagePaddingHorizontal = 8;
			this.menuitemAspectRatio.Name = "menuitemAspectRatio";
			this.menuitemAspectRatio.Text = "&Maintain Aspect Ratio";
			// 
			// menuitemScaleToFit
			// 
			this.menuitemScaleToFit.GlobalName = "ScaleToFit";
			this.menuitemScaleToFit.ImagePaddingHorizontal = 8;
			this.menuitemScaleToFit.Name = "menuitemScaleToFit";
			this.menuitemScaleToFit.Text = "Scale to &Fit";
			// 
			// menuItemCustomScaling
			// 
			this.menuItemCustomScaling.GlobalName = "CustomScale";
			this.menuItemCustomScaling.ImagePaddingHorizontal = 8;
			this.menuItemCustomScaling.Name = "menuItemCustomScaling";
			this.menuItemCustomScaling.Text = "&Custom Scaling...";
			this.menuItemCustomScaling.Click += new System.EventHandler(this.menuItemCustomScaling_Click);
			// 
			// menuitemWait
			// 
			this.menuitemWait.GlobalName = "Wait";
			this.menuitemWait.ImagePaddingHorizontal = 8;
			this.menuitemWait.Name = "menuitemWait";
			this.menuitemWait.Text = "&Wait For Completion";
			// 
			// menuItemFastForward
			// 
			this.menuItemFastForward.GlobalName = "FastForward";
			this.menuItemFastForward.ImagePaddingHorizontal = 8;
			this.menuItemFastForward.Name = "menuItemFastForward";
			this.menuItemFastForward.Text = "Enable F&ast Forward";
			// 
			// menuItemFading
			// 
			this.menuItemFading.GlobalName = "Fading";
			this.menuItemFading.ImagePaddingHorizontal = 8;
			this.menuItemFading.Name = "menuItemFading";
			this.menuItemFading.Text = "&Fading";
			// 
			// cmenuItemImageSaveAs
			// 
			this.cmenuItemImageSaveAs.GlobalName = "ImageSaveAs";
			this.cmenuItemImageSaveAs.ImagePaddingHorizontal = 8;
			this.cmenuItemImageSaveAs.Name = "cmenuItemImageSaveAs";
			this.cmenuItemImageSaveAs.Text = "&Save As...";
			// 
			// btnNoScale
			// 
			this.btnNoScale.ImagePaddingHorizontal = 8;
			this.btnNoScale.Name = "btnNoScale";
			this.btnNoScale.Text = "&No Scaling";
			// 
			// btnAutoScale
			// 
			this.btnAutoScale.ImagePaddingHorizontal = 8;
			this.btnAutoScale.Name = "btnAutoScale";
			this.btnAutoScale.Text = "&Auto Scale";
			// 
			// buttonItem1
			// 
			this.buttonItem1.ImagePaddingHorizontal = 8;
			this.buttonItem1.Name = "buttonItem1";
			this.buttonItem1.Text = "buttonItem1";
			// 
			// buttonItem2
			// 
			this.buttonItem2.ImagePaddingHorizontal = 8;
			this.buttonItem2.Name = "buttonItem2";
			this.buttonItem2.Text = "buttonItem2";
			// 
			// ImageCtrl2
			// 
			this.AutoScroll = true;
			this.Controls.Add(this.expandablePanel1);
			this.Controls.Add(this.panel1);
			this.Name = "ImageCtrl2";
			this.Size = new System.Drawing.Size(152, 278);
			this.expandablePanel1.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.tbarImage)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.contextMenuBar1)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		#region Methods

		/// <summary>
		/// Redraws from the current radio choice and item. It is the public entry for the host
		/// after the previous picture or the item changes.
		/// </summary>
		public void ResetImage()
		{
			ReLoadPicture();
		}

		/// <summary>
		/// Reads the whole file into memory and sets m_sImageExt. It returns null when
		/// MediaItem.IsSupportedImage rejects the name. The check runs after the read, so an
		/// unsupported file is still read in full.
		/// </summary>
		private byte[] LoadImageFile( string fileName )
		{
			string _sFileExtension = Path.GetExtension(fileName);
			FileStream _iStream;
			int _iOffset=0;
			int _iBytesRead=0;
			_iStream = File.OpenRead(fileName);
			int _iReadThisTime;
			byte[] _arrFileBytes = new byte[_iStream.Length];
			_iBytesRead=_arrFileBytes.Length;

			//Loop through and read the file in
			while(_iBytesRead>0)
			{
				// Stream.Read may return fewer bytes than asked for, so the loop advances the
				// offset until the buffer is full or Read returns 0.
				_iReadThisTime = _iStream.Read(_arrFileBytes,_iOffset,_iBytesRead);
				if(_iReadThisTime<=0)
				{
					break;
				}
				_iBytesRead -= _iReadThisTime;
				_iOffset += _iReadThisTime;
			}

			_iStream.Close ();

			if( MediaItem.IsSupportedImage(fileName) )
			{
				m_sImageExt = _sFileExtension;
			}
			else
				return null;

            return _arrFileBytes;
		}

		/// <summary>
		/// Opens a file dialog, then follows the same add path as drag and drop. ReLoadPicture runs
		/// even when no host handles ImageAdded, so an unhandled add leaves the previous item
		/// shown.
		/// </summary>
		private void linkLabel1_Click(object sender, System.EventArgs e)
		{
			using(OpenFileDialog dlg = new OpenFileDialog())
			{
				// Lists the formats offered to the user. LoadImageFile still makes the final check
				// through MediaItem.IsSupportedImage.
				dlg.Filter = "Image Files (BMP, GIF, JPG, PNG, TIFF, SWF, FLV)|*.BMP;*.GIF;*.JPG;*.JPEG;*.PNG;*.TIF;*.TIFF;*.SWF;*.FLV";
				if(dlg.ShowDialog()==DialogResult.OK)
				{
					byte[] _arrFileBytes = LoadImageFile(dlg.FileName);
					if( _arrFileBytes == null ) 
					{
						System.Windows.Forms.MessageBox.Show(this, "The specified file is not a supported image type.", "Invalid Image", MessageBoxButtons.OK, MessageBoxIcon.Error);
						return;
					}
					if( ImageAdded != null )
					{
						// ImageAdded is expected to set args.Item. The next lines use it right
						// away.
						ImageAddEventArgs args = new ImageAddEventArgs(_arrFileBytes, m_sImageExt, Path.GetFileName(dlg.FileName) );
						ImageAdded(this, args );
						if (m_Item != null)
							m_Item.MediaItemUsed -= new EldaVia.MediaLibrary.InUseEventHandler(m_Item_MediaItemUsed);
						m_Item = args.Item;
						m_Item.MediaItemUsed += new EldaVia.MediaLibrary.InUseEventHandler(m_Item_MediaItemUsed);
						m_Item.Export( this );
					}

					ReLoadPicture();
					hasChanged=true;
				}
			}
		}

		/// <summary>
		/// Both flags are combined with rdbChoose.Checked, so a probe result from an earlier clip
		/// is hidden once No Image or Previous Image is chosen.
		/// </summary>
		public bool IsFlash {get{return isFlash&&rdbChoose.Checked;}}
		public bool IsFLV{get{return isFLV&&rdbChoose.Checked;}}
		/// <summary>
		/// This is the picture payload for the slide. It is null for Previous Image and No Image.
		/// For SWF or FLV it is the placeholder thumbnail as BMP bytes; otherwise it is the raw
		/// file bytes.
		/// </summary>
		public byte[] Image
		{
			get
			{
				if(rdbPrev.Checked||rdbNoImg.Checked)
					return null;
				
				// we are using a swf or flv, send the placeholder image
				if(m_sImageExt == ".swf"||m_sImageExt==".flv")
				{
					// imageList1 holds the placeholder drawn for clips. Index 0 is also what
					// RenderImage shows for SWF and FLV.
					MemoryStream ms = new MemoryStream();
					imageList1.Images[0].Save(ms,ImageFormat.Bmp);
					return ms.ToArray();
				}
				else
				{
					return m_FileBytes;
				}
			}
		}

		/// <summary>
		/// SWF mode shows Wait and Scaling and hides Edit, Fading and Fast Forward. Auto Scaling
		/// loses its Maintain Aspect Ratio and Scale to Fit sub-items, so in the click handler it
		/// acts as a plain toggle.
		/// </summary>
		private void SetSwfMode()
		{
			this.menuItemAutoScaling.ShowSubItems = false;
			this.tbtnAutoScale.ShowSubItems = false;
			this.menuItemFastForward.Visible=false;
			this.tbtnFastForward.Visible=false;
			this.menuitemWait.Visible=true;
			this.tbtnWait.Visible=true;
			this.menuItemFading.Visible=false;
			this.tbtnFading.Visible=false;
			this.menuItemEditImage.Visible=false;
			this.tbtnEditImage.Visible=false;
			this.menuItemScaling.Visible=true;
			this.tbtnScaling.Visible=true;
			this.cmenuItemImageSaveAs.Enabled = true;
			this.tbtnSaveAs.Enabled = true;
			tbarImage.Refresh();
			
		}

		private void SetFlvMode()
		{
			this.menuitemWait.Visible=false;
			this.tbtnWait.Visible=false;
			this.menuItemEditImage.Visible=false;
			this.tbtnEditImage.Visible=false;
			this.menuItemFading.Visible=false;
			this.tbtnFading.Visible=false;
			// FLV mode turns on the Auto Scaling sub-items. Clicking Auto Scaling itself then does
			// nothing, and the choice is made through Maintain Aspect Ratio or Scale to Fit.
			this.menuItemAutoScaling.ShowSubItems = true;
			this.tbtnAutoScale.ShowSubItems = true;
			this.menuItemScaling.Visible=true;
			this.tbtnScaling.Visible=true;
			this.menuItemFastForward.Visible=true;
			this.tbtnFastForward.Visible=true;
			this.cmenuItemImageSaveAs.Enabled = true;
			this.tbtnSaveAs.Enabled = true;
			tbarImage.Refresh();
		}
        /// <summary>
        /// Hides every option and disables Save As. This runs only from the No Image radio handler.
        /// </summary>
        private void SetNoImageMode()
        {
            this.menuItemScaling.Visible = false;
            this.tbtnScaling.Visible = false;
            this.menuitemWait.Visible = false;
            this.tbtnWait.Visible = false;
            this.menuItemFastForward.Visible = false;
            this.tbtnFastForward.Visible = false;
            this.menuItemEditImage.Visible = false;
            this.tbtnEditImage.Visible = false;
            this.menuItemFading.Visible = false;
            this.tbtnFading.Visible = false;
            this.cmenuItemImageSaveAs.Enabled = false;
            this.tbtnSaveAs.Enabled = false;
        }
        /// <summary>
        /// Image mode shows Edit and Fading; hasImage only decides whether they can be used. The
        /// toolbar Fading button is hidden rather than disabled when there is no image.
        /// </summary>
        private void SetImageMode(bool hasImage)
        {
            this.menuItemScaling.Visible = false;
            this.tbtnScaling.Visible = false;
            this.menuitemWait.Visible = false;
            this.tbtnWait.Visible = false;
            this.menuItemFastForward.Visible = false;
            this.tbtnFastForward.Visible = false;
            this.menuItemEditImage.Visible = true;
            this.tbtnEditImage.Visible = true;
            this.menuItemFading.Visible = true;
            this.menuItemEditImage.Enabled = hasImage;
            this.tbtnEditImage.Enabled = hasImage;
            this.menuItemFading.Enabled = hasImage;
            this.tbtnFading.Visible = hasImage;
            this.cmenuItemImageSaveAs.Enabled = hasImage;
            this.tbtnSaveAs.Enabled = hasImage;
            tbarImage.Refresh();
        }
		/// <summary>
		/// Draws bytes into the preview and sets the tooltip and the menu mode. The SWF and FLV
		/// probes read provider.m_FileBytes, not bytes. With a null provider no probe runs, and
		/// only m_sImageExt picks the branch.
		/// </summary>
		public void RenderImage(byte[] bytes,ImageCtrl2 provider)
		{
			if(bytes!=null)
			{
                isFlash = false;
                isFLV = false;

                // test swf/flv
                FlashContainer c = null;
                // Both probes run in turn. A successful FLV unpack replaces the container from the
                // SWF probe, so c describes the last format that parsed.
                if(provider!=null)
                {
                    try
                    {
                        c = new FlashContainer(provider.m_FileBytes);
                        isFlash = true;
                    }
                    catch
                    {
                        isFlash =false;
                    }
                
                    // Only UnpackerException counts as "not FLV". Any other exception from the
                    // unpacker leaves this method.
                    try
                    {
                        MemoryStream msStreamFlv = new MemoryStream(provider.m_FileBytes);
                        FLVUnpacker hFlvUnpacker = new FLVUnpacker(msStreamFlv);
                        c = hFlvUnpacker.Unpack();
                    
                        hFlvUnpacker.Release();
                        isFLV=true;
                    }
                    catch (Aspose.Flash.Flv.UnpackerException)
                    {
                        isFLV=false;
                    }
                }
				// StretchImage combined with the computed box size below makes the thumbnail keep
				// the picture's proportions.
				pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
				// Clips are shown as the fixed 136 by 115 placeholder, the size of the image list
				// entries.
				if(m_sImageExt == ".swf"||m_sImageExt == ".flv" || isFlash || isFLV)
				{
					this.pictureBox1.Height = 115;
					this.pictureBox1.Width = 136;
					pictureBox1.Image = imageList1.Images[0];
					string _sToolTipText = "";

					// only logic for swfs probed earlier, or templates with our custom swfs in them
					if(m_sImageExt == ".swf" || isFlash )
					{
						_sToolTipText = "Name: " + m_sFileName + "\n";
						// SWF frame sizes are in twips, 20 per pixel. For example, XMin 0 and XMax
						// 6400 give a width of 320. A clip that no probe could read has no sizes.
						if(c != null)
						{
							_sToolTipText += "Dimensions: " + (c.FrameSize.XMax/20-c.FrameSize.XMin/20) + "x" + (c.FrameSize.YMax/20-c.FrameSize.YMin/20) + "\n";
							_sToolTipText += "Frames: " + c.NumberOfFrames.ToString("###,###") + "\nFrame Rate: " + c.FrameRate + " frames/sec\n";
						}
						_sToolTipText += "File Size: " + bytes.Length.ToString("###,###") + " bytes";
						SetSwfMode();
					}
					else
					{
						_sToolTipText = "Name: " + m_sFileName + "\n";
						if(c != null)
						{
							_sToolTipText += "Dimensions: " + (c.FrameSize.XMax/20-c.FrameSize.XMin/20) + "x" + (c.FrameSize.YMax/20-c.FrameSize.YMin/20) + "\n";
							_sToolTipText += "Frames: " + c.NumberOfFrames.ToString("###,###") + "\nFrame Rate: " + c.FrameRate + " frames/sec\n";
							FlashUtilities _flashUtilities = new FlashUtilities(c);
							// TimeSpan counts 100 ns ticks, 10,000,000 per second, so Duration is
							// taken as seconds. For example, 90 shows as 00:01:30.
							System.TimeSpan _flashDuration = new TimeSpan((long)_flashUtilities.Duration*TimeSpan.TicksPerSecond);
							_sToolTipText += "Duration: " + _flashDuration + "\n";
						}
						_sToolTipText += "File Size: " + bytes.Length.ToString("###,###") + " bytes";
						SetFlvMode();
					}
					tipImg.SetToolTip(this.pictureBox1,_sToolTipText);
				}
				else
				{
					MemoryStream ms = new MemoryStream(bytes);
					// Edit and Fading are enabled only for a provided picture that has a library
					// item behind it. Previous-image pictures sent in by the host get the disabled
					// image mode.
					if(ImageType==TORVATIA.Objects.Image.ImgType.IMG_CHOOSE.ToString() && m_Item!=null)
					{
						this.SetImageMode(true);
					}
					else
					{
						this.SetImageMode(false);
					}
					try
					{
						Bitmap img = new Bitmap(ms);
						// The longer side is 136 pixels, and the other side is scaled to match. For
						// example, 400 by 300 gives 136 by 136 × 0.75 = 102, and 300 by 400 gives
						// 102 by 136.
						if(img.Width>img.Height)
						{
							double _dRatio = (double)img.Height/(double)img.Width;
							pictureBox1.Width = 136;
							pictureBox1.Height = Convert.ToInt32(136 * _dRatio);
						}
						else
						{
							double _dRatio = (double)img.Width/(double)img.Height;
							pictureBox1.Height = 136;
							pictureBox1.Width = Convert.ToInt32(136 * _dRatio);
						}
						
						// The old preview bitmap is released before it is replaced, because each
						// render decodes a new Bitmap.
						if(pictureBox1.Image!=null)
						{
							pictureBox1.Image.Dispose();
						}

						pictureBox1.Image = img;
						m_FileBytes=bytes;
						tipImg.SetToolTip(this.pictureBox1,"Name: " + m_sFileName + "\nDimensions: " + img.Width + "x" + img.Height + "\nFile Size: " + m_FileBytes.Length.ToString("###,###") + " bytes\n");
					}
					catch(Exception)
					{
						// Bytes that do not decode leave no preview of an earlier picture behind.
						pictureBox1.Image = null;
						tipImg.SetToolTip(this.pictureBox1, "");
					}		
				}
			}
			else
			{
				pictureBox1.Image=null;
			}

			// An item export can push bytes while No Image is checked, so the preview is cleared
			// last in every case.
			if(rdbNoImg.Checked)
				pictureBox1.Image=null;
		}


		/// <summary>
		/// Brings the preview in line with the checked radio button. With No Image both leading
		/// blocks run, so ImageSettingsChanged(false) is raised twice and PreviousImageNeeded is
		/// raised as well.
		/// </summary>
		public void ReLoadPicture()
		{
			if(rdbNoImg.Checked)
			{
				pictureBox1.Image=null;
				if(ImageSettingsChanged!=null)
					ImageSettingsChanged(this,new ImageSettingsChangedEventArgs(false));
			}

			if(rdbPrev.Checked||rdbNoImg.Checked)
			{
				if(PreviousImageNeeded!=null)
					PreviousImageNeeded(this,new System.EventArgs());
				if(ImageSettingsChanged!=null)
					ImageSettingsChanged(this,new ImageSettingsChangedEventArgs(false));
			}
			else if(rdbChoose.Checked)
			{
				// The export refreshes m_FileBytes and the extension from the item, which already
				// renders once through the FileBytes setter. The next call renders again with this
				// control as the probe source.
				if(m_Item!=null)
					m_Item.Export(this);
				// The argument is true only when a library item backs the bytes. Bytes with no
				// item still render but report false.
				if(m_FileBytes!=null&&m_FileBytes.Length>0)
				{
					RenderImage(m_FileBytes,this);
					if(ImageSettingsChanged!=null)
						ImageSettingsChanged(this,new ImageSettingsChangedEventArgs(m_Item!=null));
				}
				else
				{
					pictureBox1.Image=null;
					if(ImageSettingsChanged!=null)
						ImageSettingsChanged(this,new ImageSettingsChangedEventArgs(false));
					SetImageMode(false);
				}
			}
		}

		/// <summary>
		/// Disables the three pick links and marks the panel changed. Unlike the other radio
		/// handlers it does not call ReLoadPicture, so the host hears nothing until the next
		/// reload.
		/// </summary>
		private void rdbNoImg_CheckedChanged(object sender, System.EventArgs e)
		{
			if(rdbNoImg.Checked)
			{

				pictureBox1.Image=null;
				this.linkLabel1.Enabled=false;
				this.lnkPaste.Enabled=false;
				this.lnkLib.Enabled=false;
				hasChanged=true;
                
                SetNoImageMode();
			}		
		}

		/// <summary>
		/// Sets a disabled image mode first, then reloads. The reload raises PreviousImageNeeded so
		/// the host can supply the previous picture.
		/// </summary>
		private void rdbPrev_CheckedChanged(object sender, System.EventArgs e)
		{
			if(rdbPrev.Checked)
			{
                SetImageMode(false);
				ReLoadPicture();
				this.linkLabel1.Enabled=false;
				this.lnkLib.Enabled=false;
				this.lnkPaste.Enabled=false;
				this.hasChanged=true;
			}
		}

		/// <summary>
		/// Reloads before enabling the links, so the current item, if any, is exported and drawn at
		/// once.
		/// </summary>
		private void rdbChoose_CheckedChanged(object sender, System.EventArgs e)
		{
			if(rdbChoose.Checked)
			{
                SetImageMode(true);
				ReLoadPicture();
				this.linkLabel1.Enabled=true;
				this.lnkLib.Enabled=true;
				this.lnkPaste.Enabled=true;
				this.hasChanged=true;
			}
		}

		#endregion
		#region Properties
		/// <summary>
		/// When this is false, the ImageType setter turns a requested previous image into No Image.
		/// </summary>
		public bool HasPrevImgOption
		{
			get{return rdbPrev.Enabled;}
			set{rdbPrev.Enabled=value;}
		}
		#endregion
		#region Events
		/// <summary>
		/// Library items are not subscribed to the in-use query here, unlike file, drop and paste
		/// items. A cancelled library dialog (null Item) leaves everything unchanged.
		/// </summary>
		private void lnkLib_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			if(ShowImageLibrary!=null)
			{
				ShowImageLibraryEventArgs _args = new ShowImageLibraryEventArgs();
				ShowImageLibrary(this,_args);
				if(_args.Item!=null)
				{
					m_Item=_args.Item;
					m_Item.Export(this);
					ReLoadPicture();
					hasChanged=true;
				}
			}
		}

		/// <summary>
		/// This single handler serves both the toolbar and the context menu, dispatching on the
		/// clicked item's GlobalName. Nothing happens while no picture is shown, which includes the
		/// No Image state.
		/// </summary>
		private void contextMenuBar1_ItemClick(object sender, System.EventArgs e)
		{
			ButtonItem b = sender as ButtonItem;
			if(this.pictureBox1.Image == null)
				return;

			switch(b.GlobalName)
			{
				// The editor gets the template size and the item's data. After OK, the user
				// chooses between a new library entry (Yes) and overwriting the current item (No).
				// The warning is stronger when ReferenceCount shows the item is used in more than
				// one place.
				case "EditImage":
					using(ImageEditorForm f = new ImageEditorForm())
					{
						f.ImgHeight = m_iHeight;
						f.ImgWidth = m_iWidth;
						m_Item.Export(f);
						f.ShowDialog(this);
						if(f.DialogResult == DialogResult.OK)
						{
							DialogResult createNewAnswer = DialogResult.OK;
							if(m_Item.ReferenceCount > 1)
								createNewAnswer = System.Windows.Forms.MessageBox.Show(base.ParentForm, "This image is in use in multiple locations. If you choose to overwrite this item, it will be updated everywhere it is used, and the original will be lost. Do you wish to create a new image library item instead?","Are You Sure?",MessageBoxButtons.YesNo,MessageBoxIcon.Question);
							else
								createNewAnswer = System.Windows.Forms.MessageBox.Show(base.ParentForm, "Overwriting this item in the image library will cause the original to be lost. Do you wish to create a new library entry instead?","Are You Sure?",MessageBoxButtons.YesNo,MessageBoxIcon.Question);
						
							if(createNewAnswer == DialogResult.No)
							{
								// update existing
								if(ImageChanged != null)
								{
									// A MediaItemGetter copy of the item is taken before the
									// import overwrites it. This lets ImageChanged listeners see
									// the original values.
									MediaItem oldItem = null;
									MediaItemGetter getter = new MediaItemGetter();
									m_Item.Export(getter);

									oldItem = new MediaItem(getter);
									ImageChanged(this,new ImageChangedEventArgs(oldItem));
								}
								// Import pulls the edited data from the editor into the shared
								// item, and the export then pushes it back into this panel.
								m_Item.Import(f);
								m_Item.Export(this);
								ReLoadPicture();
								hasChanged=true;
							}
							else
							{
								if(this.ImageAdded != null)
								{
									MediaItemSaveForm _MedForm = new MediaItemSaveForm();
                                    _MedForm.MediaType = MediaItem.MediaType.Image;
									MediaItem _oldItem = m_Item;
									m_Item = new MediaItem(f);
									m_Item.Export(this);
                                    // The proposed name adds "_1" before the extension. For
                                    // example, "logo.png" becomes "logo_1.png".
                                    _MedForm.MediaItemName = Path.GetFileNameWithoutExtension(m_sFileName) + "_1" + Path.GetExtension(m_sFileName);
									// A cancelled name keeps the item that was shown before the edit.
									if(_MedForm.ShowDialog() != DialogResult.OK)
									{
										_MedForm.Dispose();
										m_Item = _oldItem;
										m_Item.Export(this);
										break;
									}

									// The edited bytes are registered with ".jpg" whatever the
									// original extension was. The item from ImageAdded then
									// replaces the temporary one built from the editor.
									ImageAddEventArgs _imageArgs = new ImageAddEventArgs(m_FileBytes, ".jpg", _MedForm.MediaItemName);
									_MedForm.Dispose();
									ImageAdded(this, _imageArgs);
									m_Item = _imageArgs.Item;
									m_Item.Export(this);
									this.hasChanged = true;
								}
							}
						}
					}
					break;
				// The three toggles flip the menu item and copy its state to the toolbar button,
				// so the menu item is the one that holds the value.
				case "Fading":
					this.menuItemFading.Checked = !this.menuItemFading.Checked;
					this.tbtnFading.Checked = this.menuItemFading.Checked;
					break;
				case "FastForward":
					this.menuItemFastForward.Checked = !this.menuItemFastForward.Checked;
					this.tbtnFastForward.Checked = this.menuItemFastForward.Checked;
					break;
				case "Wait":
					this.menuitemWait.Checked= !this.menuitemWait.Checked;
					this.tbtnWait.Checked = this.menuitemWait.Checked;
					break;
				// No Scaling toggles rather than sets. Clicking it twice leaves no scaling mode
				// checked, and ScaleMode then reports Custom.
				case "NoScale":
					this.menuItemNoScaling.Checked = !this.menuItemNoScaling.Checked;
					this.tbtnNoScale.Checked = this.menuItemNoScaling.Checked;
					this.tbtnAutoScale.Checked = this.tbtnCustomScale.Checked = false;
					this.menuItemAutoScaling.Checked = this.menuItemCustomScaling.Checked = false;
					this.tbtnMaintainAR.Checked = this.menuitemAspectRatio.Checked = false;
					this.tbtnScaleToFit.Checked = this.menuitemScaleToFit.Checked = false;
					break;
				case "AutoScale":
					// With sub-items showing (FLV mode), clicking the parent does nothing, and the
					// sub-items below set Auto Scaling.
					if(this.menuItemAutoScaling.ShowSubItems)
					{
						break;
					}
					else
					{
						menuItemAutoScaling.Checked = !menuItemAutoScaling.Checked;
						tbtnAutoScale.Checked = menuItemAutoScaling.Checked;
						tbtnNoScale.Checked = tbtnCustomScale.Checked = false;
						menuItemNoScaling.Checked = menuItemCustomScaling.Checked = false;
					}
					break;
				// Scale to Fit and Maintain Aspect Ratio each exclude the other and No or Custom,
				// and both force Auto Scaling on.
				case "ScaleToFit":
					menuitemScaleToFit.Checked = !menuitemScaleToFit.Checked;
					tbtnScaleToFit.Checked = menuitemScaleToFit.Checked;
					tbtnMaintainAR.Checked = menuitemAspectRatio.Checked = false;
					menuItemNoScaling.Checked = tbtnNoScale.Checked = false;
					menuItemCustomScaling.Checked = tbtnCustomScale.Checked = false;
					this.menuItemAutoScaling.Checked = this.tbtnAutoScale.Checked = true;
					break;
				case "MaintainAR":
					menuitemAspectRatio.Checked = !menuitemAspectRatio.Checked;
					tbtnMaintainAR.Checked = menuitemAspectRatio.Checked;
					tbtnScaleToFit.Checked = menuitemScaleToFit.Checked = false;
					menuItemNoScaling.Checked = tbtnNoScale.Checked = false;
					menuItemCustomScaling.Checked = tbtnCustomScale.Checked = false;
					this.menuItemAutoScaling.Checked = this.tbtnAutoScale.Checked = true;
					break;
				// The save dialog offers the clip's own format for SWF and FLV, and image formats
				// otherwise.
				case "ImageSaveAs":
					using(SaveFileDialog s = new SaveFileDialog())
					{
						if(this.m_sImageExt == ".swf")
						{
							s.DefaultExt = "swf";
							s.Filter = "Shockwave Flash (SWF)|*.SWF";
						}
						else if(this.m_sImageExt == ".flv")
						{
							s.DefaultExt = "flv";
							s.Filter = "Shockwave Flash Video (FLV)|*.FLV";
						}
						else
						{
							s.DefaultExt = "bmp";
							s.Filter = "Bitmap (BMP)|*.BMP|JPEG (JPEG, JPG)|*.JPG;*.JPEG|GIF (GIF)|*.GIF|PNG (PNG)|*.PNG|TIFF (TIF, TIFF)|*.TIF;*.TIFF|All Files|*";
						}
						s.CheckFileExists = false;
						s.OverwritePrompt = true;
						if(s.ShowDialog() == DialogResult.OK)
						{
							FileStream fs = File.Create(s.FileName);
							// Clips are written byte for byte. Pictures are re-encoded from the
							// decoded preview bitmap, which keeps the picture's full size even
							// though the preview box stretches it.
							if(this.m_sImageExt == ".swf" || this.m_sImageExt == ".flv")
							{
								fs.Write(this.m_FileBytes,0,this.m_FileBytes.Length);
							}
							else
							{
								Bitmap bmp = new Bitmap(this.pictureBox1.Image);
								Aurigma.GraphicsMill.Bitmap image = new Aurigma.GraphicsMill.Bitmap(bmp);
								Aurigma.GraphicsMill.Codecs.IEncoderOptions encoder = null;
								// FilterIndex is 1-based and follows the filter order: 1 BMP, 2
								// JPEG at quality 100, 3 GIF, 4 PNG, 5 TIFF. All Files (6) falls
								// to BMP.
								switch(s.FilterIndex)
								{
									case 1:
										encoder = new Aurigma.GraphicsMill.Codecs.BmpEncoderOptions();
										break;
									case 2:
										Aurigma.GraphicsMill.Codecs.JpegEncoderOptions jpg = new Aurigma.GraphicsMill.Codecs.JpegEncoderOptions();
										jpg.Quality = 100;
										encoder = jpg;
										break;
									case 3:
										encoder = new Aurigma.GraphicsMill.Codecs.GifEncoderOptions();
										break;
									case 4:
										encoder = new Aurigma.GraphicsMill.Codecs.PngEncoderOptions();
										break;
									case 5:
										encoder = new Aurigma.GraphicsMill.Codecs.TiffEncoderOptions();
										break;
									default:
										encoder = new Aurigma.GraphicsMill.Codecs.BmpEncoderOptions();
										break;
								}
								image.Save(fs,encoder);
								image.Dispose();
								bmp.Dispose();
							}
							fs.Close();
						}
					}
					break;
			}
		}
		#endregion

		#region Implementation of MediaItem.Exporter
		/// <summary>
		/// Setting an item exports it at once, which renders it through FileBytes. The in-use
		/// handler is not attached on this path.
		/// </summary>
		public MediaItem Item
		{
			set 
			{
				m_Item=value;
				if(m_Item!=null)
					m_Item.Export(this);
			}
			get
			{
				return m_Item;
			}
		}
		#endregion

		#region Implementation of Exporter
		/// <summary>
		/// Stores the bytes and renders them at once. The branch and tooltip use m_sImageExt and
		/// m_sFileName as they stand when this runs, so the item's order of exports matters.
		/// </summary>
		public byte[] FileBytes
		{
			set
			{
				m_FileBytes = value;
				RenderImage(value, this);
			}
		}
		/// <summary>
		/// Duration, ID and Type are accepted for the Exporter interfaces but not kept.
		/// </summary>
		public ulong Duration{set{}}
		#endregion

		#region Implementation of TORVATIA.Objects.Image.Exporter
		/// <summary>
		/// Setting a radio button fires its CheckedChanged handler, so this setter also reloads the
		/// preview and sets hasChanged. An unknown value leaves the radio buttons as they are.
		/// </summary>
		public string ImageType
		{
			set
			{
				if(value == ImgType.IMG_CHOOSE.ToString())
					rdbChoose.Checked=true;
				else if(value == ImgType.IMG_NONE.ToString())
					rdbNoImg.Checked=true;
				else if(value == ImgType.IMG_PREV.ToString())
					rdbPrev.Checked=true;

				// Previous Image cannot be selected while its radio button is disabled, so the
				// choice falls back to No Image.
				if(!rdbPrev.Enabled&&value==ImgType.IMG_PREV.ToString())
				{
					rdbNoImg.Checked=true;
					rdbPrev.Checked=false;
				}
			}
			get
			{
				if(rdbNoImg.Checked)
					return ImgType.IMG_NONE.ToString();
				else if(rdbPrev.Checked)
					return ImgType.IMG_PREV.ToString();
				else
					return ImgType.IMG_CHOOSE.ToString();
			}
		}

		/// <summary>
		/// The mode is switched before the extension is stored, and any extension other than .swf
		/// or .flv selects enabled image mode.
		/// </summary>
		public string FileExt
		{
			set 
			{
				if(value == ".swf")
				{
					SetSwfMode();
				}
				else if(value ==".flv")
				{
					SetFlvMode();
				}
				else
				{
					this.SetImageMode(true);
				}

				m_sImageExt = value;
			}
			get{return m_sImageExt;}
		}

		public string FileName
		{
			set{ m_sFileName = value;}
		}

		#endregion

		#region Implementation of MediaItem.Exporter
		public string ID {set {}}
		public string Type {set {}}
		/// <summary>
		/// A plain value holder that an item can export into. A new MediaItem can be built from it,
		/// which gives a detached snapshot of the item.
		/// </summary>
		public class MediaItemGetter : MediaItem.Exporter , MediaItem.Importer
		{
			#region Data
				private byte[] m_FileBytes;
				private string m_sID;
				private string m_sFileName;
				private string m_sFileExt;
				private MediaItem.MediaType m_Type;
			#endregion
			#region Constructors
			#endregion
			#region Implementation of MediaItem.Exporter
			public string ID{get{return m_sID;} set{m_sID=value;}}
			public string FileName{get{return m_sFileName;} set{m_sFileName=value;}}
			public string FileExt{get{return m_sFileExt;} set{m_sFileExt=value;}}
			public byte[] FileBytes{get{return m_FileBytes;} set{m_FileBytes=value;}}
			public string Type
			{
				// The name is parsed case-insensitively into MediaType. Enum.Parse throws for a
				// name that is not defined.
				set{m_Type=(MediaItem.MediaType)Enum.Parse(typeof(MediaItem.MediaType),value,true);}
				get{return m_Type.ToString();}
			}
			#endregion
		}
		#endregion

		#region Implementation of Changeable
		public bool HasChanged
		{
			set{hasChanged=value;}
			get{return hasChanged;}
		}
		#endregion

		#region Implementation of TemplateChangeable
		/// <summary>
		/// Keeps the template size for the image editor. Any parse failure, including a missing
		/// value, gives 0 for that side.
		/// </summary>
		public void TemplateChanged(TORVATIA.Template t)
		{
			try
			{
				this.m_iHeight = int.Parse(t.Height);
			}
			catch
			{
				m_iHeight = 0;
			}

			try
			{
				this.m_iWidth = int.Parse(t.Width);
			}
			catch
			{
				m_iWidth = 0;
			}
		}
		#endregion

		/// <summary>
		/// Answers the library's in-use query with true for the item this panel holds.
		/// </summary>
		private void m_Item_MediaItemUsed(object sender, EldaVia.MediaLibrary.InUseEventArgs e)
		{
			e.InUse = true;
		}

		/// <summary>
		/// Only bitmap clipboard data is used. It is re-encoded as JPEG, and the user names the new
		/// library item. Nothing changes unless the naming dialog returns OK.
		/// </summary>
		private void lnkPaste_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			if(Clipboard.GetDataObject().GetDataPresent(DataFormats.Bitmap))
			{
				Bitmap _bmp = (Bitmap)Clipboard.GetDataObject().GetData(DataFormats.Bitmap);
				MemoryStream ms = new MemoryStream();
				_bmp.Save(ms,System.Drawing.Imaging.ImageFormat.Jpeg);

				byte[] _arrFileBytes = ms.ToArray();
				using(MediaItemSaveForm _f = new MediaItemSaveForm () )
				{
					_f.MediaType = MediaItem.MediaType.Image;
					_f.ShowDialog(this);
					if( _f.DialogResult == DialogResult.OK )
					{
						if( ImageAdded != null )
						{
							ImageAddEventArgs _args = new ImageAddEventArgs(_arrFileBytes, ".jpg", _f.MediaItemName );
							ImageAdded(this, _args );
							if (m_Item != null)
								m_Item.MediaItemUsed -= new EldaVia.MediaLibrary.InUseEventHandler(m_Item_MediaItemUsed);
							m_Item = _args.Item;
							m_Item.MediaItemUsed +=new EldaVia.MediaLibrary.InUseEventHandler(m_Item_MediaItemUsed);
							m_Item.Export( this );
						}

						ReLoadPicture();
						hasChanged=true;
					}
				}
			}
		}

		/// <summary>
		/// Opens the SWF or FLV size dialog, chosen by extension or file name. On OK it stores the
		/// size and makes Custom the only checked scaling mode. Cancel changes nothing.
		/// </summary>
		private void menuItemCustomScaling_Click(object sender, System.EventArgs e)
		{
			if( m_sImageExt == ".swf" || Path.GetExtension(m_sFileName).ToLower() == ".swf")
			{
				using(SWFScaleForm _frmSWF = new SWFScaleForm())
				{
					// A stored size wins over the default. SWF falls back to 100 by 100, while FLV
					// falls back to the clip's own frame size in pixels.
					if( this.m_sSwfHeight!=null && this.m_sSwfHeight!="")
						_frmSWF.SwfHeight = int.Parse(this.m_sSwfHeight);
					else
						_frmSWF.SwfHeight = 100;

					if( this.m_sSwfWidth!=null && this.m_sSwfWidth!="")
						_frmSWF.SwfWidth = int.Parse(this.m_sSwfWidth);
					else
						_frmSWF.SwfWidth = 100;

					if( _frmSWF.ShowDialog( this ) == DialogResult.OK )
					{
						this.m_sSwfWidth = _frmSWF.SwfWidth.ToString();
						this.m_sSwfHeight = _frmSWF.SwfHeight.ToString();
						this.hasChanged = true;
						menuItemCustomScaling.Checked = true;
						tbtnCustomScale.Checked = true;
						tbtnNoScale.Checked = tbtnAutoScale.Checked = false;
						menuItemNoScaling.Checked = menuItemAutoScaling.Checked = false;
						tbtnMaintainAR.Checked = menuitemAspectRatio.Checked = false;
						tbtnScaleToFit.Checked = menuitemScaleToFit.Checked = false;
					}
				}
			}
			else  // must be FLV
			{
				using(FLVScaleForm _frmFlv = new FLVScaleForm())
				{
					MemoryStream msStrmFLV = new MemoryStream(this.m_FileBytes);
					FLVUnpacker unpkFLV = new FLVUnpacker(msStrmFLV);
					FlashContainer fldFLV = unpkFLV.Unpack();
					unpkFLV.Release();
					// The fallback size comes from the FLV frame size in twips. For example, YMin
					// 0 and YMax 4800 give 240.
					if( this.m_sFLVHeight!=null && this.m_sFLVHeight!="")
						_frmFlv.FLVHeight = int.Parse(this.m_sFLVHeight);
					else
						_frmFlv.FLVHeight = fldFLV.FrameSize.YMax/20-fldFLV.FrameSize.YMin/20;

					if( this.m_sFLVWidth!=null && this.m_sFLVWidth!="")
						_frmFlv.FLVWidth = int.Parse(this.m_sFLVWidth);
					else
						_frmFlv.FLVWidth = fldFLV.FrameSize.XMax/20-fldFLV.FrameSize.XMin/20;

					if( _frmFlv.ShowDialog( this ) == DialogResult.OK )
					{
						this.m_sFLVWidth = _frmFlv.FLVWidth.ToString();
						this.m_sFLVHeight = _frmFlv.FLVHeight.ToString();
						this.hasChanged = true;
						menuItemCustomScaling.Checked = true;
						tbtnCustomScale.Checked = true;
						tbtnNoScale.Checked = tbtnAutoScale.Checked = false;
						menuItemNoScaling.Checked = menuItemAutoScaling.Checked = false;
						tbtnMaintainAR.Checked = menuitemAspectRatio.Checked = false;
						tbtnScaleToFit.Checked = menuitemScaleToFit.Checked = false;
					}
				}

			}
		}
		#region Implementation of TORVATIA.Objects.SWF.Importer
		/// <summary>
		/// Read from the menu items only. No Scaling wins over Auto Scaling, and anything else
		/// counts as Custom.
		/// </summary>
		public string ScaleMode
		{
			get
			{
				if( menuItemNoScaling.Checked )
					return TORVATIA.Objects.SWF.ScaleMode.NoScale.ToString();
				else if ( menuItemAutoScaling.Checked )
					return TORVATIA.Objects.SWF.ScaleMode.AutoScale.ToString();
				else
					return TORVATIA.Objects.SWF.ScaleMode.Custom.ToString();
			}
			set
			{
				// This Enum.Parse is case-sensitive and throws on an unknown name. Setting the
				// mode here does not touch the aspect-ratio sub-items.
				TORVATIA.Objects.SWF.ScaleMode scaleMode = (TORVATIA.Objects.SWF.ScaleMode) Enum.Parse( typeof(TORVATIA.Objects.SWF.ScaleMode), value);
				switch(scaleMode)
				{
					case TORVATIA.Objects.SWF.ScaleMode.AutoScale :
						menuItemAutoScaling.Checked = true;
						tbtnAutoScale.Checked = true;
						tbtnNoScale.Checked = tbtnCustomScale.Checked = false;
						menuItemNoScaling.Checked = menuItemCustomScaling.Checked = false;
						break;
					case TORVATIA.Objects.SWF.ScaleMode.NoScale :
						menuItemNoScaling.Checked = true;
						tbtnNoScale.Checked = true;
						tbtnCustomScale.Checked = tbtnAutoScale.Checked = false;
						menuItemCustomScaling.Checked = menuItemAutoScaling.Checked = false;
						break;
					case TORVATIA.Objects.SWF.ScaleMode.Custom :
						menuItemCustomScaling.Checked = true;
						tbtnCustomScale.Checked = true;
						tbtnNoScale.Checked = tbtnAutoScale.Checked = false;
						menuItemNoScaling.Checked = menuItemAutoScaling.Checked = false;
						break;
				}
			}
		}

		public string SwfWidth
		{
			get
			{
				return m_sSwfWidth;
			}
			set
			{
				m_sSwfWidth = value;
			}
		}

		public string SwfHeight
		{
			get
			{
				return m_sSwfHeight;
			}
			set
			{
				m_sSwfHeight = value;
			}
		}

		public string MaintainAspectRatio
		{
			get
			{
				return this.menuitemAspectRatio.Checked.ToString();
			}
			set
			{
				// True checks Maintain Aspect Ratio and false checks Scale to Fit, and the other
				// sub-item is unchecked; bool.Parse throws on text other than True or False.
				if(bool.Parse(value))
				{
					menuitemAspectRatio.Checked = true;
					tbtnMaintainAR.Checked = true;
					menuitemScaleToFit.Checked = tbtnScaleToFit.Checked = false;
				}
				else
				{
					menuitemScaleToFit.Checked = true;
					tbtnScaleToFit.Checked = true;
					menuitemAspectRatio.Checked = tbtnMaintainAR.Checked = false;
				}
			}
		}

		public string FLVHeight
		{
			get
			{
				return this.m_sFLVHeight;
			}
			set
			{
				this.m_sFLVHeight = value;
			}
		}

		public string FLVWidth
		{
			get
			{
				return this.m_sFLVWidth;
			}
			set
			{
				this.m_sFLVWidth = value;
			}
		}

		/// <summary>
		/// These options travel as "True" or "False" strings. Each setter checks the menu item
		/// first and copies it to the toolbar button.
		/// </summary>
		public string WaitForComplete
		{
			get{return menuitemWait.Checked.ToString();}
			set
			{
				menuitemWait.Checked = bool.Parse(value);
				tbtnWait.Checked = menuitemWait.Checked;
			}
		}

		public string AllowFastForward
		{
			get{return menuItemFastForward.Checked.ToString();}
			set
			{
				menuItemFastForward.Checked = bool.Parse(value);
				tbtnFastForward.Checked = menuItemFastForward.Checked;
			}
		}

		public string FadeEnabled
		{
			get{return menuItemFading.Checked.ToString();}
			set
			{
				menuItemFading.Checked = bool.Parse(value);
				tbtnFading.Checked = menuItemFading.Checked;
			}
		}
		#endregion
	}
}
