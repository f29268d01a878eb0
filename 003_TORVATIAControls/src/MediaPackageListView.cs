/*
 * Shows media packages as a three-column details list: the row text is the package title, column 1
 * shows an icon when the row has image media, and column 2 shows a badge with the narration count.
 * Rows are filled through the exporter calls StartList, then StartRow for each package, then
 * EndList, which also keep a parallel list of the source packages by position. Each row owns an
 * image control and a narrative control whose events are relayed through this list. A template
 * change is stored and reaches every row's image control through one multicast callback. Dragging
 * a row clones it at the target position, removes the original, moves its package with it, marks
 * the list changed and raises DragComplete.
 */
namespace TORVATIA.Controls {
	using System;
	using System.Windows.Forms;
	using System.Drawing;
	using System.Drawing.Imaging;
	using System.Collections;
	using System.Resources;
	using System.Runtime.InteropServices;
	using DataRepeater;
	using System.Reflection;
	using System.IO;

	using TORVATIA;
	using TORVATIA.Objects;

	using Aspose.Flash;
	using Aspose.Flash.Swf;
	using Aspose.Flash.Flv;

	/// <summary>
	/// Carries the image control that asked for a previous image when no earlier row in the list
	/// has one to offer.
	/// </summary>
	public class CollPreviousImageNeededEventArgs : EventArgs {
		private ImageCtrl2	m_imgCtrl;
		public CollPreviousImageNeededEventArgs(ImageCtrl2 _imgCtrl) {
			m_imgCtrl = _imgCtrl;
		}
		public ImageCtrl2 ImageControl { get { return m_imgCtrl; } }
	}

	public class MediaPackageListView : System.Windows.Forms.ListView, TORVATIA.Objects.MediaPackageCollection.Exporter, System.Collections.IEnumerable, Changeable, TORVATIA.TemplateChangeable {
        #region Delegates and Events
		public delegate void CollPreviousImageNeededEventHandler(object sender, CollPreviousImageNeededEventArgs e);
		public delegate void DragCompleteEventHandler(object sender, DragCompleteEventArgs e);

		public event System.EventHandler DeletePressed;
		public event ImageAddEventHandler ImageAdded;
		public event AudioAddEventHandler AudioAdded;
		public event ShowImageLibraryEventHandler ShowImageLibrary;
		public event ShowAudioLibraryEventHandler ShowAudioLibrary;
		public event ImageChangedEventHandler ImageChanged;

		#endregion

		#region Win32 Code
		[DllImport("user32.dll")]
		private static extern int SendMessage(IntPtr hWnd, int wMsg, IntPtr wParam, int lParam);
		#endregion

		/// <summary>
		/// m_PreviousItem is the row highlighted by the last drag-over and is reset to normal
		/// colours on the next one; m_SelectedItem is cleared when a drag enters and read when it
		/// leaves.
		/// </summary>
		private ListViewItem m_SelectedItem = null;
		private ListViewItem m_PreviousItem = null;
		/// <summary>
		/// Covers renames and drags only; the HasChanged property also checks each row's controls.
		/// </summary>
		private bool hasChanged = false;
		/// <summary>
		/// CreateNewMPCtrl adds each row's image control TemplateChanged to this delegate, so one
		/// call reaches all rows.
		/// </summary>
		public RCSlideBaseCtrl.TemplateChanged	TemplateChangedCallback;

		/// <summary>
		/// DragIndex is the moved row's index before the move; DropIndex is the index of the
		/// selected row, the clone, after it.
		/// </summary>
		public class DragCompleteEventArgs  : System.EventArgs {
			private System.Windows.Forms.ListViewItem _targetItem;
			private System.Windows.Forms.ListViewItem _sourceItem;
			private int _dragIndex;
			private int _dropIndex;

			public System.Windows.Forms.ListViewItem SourceItem {
				get {return this._sourceItem;}
				set {this._sourceItem = value;}
			}

			public System.Windows.Forms.ListViewItem TargetItem {
				get {return this._targetItem;}
				set {this._targetItem = value;}
			}

			public int DragIndex {
				get {return this._dragIndex;}
				set {this._dragIndex = value;}
			}

			public int DropIndex {
				get {return this._dropIndex;}
				set {this._dropIndex = value;}
			}

		}


