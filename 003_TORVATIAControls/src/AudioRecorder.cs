/*
 * Runs a modal dialog that records from the microphone and edits the recording through the
 * AudioSoundRecorder component. The button handlers start, stop, pause or play the sound, and the
 * component's events update the buttons, status text, progress bar and duration label. The
 * recording flag and the component's Status together decide what Pause and Play mean at any
 * moment. Crop and remove requests run asynchronously: buttons stay disabled until SoundEditDone
 * re-enables them and starts a new waveform analysis. On closing, the recorded memory is copied
 * out and encoded to MP3, or to AAC if no MP3 encoder exists. The resulting bytes, extension and
 * duration in seconds are then read by the caller through the importer properties.
 */
using System;
using System.Drawing;
using System.IO;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using AudioSoundRecorder;
using RCAudioConversion;
using DevComponents.DotNetBar;
using EldaVia.MediaLibrary;

namespace TORVATIA.Controls {
	/// <summary>
	/// The caller reads FileBytes, FileExt and Duration after the dialog closes; DialogResult tells
	/// it whether the user chose to keep the audio.
	/// </summary>
	public class AudioRecorder : MemoryForm, TORVATIA.RCOptionsMP3Exporter, EldaVia.MediaLibrary.DurationalMediaItem.Importer, EldaVia.MediaLibrary.MediaItem.Importer {

		/// <summary>
		/// True from a Record click until the matching Stop click, including while the recorder is
		/// paused; btnxPause_Click uses it to decide whether to pause or resume recording or
		/// playback.
		/// </summary>
		bool recording = false;

		private System.Windows.Forms.Label lblWaveform;
		private System.Windows.Forms.PictureBox picWaveEditor;
		private DevComponents.DotNetBar.ButtonX btnCropToSel;
		private DevComponents.DotNetBar.ButtonX btnRemoveSel;
		private string m_sTempOutput;
		private int m_iAACQuality;

		private DevComponents.DotNetBar.ButtonX btnxRecord;
		private DevComponents.DotNetBar.ButtonX btnxPlay;
		private DevComponents.DotNetBar.ButtonX btnxPause;
		private int m_iStereoRate;
		/// <summary>
		/// Whole seconds, set only in AudioRecorder_Closing.
		/// </summary>
		private ulong m_iDuration;
		private DevComponents.DotNetBar.ButtonX btnPlaySelection;
		private DevComponents.DotNetBar.DotNetBarManager dotNetBarManager1;
		private DevComponents.DotNetBar.DockSite dockSite1;
		private DevComponents.DotNetBar.DockSite dockSite2;
		private DevComponents.DotNetBar.DockSite dockSite3;
		private DevComponents.DotNetBar.DockSite dockSite4;
		private DevComponents.DotNetBar.DockSite dockSite5;
		private DevComponents.DotNetBar.DockSite dockSite6;
		private DevComponents.DotNetBar.DockSite dockSite7;
		private DevComponents.DotNetBar.DockSite dockSite8;
		private DevComponents.DotNetBar.Bar bar2;
		private DevComponents.DotNetBar.ProgressBarItem progStatus;
		private DevComponents.DotNetBar.LabelItem lblStatus;
		private DevComponents.DotNetBar.LabelItem lblDuration;
		private AudioSoundRecorder.AudioSoundRecorder audioSoundRecorder1;
		private System.ComponentModel.IContainer components;

