/*
 * Shows a media library as clickable buttons in two groups, pictures and audio, and edits that
 * library in place. The form fills itself by acting as the library's exporter. StartList clears
 * the picture and audio buttons and suspends layout. Each StartRow assignment exports one item
 * into a private getter and turns it into a button whose Tag is the item's ID, and EndList resumes
 * layout. Toolbar clicks route by GlobalName to add, delete and clean-up routines that change the
 * library and the buttons together. An audio selection can be previewed by writing its bytes to
 * temp files and playing them through the recorder control.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using EldaVia.MediaLibrary;
using DevComponents.DotNetBar;
using TORVATIA.Objects;
using Aurigma.GraphicsMill.Codecs;
using Aurigma.GraphicsMill.Transforms;
using RCAudioConversion;
using TORVATIA.Controls.AudioExporter;
using Aspose.Flash.Flv;
using Aspose.Flash.Swf;

namespace TORVATIA.Controls {
	/// <summary>
	/// Implements MediaLibrary.Exporter so the library can push its items into this form through
	/// StartList, StartRow, EndRow and EndList.
	/// </summary>
	public class MediaLibMgmtForm : MemoryForm, MediaLibrary.Exporter
	{
		/// <summary>
		/// Backing delegate for ImageAdded; the event accessors below are the only code that
		/// changes it.
		/// </summary>
		private ImageAddEventHandler	m_ImageAdded;
		private AudioSoundRecorder.AudioSoundRecorder audioSoundRecorder1;
		private DevComponents.DotNetBar.ItemPanel itemPanel1;
		private DevComponents.DotNetBar.ItemContainer itemContainer1;
		private System.Windows.Forms.Button btnOK;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ImageList imageList1;
		private DevComponents.DotNetBar.LabelItem labelItem1;
		private DevComponents.DotNetBar.LabelItem labelItem2;
		private DevComponents.DotNetBar.ItemContainer itemContainer2;
		private System.Windows.Forms.Button btnPreview;
		private System.Windows.Forms.Panel panel1;
		private DevComponents.DotNetBar.DotNetBarManager dotNetBarManager1;
		private DevComponents.DotNetBar.DockSite barLeftDockSite;
		private DevComponents.DotNetBar.DockSite barRightDockSite;
		private DevComponents.DotNetBar.DockSite barTopDockSite;
		private DevComponents.DotNetBar.DockSite barBottomDockSite;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.Panel panel3;
		private System.Windows.Forms.Panel panel4;
		private DevComponents.DotNetBar.DockSite dockSite1;
		private DevComponents.DotNetBar.DockSite dockSite2;
		private DevComponents.DotNetBar.DockSite dockSite3;
		private DevComponents.DotNetBar.DockSite dockSite4;
		private DevComponents.DotNetBar.Bar MediaLibrary;
		private DevComponents.DotNetBar.ButtonItem AddImage;
		private DevComponents.DotNetBar.ButtonItem AddAudio;
		private DevComponents.DotNetBar.ButtonItem Delete;
		private DevComponents.DotNetBar.ButtonItem buttonItem1;
		/// <summary>
		/// Library passed to the constructor; every add, delete and clean-up edits this object
		/// directly, and nothing in this form undoes those edits.
		/// </summary>
		private MediaLibrary m_MediaLibrary;
		private DevComponents.DotNetBar.ButtonItem buttonItem2;
		/// <summary>
		/// Temp file paths for an audio preview, set when playback starts and deleted when the
		/// recorder reports that playback is done.
		/// </summary>
		private string m_sPreviewInput;
		private string m_sPreviewOutput;

		public event ImageAddEventHandler ImageAdded {
			add
			{
				// Locks on the form so that concurrent subscribe and unsubscribe calls can't lose
				// a delegate in the read-modify-write of the combine.
				lock(this)
				{
					m_ImageAdded += value;
				}
			}
			remove
			{
				lock(this)
				{
					m_ImageAdded -= value;
				}
			}
		}
	
		/// <summary>
		/// Loaded once from embedded resources and shared by every button StartRow builds; buttons
		/// made by the add routines get their own new bitmaps instead.
		/// </summary>
		private Bitmap	noPreviewBmp = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("TORVATIA.Controls.NoPreview.gif"));
		private Bitmap	audioBmp	= new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("TORVATIA.Controls.text_loudspeaker.png"));

		/// <summary>
		/// Stores the library before InitializeComponent; the buttons are filled later through the
		/// exporter calls, not here.
		/// </summary>
		public MediaLibMgmtForm(MediaLibrary lib)
		{
			m_MediaLibrary = lib;
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
				// Buttons created by StartRow still reference these bitmaps, so they are freed
				// only when the whole form is disposed.
				noPreviewBmp.Dispose();
				audioBmp.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(MediaLibMgmtForm));
			this.audioSoundRecorder1 = new AudioSoundRecorder.AudioSoundRecorder();
			this.itemPanel1 = new DevComponents.DotNetBar.ItemPanel();
			this.labelItem1 = new DevComponents.DotNetBar.LabelItem();
			this.itemContainer1 = new DevComponents.DotNetBar.ItemContainer();
			this.labelItem2 = new DevComponents.DotNetBar.LabelItem();
			this.itemContainer2 = new DevComponents.DotNetBar.ItemContainer();
			this.btnOK = new System.Windows.Forms.Button();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.btnPreview = new System.Windows.Forms.Button();
			this.panel1 = new System.Windows.Forms.Panel();
			this.panel3 = new System.Windows.Forms.Panel();
			this.panel2 = new System.Windows.Forms.Panel();
			this.dotNetBarManager1 = new DevComponents.DotNetBar.DotNetBarManager(this.components);
			this.barBottomDockSite = new DevComponents.DotNetBar.DockSite();
			this.barLeftDockSite = new DevComponents.DotNetBar.DockSite();
			this.barRightDockSite = new DevComponents.DotNetBar.DockSite();
			this.dockSite4 = new DevComponents.DotNetBar.DockSite();
			this.dockSite1 = new DevComponents.DotNetBar.DockSite();
			this.dockSite2 = new DevComponents.DotNetBar.DockSite();
			this.dockSite3 = new DevComponents.DotNetBar.DockSite();
			this.MediaLibrary = new DevComponents.DotNetBar.Bar();
			this.AddImage = new DevComponents.DotNetBar.ButtonItem();
			this.AddAudio = new DevComponents.DotNetBar.ButtonItem();
			this.Delete = new DevComponents.DotNetBar.ButtonItem();
			this.buttonItem1 = new DevComponents.DotNetBar.ButtonItem();
			this.barTopDockSite = new DevComponents.DotNetBar.DockSite();
			this.panel4 = new System.Windows.Forms.Panel();
			this.buttonItem2 = new DevComponents.DotNetBar.ButtonItem();
			this.panel1.SuspendLayout();
			this.panel3.SuspendLayout();
			this.panel2.SuspendLayout();
			this.dockSite3.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.MediaLibrary)).BeginInit();
			this.panel4.SuspendLayout();
			this.SuspendLayout();
			// 
			// audioSoundRecorder1
			// 
			this.audioSoundRecorder1.EncodeAacCustomString = null;
			this.audioSoundRecorder1.EncodeAacMode = AudioSoundRecorder.enumAacEncodeModes.CBR;
			this.audioSoundRecorder1.EncodeAacQuality = 0F;
			this.audioSoundRecorder1.EncodeAacWrapInMP4 = true;
			this.audioSoundRecorder1.EncodeFormatForCdRipping = AudioSoundRecorder.enumEncodingFormats.MP3;
			this.audioSoundRecorder1.EncodeFormatForExporting = AudioSoundRecorder.enumEncodingFormats.MP3;
			this.audioSoundRecorder1.EncodeFormatForRecording = AudioSoundRecorder.enumEncodingFormats.MP3;
			this.audioSoundRecorder1.EncodeMp3ABR = 0;
			this.audioSoundRecorder1.EncodeMp3CBR = 0;
			this.audioSoundRecorder1.EncodeMp3CustomString = null;
			this.audioSoundRecorder1.EncodeMp3Downmix = false;
			this.audioSoundRecorder1.EncodeMp3Mode = AudioSoundRecorder.enumMp3EncodeModes.Auto;
			this.audioSoundRecorder1.EncodeMp3Presets = AudioSoundRecorder.enumMp3EncodePresets.Fast_Radio_CD_64;
			this.audioSoundRecorder1.EncodeOggBitrate = -1;
			this.audioSoundRecorder1.EncodeOggCustomString = "";
			this.audioSoundRecorder1.EncodeOggDownmix = false;
			this.audioSoundRecorder1.EncodeOggMode = AudioSoundRecorder.enumOggEncodeModes.VBR;
			this.audioSoundRecorder1.EncodeOggQuality = (float)3;
			this.audioSoundRecorder1.EncodeOggResampleFreq = -1;
			this.audioSoundRecorder1.EncodeWmaCBR = -1;
			this.audioSoundRecorder1.EncodeWmaMode = AudioSoundRecorder.enumWmaEncodeModes.VBR;
			this.audioSoundRecorder1.EncodeWmaVBRQuality = 100;
			this.audioSoundRecorder1.Location = new System.Drawing.Point(0, 0);
			this.audioSoundRecorder1.Name = "audioSoundRecorder1";
			this.audioSoundRecorder1.SilenceThreshold = ((System.Int16)(0));
			this.audioSoundRecorder1.Size = new System.Drawing.Size(8, 8);
			this.audioSoundRecorder1.TabIndex = 2;
			// 
			// itemPanel1
			// 
			this.itemPanel1.AutoScroll = true;
			// 
			// 
			// 
			this.itemPanel1.BackgroundStyle.BackColor = System.Drawing.Color.White;
			this.itemPanel1.BackgroundStyle.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
			this.itemPanel1.BackgroundStyle.BorderBottomWidth = 1;
			this.itemPanel1.BackgroundStyle.BorderColor = System.Drawing.Color.FromArgb(((System.Byte)(127)), ((System.Byte)(157)), ((System.Byte)(185)));
			this.itemPanel1.BackgroundStyle.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
			this.itemPanel1.BackgroundStyle.BorderLeftWidth = 1;
			this.itemPanel1.BackgroundStyle.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
			this.itemPanel1.BackgroundStyle.BorderRightWidth = 1;
			this.itemPanel1.BackgroundStyle.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
			this.itemPanel1.BackgroundStyle.BorderTopWidth = 1;
			this.itemPanel1.BackgroundStyle.PaddingBottom = 1;
			this.itemPanel1.BackgroundStyle.PaddingLeft = 1;
			this.itemPanel1.BackgroundStyle.PaddingRight = 1;
			this.itemPanel1.BackgroundStyle.PaddingTop = 1;
			this.itemPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.itemPanel1.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
																					  this.labelItem1,
																					  this.itemContainer1,
																					  this.labelItem2,
																					  this.itemContainer2});
			this.itemPanel1.LayoutOrientation = DevComponents.DotNetBar.eOrientation.Vertical;
			this.itemPanel1.LicenseKey = "YOUR-DOTNETBAR-LICENSE-KEY";
			this.itemPanel1.Location = new System.Drawing.Point(0, 0);
			this.itemPanel1.Name = "itemPanel1";
			this.itemPanel1.Size = new System.Drawing.Size(464, 309);
			this.itemPanel1.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
			this.itemPanel1.FadeEffect = false;
			this.itemPanel1.TabIndex = 0;
			this.itemPanel1.Text = "itemPanel1";
			this.itemPanel1.ThemeAware = true;
			this.itemPanel1.ButtonCheckedChanged += new System.EventHandler(this.itemPanel1_ButtonCheckedChanged);
			// 
			// labelItem1
			// 
			this.labelItem1.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(235)), ((System.Byte)(235)), ((System.Byte)(235)));
			this.labelItem1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelItem1.Name = "labelItem1";
			this.labelItem1.PaddingBottom = 1;
			this.labelItem1.PaddingLeft = 1;
			this.labelItem1.PaddingRight = 1;
			this.labelItem1.PaddingTop = 1;
			this.labelItem1.Text = "Images";
			this.labelItem1.ThemeAware = true;
			// 
			// itemContainer1
			// 
			this.itemContainer1.CanCustomize = false;
			this.itemContainer1.MinimumSize = new System.Drawing.Size(0, 0);
			this.itemContainer1.MultiLine = true;
			this.itemContainer1.Name = "itemContainer1";
			this.itemContainer1.ThemeAware = true;
			// 
			// labelItem2
			// 
			this.labelItem2.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(235)), ((System.Byte)(235)), ((System.Byte)(235)));
			this.labelItem2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelItem2.Name = "labelItem2";
			this.labelItem2.PaddingBottom = 1;
			this.labelItem2.PaddingLeft = 1;
			this.labelItem2.PaddingRight = 1;
			this.labelItem2.PaddingTop = 1;
			this.labelItem2.Text = "Audio";
			this.labelItem2.ThemeAware = true;
			// 
			// itemContainer2
			// 
			this.itemContainer2.CanCustomize = false;
			this.itemContainer2.MinimumSize = new System.Drawing.Size(0, 0);
			this.itemContainer2.MultiLine = true;
			this.itemContainer2.Name = "itemContainer2";
			this.itemContainer2.ThemeAware = true;
			// 
			// btnOK
			// 
			this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnOK.Location = new System.Drawing.Point(192, 8);
			this.btnOK.Name = "btnOK";
			this.btnOK.TabIndex = 1;
			this.btnOK.Text = "&OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// imageList1
			// 
			this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			this.imageList1.ImageSize = new System.Drawing.Size(16, 16);
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// btnPreview
			// 
			this.btnPreview.Enabled = false;
			this.btnPreview.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnPreview.Location = new System.Drawing.Point(8, 8);
			this.btnPreview.Name = "btnPreview";
			this.btnPreview.TabIndex = 4;
			this.btnPreview.Text = "&Preview";
			this.btnPreview.Click += new System.EventHandler(this.btnPreview_Click);
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.panel3);
			this.panel1.Controls.Add(this.panel2);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel1.Location = new System.Drawing.Point(0, 334);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(464, 40);
			this.panel1.TabIndex = 5;
			// 
			// panel3
			// 
			this.panel3.Controls.Add(this.btnOK);
			this.panel3.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel3.Location = new System.Drawing.Point(0, 0);
			this.panel3.Name = "panel3";
			this.panel3.Size = new System.Drawing.Size(376, 40);
			this.panel3.TabIndex = 6;
			// 
			// panel2
			// 
			this.panel2.Controls.Add(this.btnPreview);
			this.panel2.Dock = System.Windows.Forms.DockStyle.Right;
			this.panel2.Location = new System.Drawing.Point(376, 0);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(88, 40);
			this.panel2.TabIndex = 5;
			// 
			// dotNetBarManager1
			// 
			this.dotNetBarManager1.AutoDispatchShortcuts.Add(DevComponents.DotNetBar.eShortcut.F1);
			this.dotNetBarManager1.AutoDispatchShortcuts.Add(DevComponents.DotNetBar.eShortcut.CtrlC);
			this.dotNetBarManager1.AutoDispatchShortcuts.Add(DevComponents.DotNetBar.eShortcut.CtrlA);
			this.dotNetBarManager1.AutoDispatchShortcuts.Add(DevComponents.DotNetBar.eShortcut.CtrlV);
			this.dotNetBarManager1.AutoDispatchShortcuts.Add(DevComponents.DotNetBar.eShortcut.CtrlX);
			this.dotNetBarManager1.AutoDispatchShortcuts.Add(DevComponents.DotNetBar.eShortcut.CtrlZ);
			this.dotNetBarManager1.AutoDispatchShortcuts.Add(DevComponents.DotNetBar.eShortcut.CtrlY);
			this.dotNetBarManager1.AutoDispatchShortcuts.Add(DevComponents.DotNetBar.eShortcut.Del);
			this.dotNetBarManager1.AutoDispatchShortcuts.Add(DevComponents.DotNetBar.eShortcut.Ins);
			this.dotNetBarManager1.BottomDockSite = this.barBottomDockSite;
			this.dotNetBarManager1.DefinitionName = "";
			this.dotNetBarManager1.EnableFullSizeDock = false;
			this.dotNetBarManager1.LeftDockSite = this.barLeftDockSite;
			this.dotNetBarManager1.LicenseKey = "YOUR-DOTNETBAR-LICENSE-KEY";
			this.dotNetBarManager1.ParentForm = this;
			this.dotNetBarManager1.RightDockSite = this.barRightDockSite;
			this.dotNetBarManager1.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2003;
			this.dotNetBarManager1.ToolbarBottomDockSite = this.dockSite4;
			this.dotNetBarManager1.ToolbarLeftDockSite = this.dockSite1;
			this.dotNetBarManager1.ToolbarRightDockSite = this.dockSite2;
			this.dotNetBarManager1.ToolbarTopDockSite = this.dockSite3;
			this.dotNetBarManager1.TopDockSite = this.barTopDockSite;
			this.dotNetBarManager1.ItemClick += new System.EventHandler(this.dotNetBarManager1_ItemClick);
			// 
			// barBottomDockSite
			// 
			this.barBottomDockSite.AccessibleRole = System.Windows.Forms.AccessibleRole.Window;
			this.barBottomDockSite.DocumentDockContainer = new DevComponents.DotNetBar.DocumentDockContainer();
			this.barBottomDockSite.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.barBottomDockSite.Location = new System.Drawing.Point(0, 374);
			this.barBottomDockSite.Name = "barBottomDockSite";
			this.barBottomDockSite.Size = new System.Drawing.Size(464, 0);
			this.barBottomDockSite.TabIndex = 9;
			this.barBottomDockSite.TabStop = false;
			// 
			// barLeftDockSite
			// 
			this.barLeftDockSite.AccessibleRole = System.Windows.Forms.AccessibleRole.Window;
			this.barLeftDockSite.DocumentDockContainer = new DevComponents.DotNetBar.DocumentDockContainer();
			this.barLeftDockSite.Dock = System.Windows.Forms.DockStyle.Left;
			this.barLeftDockSite.Location = new System.Drawing.Point(0, 25);
			this.barLeftDockSite.Name = "barLeftDockSite";
			this.barLeftDockSite.Size = new System.Drawing.Size(0, 349);
			this.barLeftDockSite.TabIndex = 6;
			this.barLeftDockSite.TabStop = false;
			// 
			// barRightDockSite
			// 
			this.barRightDockSite.AccessibleRole = System.Windows.Forms.AccessibleRole.Window;
			this.barRightDockSite.DocumentDockContainer = new DevComponents.DotNetBar.DocumentDockContainer();
			this.barRightDockSite.Dock = System.Windows.Forms.DockStyle.Right;
			this.barRightDockSite.Location = new System.Drawing.Point(464, 25);
			this.barRightDockSite.Name = "barRightDockSite";
			this.barRightDockSite.Size = new System.Drawing.Size(0, 349);
			this.barRightDockSite.TabIndex = 7;
			this.barRightDockSite.TabStop = false;
			// 
			// dockSite4
			// 
			this.dockSite4.AccessibleRole = System.Windows.Forms.AccessibleRole.Window;
			this.dockSite4.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.dockSite4.Location = new System.Drawing.Point(0, 374);
			this.dockSite4.Name = "dockSite4";
			this.dockSite4.Size = new System.Drawing.Size(464, 0);
			this.dockSite4.TabIndex = 14;
			this.dockSite4.TabStop = false;
			// 
			// dockSite1
			// 
			this.dockSite1.AccessibleRole = System.Windows.Forms.AccessibleRole.Window;
			this.dockSite1.Dock = System.Windows.Forms.DockStyle.Left;
			this.dockSite1.Location = new System.Drawing.Point(0, 25);
			this.dockSite1.Name = "dockSite1";
			this.dockSite1.Size = new System.Drawing.Size(0, 349);
			this.dockSite1.TabIndex = 11;
			this.dockSite1.TabStop = false;
			// 
			// dockSite2
			// 
			this.dockSite2.AccessibleRole = System.Windows.Forms.AccessibleRole.Window;
			this.dockSite2.Dock = System.Windows.Forms.DockStyle.Right;
			this.dockSite2.Location = new System.Drawing.Point(464, 25);
			this.dockSite2.Name = "dockSite2";
			this.dockSite2.Size = new System.Drawing.Size(0, 349);
			this.dockSite2.TabIndex = 12;
			this.dockSite2.TabStop = false;
			// 
			// dockSite3
			// 
			this.dockSite3.AccessibleRole = System.Windows.Forms.AccessibleRole.Window;
			this.dockSite3.Controls.Add(this.MediaLibrary);
			this.dockSite3.Dock = System.Windows.Forms.DockStyle.Top;
			this.dockSite3.Location = new System.Drawing.Point(0, 0);
			this.dockSite3.Name = "dockSite3";
			this.dockSite3.Size = new System.Drawing.Size(464, 25);
			this.dockSite3.TabIndex = 13;
			this.dockSite3.TabStop = false;
			// 
			// MediaLibrary
			// 
			this.MediaLibrary.AccessibleDescription = "DotNetBar Bar (MediaLibrary)";
			this.MediaLibrary.AccessibleName = "DotNetBar Bar";
			this.MediaLibrary.AccessibleRole = System.Windows.Forms.AccessibleRole.ToolBar;
			this.MediaLibrary.CanCustomize = false;
			this.MediaLibrary.DockSide = DevComponents.DotNetBar.eDockSide.Top;
			this.MediaLibrary.GrabHandleStyle = DevComponents.DotNetBar.eGrabHandleStyle.Office2003;
			this.MediaLibrary.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
																						this.AddImage,
																						this.AddAudio,
																						this.buttonItem2,
																						this.Delete,
																						this.buttonItem1});
			this.MediaLibrary.Location = new System.Drawing.Point(0, 0);
			this.MediaLibrary.Name = "MediaLibrary";
			this.MediaLibrary.Size = new System.Drawing.Size(129, 25);
			this.MediaLibrary.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2003;
			this.MediaLibrary.TabIndex = 0;
			this.MediaLibrary.TabStop = false;
			this.MediaLibrary.Text = "Media Toolbar";
			// 
			// AddImage
			// 
			this.AddImage.GlobalName = "AddImage";
			this.AddImage.Image = ((System.Drawing.Image)(resources.GetObject("AddImage.Image")));
			this.AddImage.ImagePaddingHorizontal = 8;
			this.AddImage.Name = "AddImage";
			this.AddImage.Text = "Add Image";
			this.AddImage.Tooltip = "Add Image";
			// 
			// AddAudio
			// 
			this.AddAudio.GlobalName = "AddAudio";
			this.AddAudio.Image = ((System.Drawing.Image)(resources.GetObject("AddAudio.Image")));
			this.AddAudio.ImagePaddingHorizontal = 8;
			this.AddAudio.Name = "AddAudio";
			this.AddAudio.Text = "Add Audio";
			this.AddAudio.Tooltip = "Add Audio";
			// 
			// Delete
			// 
			this.Delete.Enabled = false;
			this.Delete.GlobalName = "Delete";
			this.Delete.Image = ((System.Drawing.Image)(resources.GetObject("Delete.Image")));
			this.Delete.ImagePaddingHorizontal = 8;
			this.Delete.Name = "Delete";
			this.Delete.Text = "Delete Item";
			this.Delete.Tooltip = "Delete Item";
			// 
			// buttonItem1
			// 
			this.buttonItem1.GlobalName = "CleanUp";
			this.buttonItem1.Image = ((System.Drawing.Image)(resources.GetObject("buttonItem1.Image")));
			this.buttonItem1.ImagePaddingHorizontal = 8;
			this.buttonItem1.Name = "buttonItem1";
			this.buttonItem1.Text = "Clean Up";
			this.buttonItem1.Tooltip = "Clean Up";
			// 
			// barTopDockSite
			// 
			this.barTopDockSite.AccessibleRole = System.Windows.Forms.AccessibleRole.Window;
			this.barTopDockSite.DocumentDockContainer = new DevComponents.DotNetBar.DocumentDockContainer();
			this.barTopDockSite.Dock = System.Windows.Forms.DockStyle.Top;
			this.barTopDockSite.Location = new System.Drawing.Point(0, 25);
			this.barTopDockSite.Name = "barTopDockSite";
			this.barTopDockSite.Size = new System.Drawing.Size(464, 0);
			this.barTopDockSite.TabIndex = 8;
			this.barTopDockSite.TabStop = false;
			// 
			// panel4
			// 
			this.panel4.Controls.Add(this.itemPanel1);
			this.panel4.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel4.Location = new System.Drawing.Point(0, 25);
			this.panel4.Name = "panel4";
			this.panel4.Size = new System.Drawing.Size(464, 309);
			this.panel4.TabIndex = 10;
			// 
			// buttonItem2
			// 
			this.buttonItem2.GlobalName = "AddFolder";
			this.buttonItem2.Image = ((System.Drawing.Image)(resources.GetObject("buttonItem2.Image")));
			this.buttonItem2.ImagePaddingHorizontal = 8;
			this.buttonItem2.Name = "buttonItem2";
			this.buttonItem2.Text = "Add Folder";
			this.buttonItem2.Tooltip = "Add Folder";
			// 
			// MediaLibMgmtForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(464, 374);
			this.Controls.Add(this.panel4);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.barLeftDockSite);
			this.Controls.Add(this.barRightDockSite);
			this.Controls.Add(this.barTopDockSite);
			this.Controls.Add(this.barBottomDockSite);
			this.Controls.Add(this.dockSite1);
			this.Controls.Add(this.dockSite2);
			this.Controls.Add(this.dockSite3);
			this.Controls.Add(this.dockSite4);
			this.Controls.Add(this.audioSoundRecorder1);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MinimizeBox = false;
			this.Name = "MediaLibMgmtForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Media Library Management";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.MediaLibMgmtForm_Closing);
			this.Load += new System.EventHandler(this.MediaLibMgmtForm_Load);
			this.panel1.ResumeLayout(false);
			this.panel3.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
			this.dockSite3.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.MediaLibrary)).EndInit();
			this.panel4.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Begins an export pass: clears the existing picture and audio buttons and suspends
		/// layout until EndList, so many additions cause a single relayout.
		/// </summary>
		public void StartList()
		{
			itemContainer1.SubItems.Clear();
			itemContainer2.SubItems.Clear();
			this.SuspendLayout();
		}

		
		/// <summary>
		/// Abort callback that GetThumbnailImage requires; returning false never asks it to stop.
		/// </summary>
		public bool dummyCallback()
		{
			return false;
		}

		/// <summary>
		/// Set once per library item between StartList and EndList. A DurationalMediaItemGetter is
		/// chosen for durational items so that their Export can fill Duration. The FLV and audio
		/// branches cast to that type, so they rely on those items being durational.
		/// </summary>
		public MediaItem StartRow {
			set {
				MediaItemGetter getter;
				if(value is DurationalMediaItem)
					getter = new DurationalMediaItemGetter();
				else
					getter = new MediaItemGetter();
				
				value.Export(getter);

				// Type holds the enum name, so comparing with MediaType.X.ToString() is an exact
				// string match; for example, an exported "image" is parsed to Image and read
				// back as "Image".
				if(getter.Type == MediaItem.MediaType.Image.ToString()) {
					ButtonItem btn = new ButtonItem();
					// SWF files get the placeholder image. Width and height come from the frame
					// bounds, each divided by 20; for example, XMin 0 and XMax 8000 give a width
					// of 400.
					if(getter.FileExt == ".swf") {
						FlashContainer swf = new FlashContainer(getter.FileBytes);
						btn.Image = noPreviewBmp;
						btn.Tooltip = "Dimensions: "+((swf.FrameSize.XMax/20) - (swf.FrameSize.XMin/20))+"x"+((swf.FrameSize.YMax/20) - (swf.FrameSize.YMin/20))+"\n";
						// "###,###" groups thousands, so 1234567 frames show as 1,234,567.
						btn.Tooltip += "Frames: "+swf.NumberOfFrames.ToString("###,###")+"\nFrame Rate: "+swf.FrameRate+" frames/sec\n";
						btn.Tooltip += "File Size: "+getter.FileBytes.Length.ToString("###,###")+" bytes";
					}
					else if(getter.FileExt == ".flv") {
						// An FLV is unpacked into a FlashContainer so that the same size, frame
						// and rate details as for SWF can be shown; Release is called once they
						// are read.
						MemoryStream ms = new MemoryStream(getter.FileBytes);
						FLVUnpacker unpacker = new FLVUnpacker (ms);
						FlashContainer swf = unpacker.Unpack ();
						btn.Image = noPreviewBmp;
						btn.Tooltip = "Dimensions: "+((swf.FrameSize.XMax/20) - (swf.FrameSize.XMin/20))+"x"+((swf.FrameSize.YMax/20) - (swf.FrameSize.YMin/20))+"\n";
						btn.Tooltip += "Frames: "+swf.NumberOfFrames.ToString("###,###")+"\nFrame Rate: "+swf.FrameRate+" frames/sec\n";
						// Duration is treated as whole seconds: 10,000,000 TimeSpan ticks make one
						// second, so 95 gives 950,000,000 ticks, shown as 00:01:35.
						TimeSpan ts = new TimeSpan((long)((DurationalMediaItemGetter)getter).Duration*TimeSpan.TicksPerSecond);
						btn.Tooltip += "Duration: " + ts;
						btn.Tooltip += "\nFile Size: "+getter.FileBytes.Length.ToString("###,###")+" bytes";
						unpacker.Release ();
					}
					else {
						// Other pictures are decoded with GDI+ and reduced to a 128x128 thumbnail;
						// the full bitmap is disposed in finally, leaving only the separate
						// thumbnail on the button.
						MemoryStream ms = new MemoryStream(getter.FileBytes);
						Bitmap preview = new Bitmap(ms);
						try {
							btn.Image = preview.GetThumbnailImage(128, 128, new System.Drawing.Image.GetThumbnailImageAbort(dummyCallback), System.IntPtr.Zero);
							btn.Tooltip = "Dimensions: "+preview.Width.ToString()+"x"+preview.Height.ToString()+"\nFile Size: "+getter.FileBytes.Length.ToString("###,###")+" bytes";
						}
						finally {
							if(preview != null)
								preview.Dispose();
						}
					}
					btn.Text = getter.FileName;
					btn.ThemeAware = true;
					btn.ButtonStyle = eButtonStyle.ToolbarItem;
					btn.ImagePosition = eImagePosition.Top;
					// The Tag carries the library ID, which is how GetSelectedID and
					// RemoveFromItemContainer find the item behind a button.
					btn.Tag = getter.ID;
					btn.OptionGroup = "media";
					// Double-clicking a button ends the dialog with OK, the same as the OK button.
					btn.DoubleClick += new EventHandler(btnOK_Click);
					itemContainer1.SubItems.Add(btn);
				}
				else if(getter.Type == MediaItem.MediaType.Audio.ToString()) {
					ButtonItem btn = new ButtonItem();
					btn.Image = audioBmp;
					btn.Tooltip = "File Size: "+getter.FileBytes.Length.ToString("###,###")+"bytes\n";
					TimeSpan ts = new TimeSpan((long)((DurationalMediaItemGetter)getter).Duration*TimeSpan.TicksPerSecond);
					btn.Tooltip += "Duration: " + ts;
					btn.Text = getter.FileName;
					btn.ThemeAware = true;
					btn.ButtonStyle = eButtonStyle.ToolbarItem;
					btn.OptionGroup = "media";
					btn.ImagePosition = eImagePosition.Top;
					btn.Tag = getter.ID;
					btn.DoubleClick += new EventHandler(btnOK_Click);
					itemContainer2.SubItems.Add(btn);
				}
			}
		}

		/// <summary>
		/// Nothing to finish per row; all the work happens in the StartRow setter.
		/// </summary>
		public void EndRow() {}

		/// <summary>
		/// Ends the export pass begun by StartList, resuming layout once and repainting the panel.
		/// </summary>
		public void EndList()
		{
			this.ResumeLayout(false);
			itemPanel1.Refresh();
		}

		/// <summary>
		/// Setting DialogResult on a modal form closes it with that result; every media button's
		/// DoubleClick is wired here too.
		/// </summary>
		private void btnOK_Click(object sender, EventArgs e)
		{
			this.DialogResult = DialogResult.OK;
		}

		/// <summary>
		/// Receives an item's fields when the item's Export is called with it; the form then reads
		/// them back through these properties.
		/// </summary>
		private class MediaItemGetter : MediaItem.Exporter {
			private byte[]			m_FileBytes;
			public byte[] FileBytes
			{
				get
				{
					return m_FileBytes;
				}
				set
				{
					m_FileBytes = value;
				}
			}

			private string 			m_sID;
			public string ID
			{
				get
				{
					return m_sID;
				}
				set
				{
					m_sID = value;
				}
			}

			private string			m_sFileName;
			public string FileName
			{
				get
				{
					return m_sFileName;
				}
				set
				{
					m_sFileName = value;
				}
			}

			private string			m_sFileExt;
			public string FileExt
			{
				get
				{
					return m_sFileExt;
				}
				set
				{
					m_sFileExt = value;
				}
			}

			private MediaItem.MediaType		m_Type;
			public string Type
			{
				set
				{
					// Parsing ignores case; a name that matches no MediaType makes Enum.Parse
					// throw ArgumentException.
					m_Type = (MediaItem.MediaType)Enum.Parse(typeof(MediaItem.MediaType), value, true);
				}
				get {
					return m_Type.ToString();
				}
			}

			public MediaItem.MediaType MediaType
			{
				get
				{
					return m_Type;
				}
			}
		}

		/// <summary>
		/// Adds Duration for items exported through DurationalMediaItem.Exporter; StartRow and
		/// btnPreview_Click read it.
		/// </summary>
		private class DurationalMediaItemGetter : MediaItemGetter, DurationalMediaItem.Exporter {
			private ulong m_iDuration;
			public ulong Duration {
				get {
					return m_iDuration;
				}
				set {
					m_iDuration = value;
				}
			}
		}

		/// <summary>
		/// Imports every supported file directly inside the chosen folder; Directory.GetFiles does
		/// not descend into subfolders. Unsupported files are skipped without a message, unlike in
		/// the single-file routines, which report them.
		/// </summary>
		private void AddFolder() {
			using(FolderBrowserDialog fb = new FolderBrowserDialog()) {
				fb.ShowNewFolderButton = false;
				if(fb.ShowDialog(this) == DialogResult.OK) {
					Cursor.Current = Cursors.WaitCursor;
					try {
						string[] files = Directory.GetFiles(fb.SelectedPath);
						MediaItem.ImageType imageType = default(MediaItem.ImageType);
						foreach(string file in files) {
							ulong duration = 0;
							MediaItem.MediaType type;
							if(MediaItem.IsSupportedImage(file, out imageType)) {
								type = MediaItem.MediaType.Image;
							}
							else if(MediaItem.IsSupportedAudio(file)) {
								type = MediaItem.MediaType.Audio;
							}
							else {
								continue;
							}

							// Raw file bytes; for audio these are replaced below by whatever
							// LoadAudioFile returns.
							byte[] filebytes = LoadFile(file);
							string fileExt = System.IO.Path.GetExtension(file);
							fileExt = fileExt.ToLower();
							MediaItem media = null;
							FlashContainer swf = null;

							// Flash items are FLV data. They are unpacked so FlashUtilities can
							// measure the duration, and the unpacked container stays in swf for
							// the tooltip below.
							if(imageType == MediaItem.ImageType.FLV) {
								MemoryStream ms = new MemoryStream(filebytes);
								FLVUnpacker unpacker = new FLVUnpacker (ms);
								swf = unpacker.Unpack ();
								RCClasses.FlashUtilities flashUtil = new RCClasses.FlashUtilities(swf);
								duration = (ulong)flashUtil.Duration;
								unpacker.Release ();
								
								DurationalMediaItemLoad importer = new DurationalMediaItemLoad(type, filebytes, fileExt.ToLower(),
									Path.GetFileName(file), duration);
								media = new DurationalMediaItem(importer);
							}
							else if(type == MediaItem.MediaType.Audio) {
								// Audio may be converted through the exporter dialog; a null
								// result means the format could not be handled, so the file is
								// skipped.
								filebytes = LoadAudioFile(file, out fileExt, out duration);
								if(filebytes == null)
									continue;
								DurationalMediaItemLoad importer = new DurationalMediaItemLoad(type, filebytes, fileExt.ToLower(),
									Path.GetFileName(file), duration);
								media = new DurationalMediaItem(importer);
							}
							else {
								MediaItemLoad importer = new MediaItemLoad(type, filebytes, fileExt,
									Path.GetFileName(file));
								media = new MediaItem(importer);
							}

							System.Drawing.Image.GetThumbnailImageAbort callb = new System.Drawing.Image.GetThumbnailImageAbort(dummyCallback);
							m_MediaLibrary.Add(media);
							ButtonItem btn = new ButtonItem();
							btn.Text = Path.GetFileName(file);
							btn.ThemeAware = true;
							btn.ButtonStyle = eButtonStyle.ToolbarItem;
							btn.ImagePosition = eImagePosition.Top;
							btn.OptionGroup = "media";
							btn.Tag = media.ID;
							btn.DoubleClick += new EventHandler(btnOK_Click);
							// Same tooltip rules as StartRow, except that each button gets a new
							// bitmap from the resource rather than the shared one.
							if(type == MediaItem.MediaType.Image) {
								if(imageType == MediaItem.ImageType.SWF) {
									swf = new FlashContainer(filebytes);
									btn.Image = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("TORVATIA.Controls.NoPreview.gif"));
									btn.Tooltip = "Dimensions: "+((swf.FrameSize.XMax/20) - (swf.FrameSize.XMin/20))+"x"+((swf.FrameSize.YMax/20) - (swf.FrameSize.YMin/20))+"\n";
									btn.Tooltip += "Frames: "+swf.NumberOfFrames.ToString("###,###")+"\nFrame Rate: "+swf.FrameRate+" frames/sec\n";
									btn.Tooltip += "File Size: "+filebytes.Length.ToString("###,###")+" bytes";
								}
								else if(imageType == MediaItem.ImageType.FLV) {
									btn.Image = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("TORVATIA.Controls.NoPreview.gif"));
									btn.Tooltip = "Dimensions: "+((swf.FrameSize.XMax/20) - (swf.FrameSize.XMin/20))+"x"+((swf.FrameSize.YMax/20) - (swf.FrameSize.YMin/20))+"\n";
									btn.Tooltip += "Frames: "+swf.NumberOfFrames.ToString("###,###")+"\nFrame Rate: "+swf.FrameRate+" frames/sec\n";
									TimeSpan ts = new TimeSpan((long)duration*TimeSpan.TicksPerSecond);
									btn.Tooltip += "Duration: " + ts;
									btn.Tooltip += "\nFile Size: "+filebytes.Length.ToString("###,###")+" bytes";
								}
								else {
									MemoryStream ms = new MemoryStream(filebytes);
									Bitmap preview = new Bitmap(ms);
									try {
										btn.Image = preview.GetThumbnailImage(128, 128, callb, System.IntPtr.Zero);
										btn.Tooltip = "Dimensions: "+preview.Width.ToString()+"x"+preview.Height.ToString()+"\nFile Size: "+filebytes.Length.ToString("###,###")+"bytes";
									}
									finally {
										if(preview != null)
											preview.Dispose();
									}
								}
								itemContainer1.SubItems.Add(btn);
							}
							else {
								btn.Image = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("TORVATIA.Controls.text_loudspeaker.png"));
								btn.Tooltip = "File Size: "+filebytes.Length.ToString("###,###")+"bytes";
								TimeSpan ts = new TimeSpan((long)duration*TimeSpan.TicksPerSecond);
								btn.Tooltip += "\nDuration: " + ts;
								itemContainer2.SubItems.Add(btn);
							}
						}
						// One repaint after the whole folder, rather than one per file as the
						// single-file routines do.
						itemPanel1.Refresh();
					}
					finally {
						// Restores the cursor even if reading or decoding a file throws; the
						// exception itself still propagates.
						Cursor.Current = Cursors.Default;
					}
				}
			}
		}

		/// <summary>
		/// Lets the user pick several pictures, SWF or FLV files. Each supported file not already
		/// in the library becomes a library item and a button that is scrolled into view.
		/// </summary>
		private void AddImageItem() {
			OpenFileDialog dlg = new OpenFileDialog();
			byte[] fileBytes;
			string fileExt;
			int nPos = 0;
			MediaItem.ImageType imageType = default(MediaItem.ImageType);

			try {
				dlg.Filter = "Image Files (BMP, GIF, JPG, PNG, TIFF, SWF, FLV)|*.BMP;*.GIF;*.JPG;*.JPEG;*.PNG;*.TIF;*.TIFF;*.SWF;*.FLV";
				dlg.Multiselect = true;
				if(dlg.ShowDialog() == DialogResult.OK) {
					try {
						Cursor.Current = Cursors.WaitCursor;
						FlashContainer swf = null;
						foreach(string file in dlg.FileNames) {
							nPos = 0;
							int nCount = 0;
							if(!MediaItem.IsSupportedImage(file, out imageType)) {
								MessageBox.Show(this, Path.GetFileName(file)+" is not a supported image type.", "Invalid Image", MessageBoxButtons.OK, MessageBoxIcon.Error);
								continue;
							}

							FileStream fs = File.OpenRead(file);
							fileBytes = new byte[fs.Length];
							nCount = fileBytes.Length;

							MediaItemLoad importer = null;
							MediaItem media = null;
							fileExt = Path.GetExtension(file).ToLower();
							
							// FileStream.Read may return fewer bytes than asked, so the loop
							// advances nPos until all are read; for example, 10,000 bytes might
							// arrive as 4,096, 4,096 and 1,808. A return of zero stops the loop
							// early.
							while (nCount > 0) {
								int nBytes = fs.Read(fileBytes, nPos, nCount);
								if(nBytes <= 0) {
									break;
								}
								nCount -= nBytes;
								nPos += nBytes;
							}

							fs.Close();
							swf = null;
							// The library's IndexOf on the file bytes decides duplicates by
							// content, so the same picture under another name is not added again;
							// duplicates are skipped without a message.
							if(m_MediaLibrary.IndexOf(fileBytes) == -1) {
								ulong duration = 0;
								if(imageType == MediaItem.ImageType.FLV) {
									MemoryStream ms = new MemoryStream(fileBytes);
									FLVUnpacker unpacker = new FLVUnpacker (ms);
									swf = unpacker.Unpack ();
									RCClasses.FlashUtilities flashUtil = new RCClasses.FlashUtilities(swf);
									duration = (ulong)flashUtil.Duration;
									unpacker.Release();
									DurationalMediaItemLoad ld = new DurationalMediaItemLoad(MediaItem.MediaType.Image,
										fileBytes, fileExt.ToLower(), Path.GetFileName(file), duration);
									media = new DurationalMediaItem(ld);
								}
								else {
									importer = new MediaItemLoad(MediaItem.MediaType.Image, fileBytes, fileExt.ToLower(),
										Path.GetFileName(file));
									media = new MediaItem(importer);
								}

								System.Drawing.Image.GetThumbnailImageAbort callb = new System.Drawing.Image.GetThumbnailImageAbort(dummyCallback);
								m_MediaLibrary.Add(media);
								
								ButtonItem btn = new ButtonItem();
								if(imageType == MediaItem.ImageType.SWF) {
									swf = new FlashContainer(fileBytes);
									btn.Image = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("TORVATIA.Controls.NoPreview.gif"));
									btn.Tooltip = "Dimensions: "+((swf.FrameSize.XMax/20) - (swf.FrameSize.XMin/20))+"x"+((swf.FrameSize.YMax/20) - (swf.FrameSize.YMin/20))+"\n";
									btn.Tooltip += "Frames: "+swf.NumberOfFrames.ToString("###,###")+"\nFrame Rate: "+swf.FrameRate+" frames/sec\n";
									btn.Tooltip += "File Size: "+fileBytes.Length.ToString("###,###")+" bytes";
								}
								else if(imageType == MediaItem.ImageType.FLV) {
									btn.Image = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("TORVATIA.Controls.NoPreview.gif"));
									btn.Tooltip = "Dimensions: "+((swf.FrameSize.XMax/20) - (swf.FrameSize.XMin/20))+"x"+((swf.FrameSize.YMax/20) - (swf.FrameSize.YMin/20))+"\n";
									btn.Tooltip += "Frames: "+swf.NumberOfFrames.ToString("###,###")+"\nFrame Rate: "+swf.FrameRate+" frames/sec\n";
									TimeSpan ts = new TimeSpan((long)duration*TimeSpan.TicksPerSecond);
									btn.Tooltip += "Duration: " + ts;
									btn.Tooltip += "\nFile Size: "+fileBytes.Length.ToString("###,###")+" bytes";
								}
								else {
									MemoryStream ms = new MemoryStream(fileBytes);
									Bitmap preview = new Bitmap(ms);
									try {
										btn.Image = preview.GetThumbnailImage(128, 128, callb, System.IntPtr.Zero);
										btn.Tooltip = "Dimensions: "+preview.Width.ToString()+"x"+preview.Height.ToString()+"\nFile Size: "+fileBytes.Length.ToString()+"bytes";
									}
									finally {
										if(preview != null)
											preview.Dispose();
									}
								}
								btn.Text = Path.GetFileName(file);
								btn.ThemeAware = true;
								btn.ButtonStyle = eButtonStyle.ToolbarItem;
								btn.ImagePosition = eImagePosition.Top;
								btn.OptionGroup = "media";
								btn.Tag = media.ID;
								btn.DoubleClick += new EventHandler(btnOK_Click);
								itemContainer1.SubItems.Add(btn);
								itemPanel1.Refresh();
								
								// EnsureVisible scrolls the panel so the newest button is on
								// screen.
								itemPanel1.EnsureVisible(btn);
							}
						}
					}
					finally {
						Cursor.Current = Cursors.Default;
					}
				}
			}
			finally {
				if(dlg != null)
					dlg.Dispose();
			}
		}

		/// <summary>
		/// Reads an audio file and returns the bytes to store, with the duration in seconds and the
		/// stored extension in the out parameters. MP3 is kept as is. MP4 and M4A go through the
		/// modal AudioExporter dialog, as do WAV, OGG, WMA and AAC when an AAC encoder is present.
		/// Anything else yields null.
		/// </summary>
		private byte[] LoadAudioFile(string file, out string sAudioExt, out ulong duration) {
			TORVATIA.Controls.AudioExporter.AudioExporter audioExport = new TORVATIA.Controls.AudioExporter.AudioExporter();

			FileStream fs = File.OpenRead(file);
			byte[] memBlock = new byte[fs.Length];
			int nCount = memBlock.Length;
			int nPos = 0;

			sAudioExt = Path.GetExtension(file).ToLower();
			duration = 0;

			while (nCount > 0) {
				int nRead = fs.Read(memBlock, nPos, nCount);
				if(nRead <= 0) {
					break;
				}
				nCount -= nRead;
				nPos += nRead;
			}

			fs.Close();

			MP3Info info = new MP3Info();
			// newFileExt has no leading dot, so for an MP3 file sAudioExt leaves this method as
			// "mp3" rather than ".mp3".
			string newFileExt = "mp3";
			if(sAudioExt == ".mp3") {
				newFileExt = "mp3";
				// MP3Info reads the file from disk by its path, not from memBlock, to get the
				// duration.
				info.Open(file);
				duration = info.AudioLength;  
				info.Close();
			}
			else if(sAudioExt == ".mp4" || sAudioExt == ".m4a") {
				audioExport.InputFile = memBlock;
				audioExport.ShowDialog(this);

				duration = audioExport.Duration;

				// Without an MP3 encoder the original MP4/M4A bytes are kept, while the extension
				// still comes from the exporter.
				if(RCAudioConversion.RCAudioConversion.HasMP3Encoder) {
					memBlock = audioExport.EncodedFile;
				}
				newFileExt = audioExport.FileExt;
			}
			else {
				// This check guards every remaining extension, so without an AAC encoder even WAV
				// returns null.
				if(!RCAudioConversion.RCAudioConversion.HasAACEncoder) {
					audioExport.Dispose();
					return null;
				}
				if(sAudioExt == ".wav" || sAudioExt == ".ogg" || sAudioExt == ".wma" || sAudioExt == ".aac") {
					audioExport.InputFile = memBlock;
					audioExport.ShowDialog(this);
					memBlock = audioExport.EncodedFile;
					duration = audioExport.Duration;
					newFileExt = audioExport.FileExt;
				}
				else {
					audioExport.Dispose();
					return null;
				}
			}
			audioExport.Dispose();
			sAudioExt = newFileExt;
			return memBlock;
		}

		/// <summary>
		/// Adds audio files chosen by the user, with the dialog filter taken from the exporter's
		/// format list. Each file goes through LoadAudioFile and is added only if conversion
		/// succeeded and the library has no item with the same resulting bytes.
		/// </summary>
		private void AddAudioItem() {
			OpenFileDialog dlg = new OpenFileDialog();
			try {
				TORVATIA.Controls.AudioExporter.AudioExporter aExport = new TORVATIA.Controls.AudioExporter.AudioExporter();
				dlg.Filter = aExport.AvailableAudioFormats;
				aExport.Dispose();
				dlg.Multiselect = true;
				if(dlg.ShowDialog() == DialogResult.OK) {
					try {
						Cursor.Current = Cursors.WaitCursor;

						foreach(string file in dlg.FileNames) {
							ulong duration = 0;
							if(!MediaItem.IsSupportedAudio(file)) {
								MessageBox.Show(this, Path.GetFileName(file)+" is not a supported audio file type.", "Invalid Audio File", MessageBoxButtons.OK, MessageBoxIcon.Error);
								continue;
							}

							// sAudioExt comes back as the stored extension, which may differ from
							// the file's own.
							byte[] fileBytes = LoadAudioFile(file, out string sAudioExt, out duration);

							// Duplicates are judged on the converted bytes, so two source files
							// that convert to identical output count as one.
							if (fileBytes != null && m_MediaLibrary.IndexOf(fileBytes) == -1) {
								DurationalMediaItemLoad importer = new DurationalMediaItemLoad(MediaItem.MediaType.Audio, fileBytes, sAudioExt, Path.GetFileName(file), duration);
								DurationalMediaItem media = new DurationalMediaItem(importer);
								m_MediaLibrary.Add(media);
								ButtonItem btn = new ButtonItem();
								btn.Image = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("TORVATIA.Controls.text_loudspeaker.png"));
								btn.Tooltip = "File Size: "+fileBytes.Length.ToString("###,###")+"bytes";
								TimeSpan ts = new TimeSpan((long)duration*TimeSpan.TicksPerSecond);
								btn.Tooltip += "\nDuration: " + ts;
								btn.Text = Path.GetFileName(file);
								btn.ThemeAware = true;
								btn.ButtonStyle = eButtonStyle.ToolbarItem;
								btn.ImagePosition = eImagePosition.Top;
								btn.OptionGroup = "media";
								btn.Tag = media.ID;
								btn.DoubleClick += new EventHandler(btnOK_Click);
								itemContainer2.SubItems.Add(btn);
								itemPanel1.Refresh();
								
								itemPanel1.EnsureVisible(btn);
							}
						}
					}
					finally {
						Cursor.Current = Cursors.Default;
					}
				}
			}
			finally {
				if(dlg != null)
					dlg.Dispose();
			}
		}

		/// <summary>
		/// Reads a whole file into memory with the same partial-read loop as AddImageItem; if the
		/// stream ends early, the rest of the array stays zero.
		/// </summary>
		private byte[] LoadFile(string filename) {
			byte[] bytes;
			int nPos = 0;
			int nCount = 0;
			FileStream fs;

			fs = File.OpenRead(filename);
			bytes = new byte[fs.Length];
			nCount = bytes.Length;

			while (nCount > 0) {
				int nBytes = fs.Read(bytes, nPos, nCount);
				if(nBytes <= 0) {
					break;
				}
				nCount -= nBytes;
				nPos += nBytes;
			}

			fs.Close();
			return bytes;
		}

		/// <summary>
		/// Returns the Tag of the first checked button, looking at pictures before audio, or null
		/// when nothing is checked.
		/// </summary>
		private string GetSelectedID() {
			foreach(BaseItem item in itemContainer1.SubItems) {
				if(((ButtonItem)item).Checked) {
					return item.Tag as string;
				}
			}
			foreach(BaseItem item in itemContainer2.SubItems) {
				if(((ButtonItem)item).Checked) {
					return item.Tag as string;
				}
			}
			return null;
		}

		/// <summary>
		/// The library item of the checked button, or null when nothing is checked; the host reads
		/// it after the form closes with OK.
		/// </summary>
		public MediaItem SelectedItem {
			get {
				int pos = m_MediaLibrary.IndexOf(GetSelectedID());
				return pos == -1 ? null : m_MediaLibrary[pos];
			}
		}

		/// <summary>
		/// Deletes the checked item from both the library and the panel, asking first when the item
		/// is in use; when IndexOf returns -1, nothing happens.
		/// </summary>
		private void DelSelected() {
			string id = GetSelectedID();
			int pos = m_MediaLibrary.IndexOf(id);
			if(pos != -1) {
				MediaItem item = m_MediaLibrary[pos];
				// An in-use item triggers a Yes/No prompt, and No leaves the library and panel
				// unchanged.
				if(item.InUse) {
					DialogResult result = MessageBox.Show(this, "The selected item is currently in use. Do you wish to delete it anyway? Note: This will remove the item from all slides that are currently using it.", "Image in Use", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
					if(result == DialogResult.No)
						return;
				}

				// RemoveAt uses the position found above, so nothing may change the library
				// between that lookup and here.
				m_MediaLibrary.RemoveAt(pos);
				RemoveFromItemContainer(item.ID);

				itemPanel1.Refresh();

				//Do this last so that if it doesn't crash anywhere else this one doesn't throw the exception
				item.Delete();
			}
		}

		/// <summary>
		/// Removes the button whose Tag equals id, searching pictures and then audio. Each loop
		/// leaves right after Remove so it never goes on enumerating a collection it has just
		/// changed.
		/// </summary>
		private void RemoveFromItemContainer(string id) {
			foreach(BaseItem item in itemContainer1.SubItems) {
				if((item as ButtonItem).Tag as string == id) {
					itemContainer1.SubItems.Remove(item);
					return;
				}
			}
			foreach(BaseItem item in itemContainer2.SubItems) {
				if((item as ButtonItem).Tag as string == id) {
					itemContainer2.SubItems.Remove(item);
					break;
				}
			}
		}

		/// <summary>
		/// After confirmation, removes every item whose InUse is false and reports the count. Items
		/// are gathered into theList first so that the library is not changed while it is being
		/// enumerated.
		/// </summary>
		private void CleanUp() {
			DialogResult result = MessageBox.Show(this, @"Clean up will remove all items from the Media Library that are not currently in use by any slides. Are you sure you want to continue?", "Are you sure?", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
			if(result == DialogResult.Yes) {
				int numDeleted = 0;
				ArrayList theList = new ArrayList();
				foreach(MediaItem item in m_MediaLibrary) {
					if(!item.InUse) {
						theList.Add(item);
					}
				}
				foreach(MediaItem item in theList) {
					numDeleted++;
					m_MediaLibrary.Remove(item);
					RemoveFromItemContainer(item.ID);
				}
				itemPanel1.Refresh();
				MessageBox.Show(this, "Clean up has removed "+numDeleted+" items.", "Clean Up Complete", MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
		}

		/// <summary>
		/// Keeps one selection across both groups and sets the toolbar state. Checking a picture
		/// unchecks all audio and enables only Delete; checking audio unchecks all pictures and
		/// enables Delete and Preview. An uncheck, or finding no checked button, falls through and
		/// disables both.
		/// </summary>
		private void itemPanel1_ButtonCheckedChanged(object sender, EventArgs e)
		{
			ButtonItem btn = sender as ButtonItem;
			Delete.Enabled = false;
			if(btn.Parent == itemContainer1 && btn.Checked) {
				// The clearing loop runs before the enabling loop, so the enable step is the last
				// to set Delete and Preview.
				foreach(BaseItem item in itemContainer2.SubItems) {
					ButtonItem btnTest = item as ButtonItem;
					if(btnTest.Checked) {
						btnTest.Checked = false;
					}
				}
				foreach(BaseItem item in itemContainer1.SubItems) {
					ButtonItem btnTest = item as ButtonItem;
					if(btnTest.Checked) {
						Delete.Enabled = true;
						btnPreview.Enabled = false;
						return;
					}
				}
			}
			else if(btn.Parent == itemContainer2 && btn.Checked) {
				foreach(BaseItem item in itemContainer1.SubItems) {
					ButtonItem btnTest = item as ButtonItem;
					if(btnTest.Checked) {
						btnTest.Checked = false;
					}
				}
				foreach(BaseItem item in itemContainer2.SubItems) {
					ButtonItem btnTest = item as ButtonItem;
					if(btnTest.Checked) {
						Delete.Enabled = true;
						btnPreview.Enabled = true;
						return;
					}
				}
			}
			btnPreview.Enabled = false;
			Delete.Enabled = false;
		}

		/// <summary>
		/// Toggles between starting and stopping a preview by the button's own text, so the
		/// "&amp;Preview" label must match exactly. Preview is enabled only while an audio button
		/// is checked, which is why GetSelectedID finds an item here.
		/// </summary>
		private void btnPreview_Click(object sender, System.EventArgs e)
		{
			if(btnPreview.Text == "&Preview") {
				DurationalMediaItemGetter getter = new DurationalMediaItemGetter();
				m_MediaLibrary[m_MediaLibrary.IndexOf(GetSelectedID())].Export(getter);
				// GetTempFileName creates an empty file, so OpenWrite writes the bytes from its
				// start with no old data left over.
				m_sPreviewInput = Path.GetTempFileName();
				m_sPreviewOutput = Path.GetTempFileName();
				
				BinaryWriter bw = new BinaryWriter(File.OpenWrite(m_sPreviewInput));
				bw.Write(getter.FileBytes);
				bw.Close();

				// Playback has two stages: StartFromFile takes the output path, then the input
				// path, and the sound plays only when RecordingFinalizationDone fires.
				btnPreview.Text = "&Stop";
				//start playback
				audioSoundRecorder1.StartFromFile(m_sPreviewOutput, m_sPreviewInput);
			}
			else {
				// Only stops playback; the temp files are deleted by the SoundPlaybackDone
				// handler.
				audioSoundRecorder1.RecordedSound.Stop();
				btnPreview.Text = "&Preview";
			}
		}

		/// <summary>
		/// Routes toolbar clicks by GlobalName, so the GlobalName strings set in
		/// InitializeComponent (such as "CleanUp" on buttonItem1) must match these cases; unknown
		/// names are ignored.
		/// </summary>
		private void dotNetBarManager1_ItemClick(object sender, System.EventArgs e)
		{
			BaseItem item = sender as BaseItem;
			if(item == null)
				return;

			switch(item.GlobalName) {
				case "AddFolder":
					this.AddFolder();
					break;
				case "AddImage":
					this.AddImageItem();
					break;
				case "AddAudio":
					AddAudioItem();
					break;
				case "Delete":
					this.DelSelected();
					break;
				case "CleanUp":
					this.CleanUp();
					break;
				default:
					break;
			}
		}

		private void MediaLibMgmtForm_Load(object sender, System.EventArgs e)
		{
			// Initialises the recorder on every form load, before any preview can start.
			audioSoundRecorder1.InitRecorder(-1, -1);

			audioSoundRecorder1.RecordingFinalizationDone += new AudioSoundRecorder.AudioSoundRecorder.RecordingFinalizationDoneEventHandler(audioSoundRecorder1_RecordingFinalizationDone);
			audioSoundRecorder1.SoundPlaybackDone += new AudioSoundRecorder.AudioSoundRecorder.EventHandler(audioSoundRecorder1_SoundPlaybackDone);
			// Restores a saved toolbar layout if one exists; any load error is ignored and the
			// designer layout stays.
			try {
				if(File.Exists(Application.StartupPath+"/media.layout"))
					dotNetBarManager1.LoadLayout(Application.StartupPath+"/media.layout");
			}
			catch {}
		}

		private void MediaLibMgmtForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Saves the layout and stops any preview; errors are swallowed, and this handler never
			// cancels the close.
			try {
				dotNetBarManager1.SaveLayout(Application.StartupPath+"/media.layout");
				audioSoundRecorder1.RecordedSound.Stop();
			}
			catch {}
		}

		/// <summary>
		/// Second stage of a preview: once the recorder has finalised the file, play it.
		/// </summary>
		private void audioSoundRecorder1_RecordingFinalizationDone(object sender, AudioSoundRecorder.RecordingFinalizationDoneEventArgs e)
		{
			audioSoundRecorder1.RecordedSound.Play();
		}

		private void audioSoundRecorder1_SoundPlaybackDone(object sender, EventArgs e)
		{
			// Ends a preview: resets the button label and deletes both temp files written by
			// btnPreview_Click.
			btnPreview.Text = "&Preview";
			File.Delete(m_sPreviewInput);
			File.Delete(m_sPreviewOutput);
		}
	}
}