		/// <summary>
		/// A row that owns an image control and an inline narrative control; its Image and
		/// NarrativeCollection properties build objects from those controls, and setting them
		/// exports into the controls.
		/// </summary>
		public class MediaPackageListViewItem : ListViewItem, TORVATIA.Objects.MediaPackage.Exporter, MediaPackageCtrl, TORVATIA.Objects.MediaPackage.Importer, TORVATIA.TemplateChangeable, System.IDisposable {
			private ImageCtrl2 m_ImageCtrl = null;
			private NarrativeCollectionCtrlInline m_NarrCollCtrl = null;

			public event ImageAddEventHandler ImageAdded;

			public MediaPackageListViewItem() {
				m_ImageCtrl = new ImageCtrl2();
				m_ImageCtrl.ImageAdded += new ImageAddEventHandler(m_ImageCtrl_ImageAdded);
				m_NarrCollCtrl = new NarrativeCollectionCtrlInline();

				// Index 0 is the first picture the list's constructor adds to SmallImageList.
				base.ImageIndex = 0;
			}

			public ImageCtrl2	ImageControl { get { return m_ImageCtrl; } }

			/// <summary>
			/// A drag moves a row through a clone, which must be a row of this type holding the same
			/// controls; the base clone would be a plain ListViewItem.
			/// </summary>
			public override object Clone() {
				MediaPackageListViewItem clone = new MediaPackageListViewItem();
				clone.Text = Text;
				clone.SubItems.Add("");
				clone.SubItems.Add("");
				// The empty controls the new row made are released before it takes this row's.
				clone.Dispose();
				clone.m_ImageCtrl = m_ImageCtrl;
				clone.m_NarrCollCtrl = m_NarrCollCtrl;
				return clone;
			}
			public NarrativeCollectionCtrlInline	NarrativeControl { get { return m_NarrCollCtrl; } }

			/// <summary>
			/// Chooses the media type by the extension, by trying to parse the bytes with
			/// Aspose.Flash, and by the control's own flags.
			/// </summary>
			public TORVATIA.Objects.Image		Image {
				get {
					TORVATIA.Objects.Image _rtn;
					ImageCtrl2.MediaItemGetter _mig = new ImageCtrl2.MediaItemGetter();
					bool _isFlash = false;
					bool _isFlv = false;

					// Exporting into the getter fills FileBytes and FileExt from the current item.
					if (m_ImageCtrl.Item != null) m_ImageCtrl.Item.Export(_mig);
					
					//	Check for flash
					if (m_ImageCtrl.Item != null) {
						// Building a FlashContainer works as a test: if it throws FlashException
						// the bytes are not treated as Flash; other exception types are not caught
						// here.
						try {
							new FlashContainer(_mig.FileBytes);
							_isFlash = true;
						} catch (FlashException) {
							_isFlash = false;
						}

						MemoryStream _ms = new MemoryStream(_mig.FileBytes);

						// A full FLV unpack works as the same kind of test; the unpacker is
						// released either way.
						FLVUnpacker	_flvu = null;
						try {
							_flvu = new FLVUnpacker(_ms);
							_flvu.Unpack();
							_isFlv = true;

						} catch (UnpackerException) {
							_isFlv = false;
						} finally {
							if (_flvu != null) _flvu.Release();
						}

					}

					// SWF is checked first, so an item that has a .swf extension or parses as
					// Flash becomes SWF even when IsFLV is also set; with no item, only the
					// getter's extension and the IsFlash and IsFLV flags decide.
					if (_mig.FileExt == ".swf" || _isFlash || m_ImageCtrl.IsFlash) {
						_rtn = new SWF(m_ImageCtrl);
					} else if (_mig.FileExt == ".flv" || _isFlv || m_ImageCtrl.IsFLV) {
						_rtn = new FLV(m_ImageCtrl);
					} else {
						_rtn = new TORVATIA.Objects.Image(m_ImageCtrl);
					}
					return _rtn;
				}
				set {
					// A null value leaves the image control as it is.
					if (value != null) value.Export(m_ImageCtrl);
				}
			}

			public string	ShortText { get { return base.Text; } set { base.Text = value; } }
			
			/// <summary>
			/// Each read builds a new collection from the inline control; a null assignment is
			/// ignored.
			/// </summary>
			public NarrativeCollection NarrativeCollection {
				get { return new NarrativeCollection(m_NarrCollCtrl);}
				set { if (value != null) value.Export(m_NarrCollCtrl); }
			}