		public AudioRecorder() {
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// init the recorder
			if (audioSoundRecorder1.InitRecorder(0, -1) != enumErrorCodes.Success) {
				MessageBox.Show(this, "EldaVia was unable to detect a Microphone on your system. You will not be able to use the Audio Recorder unless you have a Microphone.", "Microphone Not Found", MessageBoxButtons.OK, MessageBoxIcon.Error);

				//disable these
				btnPlaySelection.Enabled = false;
				btnRemoveSel.Enabled = false;
				btnCropToSel.Enabled = false;
				btnxPlay.Enabled = false;
				btnxRecord.Enabled = false;
			}

			// get the waveform display window
			audioSoundRecorder1.DisplayWaveform.Create(lblWaveform.Handle);
			audioSoundRecorder1.DisplayWaveform.Show(true);

			// get the wave analyzer
			audioSoundRecorder1.DisplayWaveformAnalyzer.Create(this.Handle, picWaveEditor.Left, picWaveEditor.Top, picWaveEditor.Width, picWaveEditor.Height);

			WAVEFORM_ANALYZER_SETTINGS st = new WAVEFORM_ANALYZER_SETTINGS();		
			// The settings are read first and written back so that only the rulers and bottom
			// scrollbar change and every other analyzer default is kept.
			audioSoundRecorder1.DisplayWaveformAnalyzer.GetGraphicalSettings(ref st);
			st.bRulerAmplitudeVisibleLeft = false;
			st.bRulerAmplitudeVisibleRight = false;
			st.bScrollbarVisibleBottom = false;
			audioSoundRecorder1.DisplayWaveformAnalyzer.SetGraphicalSettings(st);

			// events
			audioSoundRecorder1.WaveAnalysisStart += new AudioSoundRecorder.AudioSoundRecorder.EventHandler(audioSoundRecorder1_WaveAnalysisStart);
			audioSoundRecorder1.WaveAnalysisPerc += new AudioSoundRecorder.AudioSoundRecorder.WaveAnalysisPercEventHandler(audioSoundRecorder1_WaveAnalysisPerc);
			audioSoundRecorder1.WaveAnalysisStop += new AudioSoundRecorder.AudioSoundRecorder.WaveAnalysisStopEventHandler(audioSoundRecorder1_WaveAnalysisStop);
			audioSoundRecorder1.RecordingDuration += new AudioSoundRecorder.AudioSoundRecorder.RecordingDurationEventHandler(audioSoundRecorder1_RecordingDuration);
			audioSoundRecorder1.WaveAnalyzerSelectionChange += new AudioSoundRecorder.AudioSoundRecorder.WaveAnalyzerSelectionChangeEventHandler(audioSoundRecorder1_WaveAnalyzerSelectionChange);
			audioSoundRecorder1.SoundPlaybackDone += new AudioSoundRecorder.AudioSoundRecorder.EventHandler(audioSoundRecorder1_SoundPlaybackDone);
			audioSoundRecorder1.SoundEditDone += new AudioSoundRecorder.AudioSoundRecorder.SoundEditDoneEventHandler(audioSoundRecorder1_SoundEditDone);
			audioSoundRecorder1.DeviceChange += new AudioSoundRecorder.AudioSoundRecorder.EventHandler(audioSoundRecorder1_DeviceChange);
			RememberSize = false;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if (components != null)  {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Record toggles between start and stop; the button image and tooltip swap so that the
		/// same button acts as Stop while recording.
		/// </summary>
		private void btnxRecord_Click(object sender, System.EventArgs e) {
			if (recording) {//stop
				audioSoundRecorder1.Stop();
				// Analysis runs asynchronously and raises WaveAnalysisStart, WaveAnalysisPerc and
				// WaveAnalysisStop, which drive the status bar.
				this.audioSoundRecorder1.DisplayWaveformAnalyzer.AnalyzeFullSound();
				this.btnxRecord.Tooltip = "Record";
				// The old image is disposed before it is replaced so that each toggle does not
				// keep another bitmap alive; the resource names must match the embedded files.
				if ( this.btnxRecord.Image != null ) this.btnxRecord.Image.Dispose();
				this.btnxRecord.Image = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("RC.Controls.nav_plain_very_red.png"));
				this.btnxPlay.Enabled = true;
				this.btnxPause.Enabled = false;
				this.lblStatus.Text = "Idle";
			}
			else {
				m_sTempOutput = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
				audioSoundRecorder1.SetRecordingMode(enumRecordingModes.FromInputDevice);
				audioSoundRecorder1.StartFromInputDevice("");
				this.btnxPause.Enabled = true;
				this.btnxPlay.Enabled = false;
				this.btnxRecord.Tooltip = "Stop";
				if ( this.btnxRecord.Image != null ) this.btnxRecord.Image.Dispose();
				this.btnxRecord.Image = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("RC.Controls.media_stop_small.png"));
				this.lblStatus.Text = "Recording";
			}

			// The flag is flipped only after the branch, so the branch always sees the state from
			// before the click.
			recording = !recording;
		}

		/// <summary>
		/// While recording, Record is disabled during a pause so the recording can only be stopped
		/// after Resume; during playback, Play is disabled while paused.
		/// </summary>
		private void btnxPause_Click(object sender, System.EventArgs e) {
			if (recording) {//stop and resume
				if (audioSoundRecorder1.Status == enumRecorderStates.RecorderPaused) {//resume
					this.btnxRecord.Enabled = true;
					audioSoundRecorder1.Resume();
				}
				else {//pause
					this.btnxRecord.Enabled = false;
					audioSoundRecorder1.Pause();
				}
			}
			else {//play and pause
				if (audioSoundRecorder1.Status == enumRecorderStates.PlayerPaused) {//resume
					this.audioSoundRecorder1.RecordedSound.Resume();
					this.btnxPlay.Enabled = true;
				}
				else {//pause
					this.btnxPlay.Enabled = false;
					this.audioSoundRecorder1.RecordedSound.Pause();
				}
			}
		}