			/// <summary>
			/// Re-raises with the row, not the image control, as sender.
			/// </summary>
			private void m_ImageCtrl_ImageAdded(object sender, ImageAddEventArgs e) {
				if (ImageAdded != null) ImageAdded(this,e);
			}

			#region TemplateChangeable Members
			public void TemplateChanged(Template t) {
				ImageControl.TemplateChanged(t);
			}
			#endregion
			
			public void Dispose() {
				m_ImageCtrl.ImageAdded -= new ImageAddEventHandler(m_ImageCtrl_ImageAdded);
				m_ImageCtrl.Dispose();
				m_NarrCollCtrl.Dispose();
			}
		
		}
		#region UI EventHandlers
		public event ItemAddedEventHandler BlankItemCreated;
		public event EventHandler SelectedNarrativeIndexChanged;
		public event CollPreviousImageNeededEventHandler PreviousImageNeeded;

		/// <summary>
		/// Finds the row whose image control sent the event by reference, walks back to the nearest
		/// earlier row with an image and renders that image into the sender. Example: with rows 0
		/// to 3, the sender on row 3, an image on row 1 and none on row 2, row 1's image is
		/// rendered and the walk stops at 1. For row 0 the walk starts at -1, so the outer event is
		/// raised at once.
		/// </summary>
		private void ctrl_PreviousImageNeeded(object sender, System.EventArgs e) {
			ImageCtrl2		_eventImgCtrl = (ImageCtrl2)sender;

			int	_curitem = 0;
			//	find the item in the list that has the same ImageCtrl
			for (;_curitem < this.Items.Count; _curitem++) {
				MediaPackageListViewItem	_lvwitm = (MediaPackageListViewItem)Items[_curitem];
				if (_lvwitm.ImageControl == _eventImgCtrl) break;
			}
			
			//	we have the index of the item
			//	now we want to see if ImageCtrl is the first one in the control list
			//	if not, we should go back an item to see if its ImageCtrl has an image.
			int _prvitm = _curitem - 1;

			while (_prvitm >= 0) {
				MediaPackageListViewItem _prvlvw = (MediaPackageListViewItem)Items[_prvitm];
				if (_prvlvw.ImageControl.Image != null) {
					_eventImgCtrl.RenderImage(_prvlvw.ImageControl.Image, _prvlvw.ImageControl);
					break;
				}
				_prvitm--;
			}

			// _prvitm reaches -1 only when the walk ends without a break, so outside code gets the
			// chance to supply an image.
			if (_prvitm == -1) if (PreviousImageNeeded != null) PreviousImageNeeded(this, new CollPreviousImageNeededEventArgs(_eventImgCtrl));
		}

		private void NarrativeControl_SelectedIndexChanged(object sender, System.EventArgs e) {
			if (SelectedNarrativeIndexChanged != null) SelectedNarrativeIndexChanged(sender, e);
		}
		#endregion



		public event DragCompleteEventHandler DragComplete;


		protected override void OnDragEnter(DragEventArgs e) {
			m_SelectedItem = null;
			m_PreviousItem = null;
		}
		protected override void OnItemDrag(ItemDragEventArgs e) {
			base.OnItemDrag(e);
			// Starts a move drag whose data is the row itself; the drag-over and drop handlers
			// read it back by type.
			this.DoDragDrop( e.Item, DragDropEffects.Move);
		}
		protected override void OnDragLeave(EventArgs e) {
			if (m_SelectedItem == null) return;
			this.Items[m_SelectedItem.Index].Selected = true;
		}
		protected override void OnDragOver(DragEventArgs e) {

			// If the data is not a row of this type the result is null, and the test below then
			// only rejects empty space.
			ListViewItem _draggedItm = (ListViewItem)e.Data.GetData( typeof(MediaPackageListViewItem));
			if (m_PreviousItem != null) {
				m_PreviousItem.BackColor = SystemColors.Window;
				m_PreviousItem.ForeColor = SystemColors.ControlText;
			}

			// Drag coordinates are in screen space and are converted before the hit test.
			Point _cLVW = this.PointToClient( new Point (e.X, e.Y));
			ListViewItem _target = this.GetItemAt( _cLVW.X, _cLVW.Y);

			if (_target == null || _target == _draggedItm) {
				e.Effect = DragDropEffects.None;
				return;
			}
			_target.BackColor = SystemColors.Highlight;
			_target.ForeColor = SystemColors.HighlightText;
			// Within 10 pixels of the bottom edge the message is sent with 1, and within 10
			// pixels of the top edge with 0.
			if ((_cLVW.Y + 10) > this.ClientSize.Height) { 
				SendMessage(this.Handle, 0x115, (IntPtr)1, 0);
			} else if (_cLVW.Y < 10) {
				SendMessage(this.Handle, 0x115, (IntPtr)0, 0);
			}
			m_PreviousItem = _target;
			e.Effect = DragDropEffects.Move;
		}
		protected override void OnDragDrop(DragEventArgs e) {
			
			ListViewItem _draggedItm = null;
			if (e.Data.GetDataPresent( typeof(MediaPackageListViewItem))) {
				_draggedItm = (ListViewItem) e.Data.GetData( typeof(MediaPackageListViewItem));
			} else if (e.Data.GetDataPresent( "RC.Controls.QuestionMediaPackageListView+MediaPackageListViewItem")) {
				_draggedItm = (ListViewItem) e.Data.GetData( "RC.Controls.QuestionMediaPackageListView+MediaPackageListViewItem");
			}
			if (_draggedItm != null) {
				int dragIndex = _draggedItm.Index;
				Point _cLVW = this.PointToClient( new Point (e.X, e.Y));
				ListViewItem _target = this.GetItemAt( _cLVW.X, _cLVW.Y);
				// A drop on empty space does nothing.
				if (_target == null) return;
				_target.BackColor = SystemColors.Window;
				_target.ForeColor = SystemColors.ControlText;

				if (_target != _draggedItm) {

					// The clone is inserted before the original is removed, so the moved row takes
					// the target's place in either direction. Example: with rows A B C D, dropping
					// B (index 1) on D (index 3) inserts at 4, giving A B C D B, then removing B
					// gives A C D B with the clone at 3; dropping D on B inserts at 1, then
					// removing D gives A D B C.
					ListViewItem _tmpItm = (ListViewItem) _draggedItm.Clone();
					
					if (_target.Index > _draggedItm.Index) {
						this.Items.Insert( _target.Index + 1, _tmpItm);
					} else {
						this.Items.Insert( _target.Index, _tmpItm);
					}

					_draggedItm.Remove();
					// The package moves with its row, so m_MediaPkgs stays aligned with Items.
					object _pkg = m_MediaPkgs[dragIndex];
					m_MediaPkgs.RemoveAt(dragIndex);
					m_MediaPkgs.Insert(_tmpItm.Index, _pkg);
					// The clone is selected so that DropIndex can be read from the selection
					// below.
					Items[_tmpItm.Index].Selected = true;
					this.Cursor = Cursors.Default;

					// The HasChanged setter also sets every row's image and narrative flags.
					HasChanged = true;

					if (DragComplete != null) {
						DragCompleteEventArgs de = new DragCompleteEventArgs();
						// SourceItem is the original, which is no longer in the list.
						de.SourceItem = _draggedItm;
						de.TargetItem = _target;
						de.DragIndex = dragIndex;
						de.DropIndex = this.SelectedItems[0].Index;
						DragComplete(this,de);
					}
				}
			}

		}

		
		
		/// <summary>
		/// Draws the narration count centred at the top of a copy of m_NarrImage, appends it to
		/// SmallImageList and points the row's column 2 cell at that last index; -1 clears the icon
		/// when there are no clips. Each call appends a fresh badge.
		/// </summary>
		protected void SetNarrativeIcon(MediaPackageListViewItem ctrl) {
			if (ctrl.NarrativeControl.Items.Count > 0) {
				Bitmap _bmp = new Bitmap(m_NarrImage);
				Graphics _g = Graphics.FromImage(_bmp);
				StringFormat _sf = new StringFormat();
				_sf.Alignment = StringAlignment.Center;
				_sf.LineAlignment = StringAlignment.Near;
				Font _fnt = new Font("Microsoft Sans Serif", 7.0f, FontStyle.Bold);
				Rectangle _r = new Rectangle(0,0,_bmp.Width, _bmp.Height);
				SolidBrush _brs = new SolidBrush(Color.Navy);
				_g.DrawString(ctrl.NarrativeControl.Items.Count.ToString(), _fnt, _brs, _r, _sf);
				_g.Dispose(); _fnt.Dispose(); _brs.Dispose(); _sf.Dispose();

				this.SmallImageList.Images.Add(_bmp);
				int _count = SmallImageList.Images.Count - 1;
				Win32.SetSubItemIcon(this, ctrl.Index, 2, _count);
			} else {
				Win32.SetSubItemIcon(this, ctrl.Index, 2, -1);
			}
		}