		/// <summary>
		/// The component's Status decides the toggle; any state other than Playing starts playback
		/// of the whole sound from the beginning.
		/// </summary>
		private void btnxPlay_Click(object sender, System.EventArgs e) {
			if (audioSoundRecorder1.Status == enumRecorderStates.Playing) {//stop the playback
				if ( this.btnxPlay.Image != null ) this.btnxPlay.Image.Dispose();
				this.btnxPlay.Image = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("RC.Controls.media_play_small.png"));
				this.btnxPlay.Tooltip = "Play";
				this.audioSoundRecorder1.RecordedSound.Stop();
				this.lblStatus.Text = "Idle";
				this.btnxRecord.Enabled = true;
				this.btnxPause.Enabled = false;
				bool selectionAvail = false;
				int posInMsBegin=0, posInMsEnd=0;
				audioSoundRecorder1.DisplayWaveformAnalyzer.GetSelection(ref selectionAvail, ref posInMsBegin, ref posInMsEnd);
				// Play Selection returns only for a real range: a selection of 1200 to 1200 ms is
				// a click and leaves the button disabled.
				this.btnPlaySelection.Enabled  = selectionAvail && posInMsBegin!=posInMsEnd; 
		}
			else {//play
				if ( this.btnxPlay.Image != null ) this.btnxPlay.Image.Dispose();
				this.btnxPlay.Image = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("RC.Controls.media_stop_small.png"));
				this.btnxPlay.Tooltip = "Stop";
				this.audioSoundRecorder1.RecordedSound.Play();
				this.lblStatus.Text = "Playing";
				this.btnxRecord.Enabled = false;
				this.btnxPause.Enabled = true;
				this.btnPlaySelection.Enabled = false;
			}
		}

		private void AudioRecorder_Closing(object sender, System.ComponentModel.CancelEventArgs e) {
			// The prompt appears only when there is recorded sound or a recording is running or
			// paused; otherwise the dialog closes with no bytes set.
			if (audioSoundRecorder1.RecordedSound.GetDuration() > 0 ||
					audioSoundRecorder1.Status == enumRecorderStates.Recording ||
            		audioSoundRecorder1.Status == enumRecorderStates.RecorderPaused) {
				
				// stop recording
				audioSoundRecorder1.RecordedSound.Stop(); 
				// Both playback and recording are stopped first so that the memory copied below is
				// complete and no longer changing.
				audioSoundRecorder1.Stop(); 

				DialogResult keep = MessageBox.Show(this, "Would you like to save this new audio file and use it for the current narrative?","Are you sure?",MessageBoxButtons.YesNoCancel,MessageBoxIcon.Question);
				if (keep == DialogResult.Cancel) {
					// Cancel keeps the dialog open and leaves all results unchanged.
					e.Cancel = true;
					return;
				}
				else if (keep == DialogResult.Yes)
					DialogResult = DialogResult.OK;
				else if (keep == DialogResult.No)
					DialogResult = DialogResult.Cancel;

				// make new recorded sound
				byte[] tempBytes = new byte[audioSoundRecorder1.RecordedSound.GetMemorySize()];
				// The recorded sound's unmanaged buffer is copied into a managed array of the same
				// size, which then serves as the WAV input for either encoder.
				Marshal.Copy(audioSoundRecorder1.RecordedSound.GetMemoryPtr(), tempBytes, 0, audioSoundRecorder1.RecordedSound.GetMemorySize());

				// convert
				bool bMP3;
				// MP3 is preferred. AAC is tried only when no MP3 encoder is present, and if
				// neither exists, m_FileBytes and m_sFileExt keep their earlier values, which are
				// null on a first close.
				bMP3 = RCAudioConversion.RCAudioConversion.HasMP3Encoder;

				if(bMP3)
				{
					MemoryStream memStream=new MemoryStream();
					RCAudioConversion.RCAudioConversion rcac=new RCAudioConversion.RCAudioConversion();
					rcac.ConvertWavToMP3(tempBytes, memStream, false);
					m_FileBytes = memStream.ToArray();
					m_sFileExt  = "mp3";
				}
				else
				{
					bool bAAC = RCAudioConversion.RCAudioConversion.HasAACEncoder;					
					if(bAAC)
					{
						// The AAC exporter runs as its own modal dialog over this one, and
						// EncodedFile is read only after it closes.
						AudioExporter.AudioExporter f = new AudioExporter.AudioExporter();
						f.InputFile = tempBytes;
						f.ShowDialog(this);
						m_FileBytes = f.EncodedFile;
						f.Dispose();
						m_sFileExt  = "m4a";
					}
				}

				// Integer division by 1000 drops the remainder: 12750 becomes 12.
				m_iDuration = ((ulong)audioSoundRecorder1.RecordedSound.GetDuration()) / 1000;
			}
		}

		

		#region RCOptionsMP3Exporter

		public int MP3StereoRate
		{
			// The value is stored here.
			set{ m_iStereoRate = value;}
		}

		public int MP3MonoRate
		{
			// The value is accepted and discarded.
			set{}
		}

		public int AACQuality
		{
			set{ m_iAACQuality = value;}
		}

			#endregion
		#region Importer

		/// <summary>
		/// Both fields stay null until AudioRecorder_Closing encodes the sound.
		/// </summary>
		private byte[] m_FileBytes;
		private string m_sFileExt;

		public byte[] FileBytes
		{
			get{return m_FileBytes;}
		}

		public string ID
		{
			// This importer supplies no ID or file name, only the bytes, extension, type and
			// duration.
			get{return null;}
		}

		public string FileName
		{
			get{return null;}
		}

		public string Type
		{
			// Always the name of the audio media type.
			get{return EldaVia.MediaLibrary.MediaItem.MediaType.Audio.ToString();}
		}

		public string FileExt
		{
			get{return m_sFileExt;}
		}

		public ulong Duration
		{
			get{return m_iDuration;}
		}

		#endregion


		#region Designer Generated Code
		/// <summary>
		/// Places the transport and edit buttons in one row and the status bar in the bottom dock
		/// site, and sets the recorder to PCM WAV encoding with a silence threshold of zero.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(AudioRecorder));
			this.btnxRecord = new DevComponents.DotNetBar.ButtonX();
			this.btnxPlay = new DevComponents.DotNetBar.ButtonX();
			this.btnxPause = new DevComponents.DotNetBar.ButtonX();
			this.btnPlaySelection = new DevComponents.DotNetBar.ButtonX();
			this.lblWaveform = new System.Windows.Forms.Label();
			this.picWaveEditor = new System.Windows.Forms.PictureBox();
			this.dotNetBarManager1 = new DevComponents.DotNetBar.DotNetBarManager(this.components);
			this.dockSite4 = new DevComponents.DotNetBar.DockSite();
			this.dockSite1 = new DevComponents.DotNetBar.DockSite();
			this.dockSite2 = new DevComponents.DotNetBar.DockSite();
			this.dockSite8 = new DevComponents.DotNetBar.DockSite();
			this.bar2 = new DevComponents.DotNetBar.Bar();
			this.lblStatus = new DevComponents.DotNetBar.LabelItem();
			this.progStatus = new DevComponents.DotNetBar.ProgressBarItem();
			this.lblDuration = new DevComponents.DotNetBar.LabelItem();
			this.dockSite5 = new DevComponents.DotNetBar.DockSite();
			this.dockSite6 = new DevComponents.DotNetBar.DockSite();
			this.dockSite7 = new DevComponents.DotNetBar.DockSite();
			this.dockSite3 = new DevComponents.DotNetBar.DockSite();
			this.audioSoundRecorder1 = new AudioSoundRecorder.AudioSoundRecorder();
			this.btnCropToSel = new DevComponents.DotNetBar.ButtonX();
			this.btnRemoveSel = new DevComponents.DotNetBar.ButtonX();
			this.dockSite8.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.bar2)).BeginInit();
			this.SuspendLayout();
			// 
			// btnxRecord
			// 
			this.btnxRecord.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.btnxRecord.Image = ((System.Drawing.Image)(resources.GetObject("btnxRecord.Image")));
			this.btnxRecord.Location = new System.Drawing.Point(181, 232);
			this.btnxRecord.Name = "btnxRecord";
			this.btnxRecord.Size = new System.Drawing.Size(56, 32);
			this.btnxRecord.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2003;
			this.btnxRecord.TabIndex = 1;
			this.btnxRecord.ThemeAware = true;
			this.btnxRecord.Tooltip = "Record";
			this.btnxRecord.Click += new System.EventHandler(this.btnxRecord_Click);
			// 
			// btnxPlay
			// 
			this.btnxPlay.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.btnxPlay.Enabled = false;
			this.btnxPlay.Image = ((System.Drawing.Image)(resources.GetObject("btnxPlay.Image")));
			this.btnxPlay.Location = new System.Drawing.Point(13, 232);
			this.btnxPlay.Name = "btnxPlay";
			this.btnxPlay.Size = new System.Drawing.Size(56, 32);
			this.btnxPlay.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2003;
			this.btnxPlay.TabIndex = 2;
			this.btnxPlay.ThemeAware = true;
			this.btnxPlay.Tooltip = "Play";
			this.btnxPlay.Click += new System.EventHandler(this.btnxPlay_Click);
			// 
			// btnxPause
			// 
			this.btnxPause.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.btnxPause.Enabled = false;
			this.btnxPause.Image = ((System.Drawing.Image)(resources.GetObject("btnxPause.Image")));
			this.btnxPause.Location = new System.Drawing.Point(125, 232);
			this.btnxPause.Name = "btnxPause";
			this.btnxPause.Size = new System.Drawing.Size(56, 32);
			this.btnxPause.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2003;
			this.btnxPause.TabIndex = 3;
			this.btnxPause.ThemeAware = true;
			this.btnxPause.Tooltip = "Pause";
			this.btnxPause.Click += new System.EventHandler(this.btnxPause_Click);
			// 
			// btnPlaySelection
			// 
			this.btnPlaySelection.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.btnPlaySelection.Enabled = false;
			this.btnPlaySelection.Image = ((System.Drawing.Image)(resources.GetObject("btnPlaySelection.Image")));
			this.btnPlaySelection.Location = new System.Drawing.Point(69, 232);
			this.btnPlaySelection.Name = "btnPlaySelection";
			this.btnPlaySelection.Size = new System.Drawing.Size(56, 32);
			this.btnPlaySelection.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2003;
			this.btnPlaySelection.TabIndex = 4;
			this.btnPlaySelection.ThemeAware = true;
			this.btnPlaySelection.Tooltip = "Play Selection";
			this.btnPlaySelection.Click += new System.EventHandler(this.btnPlaySelection_Click);
			// 
			// lblWaveform
			// 
			this.lblWaveform.BackColor = System.Drawing.Color.Black;
			this.lblWaveform.Location = new System.Drawing.Point(8, 160);
			this.lblWaveform.Name = "lblWaveform";
			this.lblWaveform.Size = new System.Drawing.Size(344, 64);
			this.lblWaveform.TabIndex = 5;
			// 
			// picWaveEditor
			// 
			this.picWaveEditor.BackColor = System.Drawing.Color.Black;
			this.picWaveEditor.Location = new System.Drawing.Point(8, 8);
			this.picWaveEditor.Name = "picWaveEditor";
			this.picWaveEditor.Size = new System.Drawing.Size(344, 144);
			this.picWaveEditor.TabIndex = 6;
			this.picWaveEditor.TabStop = false;
			this.picWaveEditor.Visible = false;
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
			this.dotNetBarManager1.BottomDockSite = this.dockSite4;
			this.dotNetBarManager1.DefinitionName = "";
			this.dotNetBarManager1.EnableFullSizeDock = false;
			this.dotNetBarManager1.LeftDockSite = this.dockSite1;
			this.dotNetBarManager1.LicenseKey = "YOUR-DOTNETBAR-LICENSE-KEY";
			this.dotNetBarManager1.ParentForm = this;
			this.dotNetBarManager1.RightDockSite = this.dockSite2;
			this.dotNetBarManager1.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2003;
			this.dotNetBarManager1.ToolbarBottomDockSite = this.dockSite8;
			this.dotNetBarManager1.ToolbarLeftDockSite = this.dockSite5;
			this.dotNetBarManager1.ToolbarRightDockSite = this.dockSite6;
			this.dotNetBarManager1.ToolbarTopDockSite = this.dockSite7;
			this.dotNetBarManager1.TopDockSite = this.dockSite3;
			// 
			// dockSite4
			// 
			this.dockSite4.AccessibleRole = System.Windows.Forms.AccessibleRole.Window;
			this.dockSite4.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.dockSite4.DocumentDockContainer = new DevComponents.DotNetBar.DocumentDockContainer();
			this.dockSite4.Location = new System.Drawing.Point(0, 268);
			this.dockSite4.Name = "dockSite4";
			this.dockSite4.Size = new System.Drawing.Size(362, 0);
			this.dockSite4.TabIndex = 10;
			this.dockSite4.TabStop = false;
			// 
			// dockSite1
			// 
			this.dockSite1.AccessibleRole = System.Windows.Forms.AccessibleRole.Window;
			this.dockSite1.Dock = System.Windows.Forms.DockStyle.Left;
			this.dockSite1.DocumentDockContainer = new DevComponents.DotNetBar.DocumentDockContainer();
			this.dockSite1.Location = new System.Drawing.Point(0, 0);
			this.dockSite1.Name = "dockSite1";
			this.dockSite1.Size = new System.Drawing.Size(0, 268);
			this.dockSite1.TabIndex = 7;
			this.dockSite1.TabStop = false;
			// 
			// dockSite2
			// 
			this.dockSite2.AccessibleRole = System.Windows.Forms.AccessibleRole.Window;
			this.dockSite2.Dock = System.Windows.Forms.DockStyle.Right;
			this.dockSite2.DocumentDockContainer = new DevComponents.DotNetBar.DocumentDockContainer();
			this.dockSite2.Location = new System.Drawing.Point(362, 0);
			this.dockSite2.Name = "dockSite2";
			this.dockSite2.Size = new System.Drawing.Size(0, 268);
			this.dockSite2.TabIndex = 8;
			this.dockSite2.TabStop = false;
			// 
			// dockSite8
			// 
			this.dockSite8.AccessibleRole = System.Windows.Forms.AccessibleRole.Window;
			this.dockSite8.Controls.Add(this.bar2);
			this.dockSite8.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.dockSite8.Location = new System.Drawing.Point(0, 268);
			this.dockSite8.Name = "dockSite8";
			this.dockSite8.Size = new System.Drawing.Size(362, 20);
			this.dockSite8.TabIndex = 14;
			this.dockSite8.TabStop = false;
			// 
			// bar2
			// 
			this.bar2.AccessibleDescription = "bar2 (bar2)";
			this.bar2.AccessibleName = "bar2";
			this.bar2.AccessibleRole = System.Windows.Forms.AccessibleRole.ToolBar;
			this.bar2.BarType = DevComponents.DotNetBar.eBarType.StatusBar;
			this.bar2.DockSide = DevComponents.DotNetBar.eDockSide.Bottom;
			this.bar2.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
																																					this.lblStatus,
																																					this.progStatus,
																																					this.lblDuration});
			this.bar2.ItemSpacing = 2;
			this.bar2.Location = new System.Drawing.Point(0, 0);
			this.bar2.Name = "bar2";
			this.bar2.Size = new System.Drawing.Size(362, 19);
			this.bar2.Stretch = true;
			this.bar2.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2003;
			this.bar2.TabIndex = 0;
			this.bar2.TabStop = false;
			this.bar2.Text = "bar2";
			// 
			// lblStatus
			// 
			this.lblStatus.BorderType = DevComponents.DotNetBar.eBorderType.SingleLine;
			this.lblStatus.Name = "lblStatus";
			this.lblStatus.PaddingLeft = 2;
			this.lblStatus.SingleLineColor = System.Drawing.Color.FromArgb(((System.Byte)(59)), ((System.Byte)(97)), ((System.Byte)(156)));
			this.lblStatus.Text = "Idle";
			this.lblStatus.Width = 100;
			// 
			// progStatus
			// 
			this.progStatus.ChunkGradientAngle = 0F;
			this.progStatus.MenuVisibility = DevComponents.DotNetBar.eMenuVisibility.VisibleAlways;
			this.progStatus.Name = "progStatus";
			this.progStatus.RecentlyUsed = false;
			this.progStatus.Width = 85;
			// 
			// lblDuration
			// 
			this.lblDuration.BorderType = DevComponents.DotNetBar.eBorderType.SingleLine;
			this.lblDuration.Name = "lblDuration";
			this.lblDuration.PaddingLeft = 2;
			this.lblDuration.SingleLineColor = System.Drawing.Color.FromArgb(((System.Byte)(59)), ((System.Byte)(97)), ((System.Byte)(156)));
			this.lblDuration.Stretch = true;
			this.lblDuration.Width = 75;
			// 
			// dockSite5
			// 
			this.dockSite5.AccessibleRole = System.Windows.Forms.AccessibleRole.Window;
			this.dockSite5.Dock = System.Windows.Forms.DockStyle.Left;
			this.dockSite5.Location = new System.Drawing.Point(0, 0);
			this.dockSite5.Name = "dockSite5";
			this.dockSite5.Size = new System.Drawing.Size(0, 268);
			this.dockSite5.TabIndex = 11;
			this.dockSite5.TabStop = false;
			// 
			// dockSite6
			// 
			this.dockSite6.AccessibleRole = System.Windows.Forms.AccessibleRole.Window;
			this.dockSite6.Dock = System.Windows.Forms.DockStyle.Right;
			this.dockSite6.Location = new System.Drawing.Point(362, 0);
			this.dockSite6.Name = "dockSite6";
			this.dockSite6.Size = new System.Drawing.Size(0, 268);
			this.dockSite6.TabIndex = 12;
			this.dockSite6.TabStop = false;
			// 
			// dockSite7
			// 
			this.dockSite7.AccessibleRole = System.Windows.Forms.AccessibleRole.Window;
			this.dockSite7.Dock = System.Windows.Forms.DockStyle.Top;
			this.dockSite7.Location = new System.Drawing.Point(0, 0);
			this.dockSite7.Name = "dockSite7";
			this.dockSite7.Size = new System.Drawing.Size(362, 0);
			this.dockSite7.TabIndex = 13;
			this.dockSite7.TabStop = false;
			// 
			// dockSite3
			// 
			this.dockSite3.AccessibleRole = System.Windows.Forms.AccessibleRole.Window;
			this.dockSite3.Dock = System.Windows.Forms.DockStyle.Top;
			this.dockSite3.DocumentDockContainer = new DevComponents.DotNetBar.DocumentDockContainer();
			this.dockSite3.Location = new System.Drawing.Point(0, 0);
			this.dockSite3.Name = "dockSite3";
			this.dockSite3.Size = new System.Drawing.Size(362, 0);
			this.dockSite3.TabIndex = 9;
			this.dockSite3.TabStop = false;
			// 
			// audioSoundRecorder1
			// 
			this.audioSoundRecorder1.EncodeFormats.WAV.EncodeMode = AudioSoundRecorder.enumWavEncodeModes.PCM;
			this.audioSoundRecorder1.Location = new System.Drawing.Point(0, 0);
			this.audioSoundRecorder1.Name = "audioSoundRecorder1";
			this.audioSoundRecorder1.SilenceThreshold = ((short)(0));
			this.audioSoundRecorder1.Size = new System.Drawing.Size(48, 48);
			this.audioSoundRecorder1.TabIndex = 15;
			// 
			// btnCropToSel
			// 
			this.btnCropToSel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.btnCropToSel.Enabled = false;
			this.btnCropToSel.Image = ((System.Drawing.Image)(resources.GetObject("btnCropToSel.Image")));
			this.btnCropToSel.Location = new System.Drawing.Point(237, 232);
			this.btnCropToSel.Name = "btnCropToSel";
			this.btnCropToSel.Size = new System.Drawing.Size(56, 32);
			this.btnCropToSel.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2003;
			this.btnCropToSel.TabIndex = 16;
			this.btnCropToSel.ThemeAware = true;
			this.btnCropToSel.Tooltip = "Crop to Selection";
			this.btnCropToSel.Click += new System.EventHandler(this.btnCropToSel_Click);
			// 
			// btnRemoveSel
			// 
			this.btnRemoveSel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.btnRemoveSel.Enabled = false;
			this.btnRemoveSel.Image = ((System.Drawing.Image)(resources.GetObject("btnRemoveSel.Image")));
			this.btnRemoveSel.Location = new System.Drawing.Point(293, 232);
			this.btnRemoveSel.Name = "btnRemoveSel";
			this.btnRemoveSel.Size = new System.Drawing.Size(56, 32);
			this.btnRemoveSel.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2003;
			this.btnRemoveSel.TabIndex = 17;
			this.btnRemoveSel.ThemeAware = true;
			this.btnRemoveSel.Tooltip = "Remove Selection";
			this.btnRemoveSel.Click += new System.EventHandler(this.btnRemoveSel_Click);
			// 
			// AudioRecorder
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(362, 288);
			this.Controls.Add(this.btnRemoveSel);
			this.Controls.Add(this.btnCropToSel);
			this.Controls.Add(this.audioSoundRecorder1);
			this.Controls.Add(this.picWaveEditor);
			this.Controls.Add(this.lblWaveform);
			this.Controls.Add(this.btnPlaySelection);
			this.Controls.Add(this.btnxPause);
			this.Controls.Add(this.btnxPlay);
			this.Controls.Add(this.btnxRecord);
			this.Controls.Add(this.dockSite1);
			this.Controls.Add(this.dockSite2);
			this.Controls.Add(this.dockSite3);
			this.Controls.Add(this.dockSite4);
			this.Controls.Add(this.dockSite5);
			this.Controls.Add(this.dockSite6);
			this.Controls.Add(this.dockSite7);
			this.Controls.Add(this.dockSite8);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AudioRecorder";
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Audio Recorder";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.AudioRecorder_Closing);
			this.dockSite8.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.bar2)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		#region WaveEditorStuff
		private void audioSoundRecorder1_WaveAnalysisStart(object sender, System.EventArgs e) {
			this.lblStatus.Text = "Analyzing Waveform";
		}

		private void audioSoundRecorder1_WaveAnalysisPerc(object sender, WaveAnalysisPercEventArgs e) {
			// Shows analysis progress by casting the component's percentage to an int for the
			// progress bar.
			this.progStatus.Value = (int)e.nPercentage;
		}

		private void audioSoundRecorder1_WaveAnalysisStop(object sender, WaveAnalysisStopEventArgs e) {
			this.progStatus.Value = 0;
			this.lblStatus.Text = "Idle";
			// Clears the recording time that audioSoundRecorder1_RecordingDuration wrote during
			// recording.
			this.lblDuration.Text = "";

			// zoom out the display range of the wave analyzer
			this.audioSoundRecorder1.DisplayWaveformAnalyzer.SetDisplayRange(0, -1);
		}

		private void audioSoundRecorder1_RecordingDuration(object sender, RecordingDurationEventArgs e) {

			// A TimeSpan tick is 100 ns, so milliseconds times 10000 gives ticks: 65500 ms becomes
			// 655000000 ticks and displays as 00:01:05.5000000.
			TimeSpan ts = new TimeSpan(((long)e.nDuration)*TimeSpan.TicksPerMillisecond);

			this.lblDuration.Text = ts.ToString();
		}

		private void audioSoundRecorder1_WaveAnalyzerSelectionChange(object sender, WaveAnalyzerSelectionChangeEventArgs e) {

			// The three selection buttons are enabled only for a non-empty range; an empty or
			// collapsed selection disables all three.
			if (e.bSelectionAvailable && e.nBeginPosInMs != e.nEndPosInMs) {
				this.btnPlaySelection.Enabled = true;
				this.btnCropToSel.Enabled = true;
				this.btnRemoveSel.Enabled = true;
			}
			else {
				this.btnPlaySelection.Enabled = false;
				this.btnCropToSel.Enabled = false;
				this.btnRemoveSel.Enabled = false;
			}
		}

		private void btnPlaySelection_Click(object sender, System.EventArgs e) {
			// playback currently selected range
			bool selectionExists = false;
			int posBegin=0, posEnd=0;
			this.audioSoundRecorder1.DisplayWaveformAnalyzer.GetSelection(ref selectionExists, ref posBegin, ref posEnd);
			// With no selection, the click does nothing. Otherwise Play shows the stop image, so a
			// second click on it stops through the Status Playing branch of btnxPlay_Click.
			if (selectionExists) {
				this.audioSoundRecorder1.RecordedSound.PlayRange(posBegin, posEnd);
				this.lblStatus.Text = "Playing";
				this.btnxRecord.Enabled = false;
				this.btnxPause.Enabled = true;
				this.btnPlaySelection.Enabled = false;
				// change the button display to "stop"
				if ( this.btnxPlay.Image != null ) this.btnxPlay.Image.Dispose();
				this.btnxPlay.Image = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("RC.Controls.media_stop_small.png"));
				this.btnxPlay.Tooltip = "Stop";
			}
		}

		/// <summary>
		/// Restores the same idle controls as a manual stop in btnxPlay_Click; changes to one
		/// should be copied to the other.
		/// </summary>
		private void audioSoundRecorder1_SoundPlaybackDone(object sender, System.EventArgs e) {
			this.lblStatus.Text = "Idle";
			this.btnxPlay.Tooltip = "Play";
			if ( this.btnxPlay.Image != null ) this.btnxPlay.Image.Dispose();
			this.btnxPlay.Image = new Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("RC.Controls.media_play_small.png"));
			this.btnxPause.Enabled = false;
			this.btnxRecord.Enabled = true;
			bool selectionAvail = false;
			int posInMsBegin=0, posInMsEnd=0;
			audioSoundRecorder1.DisplayWaveformAnalyzer.GetSelection(ref selectionAvail, ref posInMsBegin, ref posInMsEnd);
			this.btnPlaySelection.Enabled  = selectionAvail && posInMsBegin!=posInMsEnd; 
		}

		private void btnCropToSel_Click(object sender, System.EventArgs e) {
			bool selectionAvail = false;
			int posInMsBegin=0, posInMsEnd=0;
			audioSoundRecorder1.DisplayWaveformAnalyzer.GetSelection(ref selectionAvail, ref posInMsBegin, ref posInMsEnd);
			// Disabling every button prevents playback, recording or a second edit while the
			// asynchronous edit runs, and audioSoundRecorder1_SoundEditDone re-enables them.
			if(!selectionAvail) return;

			// edit disable buttons
			this.lblStatus.Text = "Editting Sound";
			this.btnPlaySelection.Enabled = false;
			this.btnxPause.Enabled = false;
			this.btnRemoveSel.Enabled = false;
			this.btnCropToSel.Enabled = false;
			this.btnxPlay.Enabled = false;
			this.btnxRecord.Enabled = false;

			// edit sound
			this.audioSoundRecorder1.RecordedSound.RequestReduceToRange(posInMsBegin, posInMsEnd);

			// clear selection
			audioSoundRecorder1.DisplayWaveformAnalyzer.SetSelection(false, 0, 0);
		}

		private void btnRemoveSel_Click(object sender, System.EventArgs e) {
			bool selectionAvail = false;
			int posInMsBegin=0, posInMsEnd=0;
			audioSoundRecorder1.DisplayWaveformAnalyzer.GetSelection(ref selectionAvail, ref posInMsBegin, ref posInMsEnd);
			if(!selectionAvail) return;

			// edit disable buttons
			this.lblStatus.Text = "Editting Sound";
			this.btnPlaySelection.Enabled = false;
			this.btnxPause.Enabled = false;
			this.btnRemoveSel.Enabled = false;
			this.btnCropToSel.Enabled = false;
			this.btnxPlay.Enabled = false;
			this.btnxRecord.Enabled = false;

			// edit sound
			this.audioSoundRecorder1.RecordedSound.RequestDeleteRange(posInMsBegin, posInMsEnd);

			// clear selection
			audioSoundRecorder1.DisplayWaveformAnalyzer.SetSelection(false, 0, 0);
		}

		/// <summary>
		/// Selection buttons stay off because the edit handlers cleared the selection; the new
		/// analysis redraws the edited sound and raises the analysis events again.
		/// </summary>
		private void audioSoundRecorder1_SoundEditDone(object sender, SoundEditDoneEventArgs e) {
			this.btnPlaySelection.Enabled = false;
			this.btnRemoveSel.Enabled = false;
			this.btnCropToSel.Enabled = false;
			this.btnxPlay.Enabled = true;
			this.btnxRecord.Enabled = true;

			// reanalyze
			audioSoundRecorder1.DisplayWaveformAnalyzer.AnalyzeFullSound();
		}

		#endregion

		#region Button Handling

		/// <summary>
		/// Enables and disables buttons according to the current state of the controller.
		/// </summary>
		private void SetButtonState(enumRecorderStates state) {
			// check if selection is available
			bool selectionAvail = false;
			int posInMsBegin=0, posInMsEnd=0;
			audioSoundRecorder1.DisplayWaveformAnalyzer.GetSelection(ref selectionAvail, ref posInMsBegin, ref posInMsEnd);

			// Buttons change only for the two paused states; every other state leaves them as they
			// are.
			switch (state) {
				case enumRecorderStates.SoundIdle:
					break;
				case enumRecorderStates.Recording:
					break;
				case enumRecorderStates.RecorderPaused:
					this.btnxRecord.Enabled = true;
					this.btnxPlay.Enabled = false;
					break;
				case enumRecorderStates.PlayerPaused:
					this.btnxPlay.Enabled = true;
					this.btnPlaySelection.Enabled = false;
					break;
				case enumRecorderStates.Playing:
					break;
			}
		}
		#endregion

		private void audioSoundRecorder1_DeviceChange(object sender, System.EventArgs e) {
			// Reinitializes after a device change. On success, Record becomes the only enabled
			// button, so a dialog that found no microphone at startup becomes usable; on failure,
			// Record is disabled.
			if (this.audioSoundRecorder1.InitRecorder(0, -1) == enumErrorCodes.Success) {
				//disable these
				this.btnPlaySelection.Enabled = false;
				this.btnRemoveSel.Enabled = false;
				this.btnCropToSel.Enabled = false;
				this.btnxPlay.Enabled = false;
				this.btnxRecord.Enabled = true;
			}
			else {
				this.btnxRecord.Enabled = false;
			}
		}
	}
}