		/// <summary>
		/// The row must be added to Items before its icons are set, because SetSubItemIcon needs
		/// its Index; the two empty subitems create the cells for columns 1 and 2, and icon 1 is
		/// the second picture in SmallImageList.
		/// </summary>
		private MediaPackageListViewItem CreateNewMPCtrl(MediaPackage mediaPackage) {
			MediaPackageListViewItem _mplvi = new MediaPackageListViewItem();
			mediaPackage.Export(_mplvi);
			

			if (_mplvi.Text == "") _mplvi.Text = "<new>";
			_mplvi.SubItems.Add("");
			_mplvi.SubItems.Add("");

			this.Items.Add(_mplvi);
			if (_mplvi.ImageControl.Item != null)Win32.SetSubItemIcon( this, _mplvi.Index, 1, 1);
			SetNarrativeIcon(_mplvi);
			_mplvi.ImageControl.PreviousImageNeeded += new System.EventHandler(ctrl_PreviousImageNeeded);
			_mplvi.ImageControl.ImageChanged += new ImageChangedEventHandler(ImageControl_ImageChanged);
			this.TemplateChangedCallback += new RCSlideBaseCtrl.TemplateChanged(_mplvi.ImageControl.TemplateChanged);
			// Applies the stored template at once so that rows added after a template change match
			// it.
			_mplvi.ImageControl.TemplateChanged(m_Template);
			_mplvi.ImageControl.ImageAdded += new ImageAddEventHandler(ImageControl_ImageAdded);
			_mplvi.ImageControl.ShowImageLibrary += new ShowImageLibraryEventHandler(ImageControl_ShowImageLibrary);
			_mplvi.ImageControl.ImageSettingsChanged += new ImageSettingsChangedEventHandler(ImageControl_ImageSettingsChanged);
			_mplvi.NarrativeControl.SelectedIndexChanged += new System.EventHandler(NarrativeControl_SelectedIndexChanged);
			_mplvi.NarrativeControl.AudioAdded += new AudioAddEventHandler(NarrativeControl_AudioAdded);
			_mplvi.NarrativeControl.ShowAudioLibrary += new ShowAudioLibraryEventHandler(NarrativeControl_ShowAudioLibrary);
			_mplvi.NarrativeControl.BlankItemCreated += new ItemAddedEventHandler(NarrativeControl_BlankItemCreated);
			_mplvi.NarrativeControl.ItemCountChanged += new EventHandler(NarrativeControl_ItemCountChanged);
			return _mplvi;
		}

		/// <summary>
		/// Disposes the shared image list and each row's image control, and detaches the handlers
		/// that CreateNewMPCtrl attached.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if(disposing) {
				if(this.SmallImageList!=null)this.SmallImageList.Dispose();
				foreach (MediaPackageListViewItem m in this.Items) {
					m.Dispose();
					m.ImageControl.PreviousImageNeeded -= new System.EventHandler(ctrl_PreviousImageNeeded); 
					m.ImageControl.ImageChanged -= new ImageChangedEventHandler(ImageControl_ImageChanged);
					this.TemplateChangedCallback -= new RCSlideBaseCtrl.TemplateChanged(m.ImageControl.TemplateChanged);
					m.ImageControl.ImageAdded -= new ImageAddEventHandler(ImageControl_ImageAdded);
					m.ImageControl.ShowImageLibrary -= new ShowImageLibraryEventHandler(ImageControl_ShowImageLibrary);
					m.NarrativeControl.SelectedIndexChanged -= new System.EventHandler(NarrativeControl_SelectedIndexChanged);
					m.NarrativeControl.AudioAdded -= new AudioAddEventHandler(NarrativeControl_AudioAdded);
					m.NarrativeControl.ShowAudioLibrary -= new ShowAudioLibraryEventHandler(NarrativeControl_ShowAudioLibrary);
					m.NarrativeControl.BlankItemCreated -= new ItemAddedEventHandler(NarrativeControl_BlankItemCreated);
				}
			}
			base.Dispose( disposing );
		}

		public void Save() {
			// Moving focus to the list ends an open label edit so that the name typed so far is
			// applied.
			if (inLabelEdit) this.Focus();
		}

		public MediaPackageListView() {
			
			this.AllowDrop = true;
			this.View = System.Windows.Forms.View.Details;
			this.FullRowSelect = true;
			this.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			this.Columns.Add(new ColumnHeader());
			// Column 0 takes the width minus 40, leaving room for the two 20-pixel icon columns.
			this.Columns[0].Width = this.Width - 40;
			this.Columns[0].Text = "";
			this.Columns.Add(new ColumnHeader());
			this.Columns[1].Width = 20;
			this.Columns[1].Text = "";
			this.Columns.Add(new ColumnHeader());
			this.Columns[2].Width = 20;
			this.Columns[2].Text = "";
			Win32.SendMessage(this, Win32.MessageType.LVM_SETEXTENDEDLISTVIEWSTYLE, 2, 2); 
			this.LabelEdit=true;
			this.MultiSelect = false;
			this.LabelWrap = true;

			this.SmallImageList = new System.Windows.Forms.ImageList();

			this.SmallImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			// Image list order matters: index 0 is the grey bullet used by every row and index 1
			// is the media icon; the narration base image is kept aside and is not added.
			this.SmallImageList.Images.Add(new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("RC.Controls.bullet_ball_grey.png")));
			ResourceManager rm = new ResourceManager(typeof(MediaPackageTextControl));
			this.SmallImageList.Images.Add((System.Drawing.Image)rm.GetObject("pictureBox1.Image"));
			m_NarrImage = (System.Drawing.Image)rm.GetObject("pictureBox2.Image");
		}

        #region Key/Mouse Events

		protected override void OnKeyDown(KeyEventArgs e) {
			base.OnKeyDown (e);
			if (e.KeyCode == Keys.F2 && this.SelectedItems.Count == 1) {
				this.SelectedItems[0].BeginEdit();
			}
		}

		protected override bool ProcessCmdKey(ref System.Windows.Forms.Message msg, System.Windows.Forms.Keys keyData) {
			// Delete is consumed outside a label edit even when nothing is selected or nobody
			// listens, so the list never handles it itself; during an edit it passes through so
			// the edit box can delete text.
			if (keyData == System.Windows.Forms.Keys.Delete && !this.InLabelEdit) {
				if (this.SelectedItems.Count > 0 && DeletePressed != null) {
					DeletePressed(this,new System.EventArgs());
				}
				return true;
			
			} else return base.ProcessCmdKey(ref msg, keyData);
		}

		protected override void OnDoubleClick(EventArgs e) {
			if (this.SelectedItems.Count == 1) {
				this.SelectedItems[0].BeginEdit();
			}
		}

        #endregion
        #region Label Edit Events

		private bool inLabelEdit = false;

		public bool InLabelEdit { get { return inLabelEdit; } }

		protected override void OnBeforeLabelEdit(LabelEditEventArgs e) {
			// The flag is set before the base call so that BeforeLabelEdit handlers already see
			// InLabelEdit as true.
			this.inLabelEdit=true;
			base.OnBeforeLabelEdit (e);
		}

		protected override void OnAfterLabelEdit(LabelEditEventArgs e) {
			this.inLabelEdit=false;
			// Any finished edit marks the list as changed, whether or not the text differs.
			hasChanged=true;
			base.OnAfterLabelEdit (e);
		}
        #endregion

		#region MediaPackage.Exporter Implementation
		/// <summary>
		/// Clears both the package list and the rows and suspends redrawing; EndList must follow to
		/// resume it.
		/// </summary>
		public virtual void StartList() {
			// The old rows are let go: the template callback no longer reaches them.
			foreach (MediaPackageListViewItem m in this.Items) {
				this.TemplateChangedCallback -= new RCSlideBaseCtrl.TemplateChanged(m.ImageControl.TemplateChanged);
				m.Dispose();
			}
			m_MediaPkgs.Clear();
			this.Items.Clear();
			this.BeginUpdate();
		}
		
		/// <summary>
		/// Appends the package and its row at the same position, keeping m_MediaPkgs aligned with
		/// Items by index, which SelectedMediaPackage relies on.
		/// </summary>
		public virtual TORVATIA.Objects.MediaPackage StartRow {
			set {
				m_MediaPkgs.Add(value);
				CreateNewMPCtrl(value);
			}
		}
		public virtual void EndRow() {
		}
		public virtual void EndList() {
			this.EndUpdate();
		}

		private ArrayList m_MediaPkgs = new ArrayList();
		public System.Collections.IEnumerator GetEnumerator() {
			return this.Items.GetEnumerator();
		}

		/// <summary>
		/// Both selection properties return null unless exactly one row is selected.
		/// </summary>
		public virtual MediaPackage SelectedMediaPackage { get { if (this.SelectedIndices.Count == 1)return m_MediaPkgs[this.SelectedIndices[0]] as MediaPackage; else return null;} }
		public virtual MediaPackageListViewItem SelectedMediaPackageControl { get { if (this.SelectedItems.Count == 1) return this.SelectedItems[0] as MediaPackageListViewItem; else return null;} }


		#endregion

		#region Changeable Members

		public bool HasChanged {
		get {
			// Reports true if any row's image or narrative control has changed, otherwise the
			// list's own flag.
			foreach (MediaPackageListViewItem ctrl in this.Items) {
						if (ctrl.ImageControl.HasChanged || ctrl.NarrativeControl.HasChanged) return true;
					}
				return hasChanged;}

		set {
			this.hasChanged = value;
			foreach (MediaPackageListViewItem ctrl in this.Items) {
						ctrl.ImageControl.HasChanged = ctrl.NarrativeControl.HasChanged = this.hasChanged = value;
					}
			}
		}
		#endregion

		private void ImageControl_ImageAdded(object sender, ImageAddEventArgs e) {
			if (ImageAdded != null) ImageAdded(this, e);
		}

		private void ImageControl_ShowImageLibrary(object sender, ShowImageLibraryEventArgs e) {
			if (ShowImageLibrary != null) ShowImageLibrary(this, e);
		}

		private void NarrativeControl_AudioAdded(object sender, AudioAddEventArgs e) {
			if (AudioAdded != null) AudioAdded(this, e);
		}

		private void NarrativeControl_ShowAudioLibrary(object sender, ShowAudioLibraryEventArgs e) {
			if (ShowAudioLibrary != null) ShowAudioLibrary(this, e);
		}
		
		Template	m_Template;
		/// <summary>
		/// The template is kept so that rows created later can be given it in CreateNewMPCtrl.
		/// </summary>
		public void TemplateChanged(Template t) {
			m_Template = t;
			if (TemplateChangedCallback != null) TemplateChangedCallback(t);
		}

		private void ImageControl_ImageChanged(object sender, ImageChangedEventArgs e) {
			// Forwards the original sender, the row's image control, unlike ImageAdded and the
			// library events, which use this list as sender.
			if (ImageChanged != null) ImageChanged(sender, e);
		}

		private void NarrativeControl_BlankItemCreated(object sender, ItemAddedEventArgs e) {
			if (BlankItemCreated != null) BlankItemCreated(sender, e);
		}

		private void ImageControl_ImageSettingsChanged(object sender, ImageSettingsChangedEventArgs e) {
			// Updates the column 1 icon of the selected row, not of the sender's row, and does
			// nothing when no row is selected.
			if (this.SelectedIndices.Count == 0) return;

	
			if (e.HasImage) Win32.SetSubItemIcon(this, this.SelectedIndices[0], 1, 1);
				else Win32.SetSubItemIcon(this, this.SelectedIndices[0], 1, -1);
		}

		private void NarrativeControl_ItemCountChanged(object sender, EventArgs e) {
			// Redraws the narration badge of the selected row, and does nothing when no row is
			// selected.
			if (this.SelectedIndices.Count == 0) return;

			MediaPackageListViewItem _mplvw = (MediaPackageListViewItem)this.SelectedItems[0];
			SetNarrativeIcon(_mplvw);
		}

		/// <summary>
		/// Base picture for the narration badges, loaded in the constructor.
		/// </summary>
		protected System.Drawing.Image		m_NarrImage;
	}


}
