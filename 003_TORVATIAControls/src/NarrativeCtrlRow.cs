/*
 * One narrative row: a multiline text box with an audio control docked to the right. Audio stays
 * disabled until a file is selected, or until text exists and an MP3 or AAC encoder is present.
 * With no encoder, the row starts as a pause instead of text-to-speech. Dropped audio files go to
 * the audio control, and its events are relayed upward: text requests get the narrative text, type
 * changes are stored and raised again, and edits raise DataChanged.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using TORVATIA.Objects;
using DataRepeater;
using System.IO;
using RCAudioConversion;
using EldaVia.MediaLibrary;


namespace TORVATIA.Controls
{
	[ToolboxItem(false)]
	public class NarrativeCtrlRow : System.Windows.Forms.UserControl, Objects.Narrative.ExporterAll, Objects.Narrative.Exporter, Objects.Narrative.Importer, Changeable, DataRepeaterItem
	{
		#region Data

		private System.Windows.Forms.Panel panel1;
		private AudioCtrl audioCtrl1;
		private TextBoxModPaste txtNarrative;

		/// <summary>
		/// Private member variable
		/// </summary>
		private Audio m_Audio = new Audio();

		/// <summary>
		/// Starts as TTS. InitializeComponent switches it to Pause when no encoder exists, and
		/// audioCtrl1_AudioTypeChanged keeps it current after that.
		/// </summary>
		private AudioTypeChangedEventArgs.AudioType m_AudioType = AudioTypeChangedEventArgs.AudioType.TTS;
		#endregion

		#region Events

		public event Objects.AudioAddEventHandler AudioAdded;
		public event ShowAudioLibraryEventHandler ShowAudioLibrary;
		public event AudioTypeChangedEventHandler AudioTypeChanged;

		#endregion

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public NarrativeCtrlRow()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			this.txtNarrative.Enter += new EventHandler(this.txtNarrative_Enter);
			this.txtNarrative.TextChanged += new EventHandler(this.txtNarrative_TextChanged);
			this.audioCtrl1.TextNeeded += new EventHandler(this.audioCtrl1_TextNeeded);
			this.audioCtrl1.AudioAdded += new Objects.AudioAddEventHandler(this.audioCtrl1_AudioAdded);
			this.audioCtrl1.ShowAudioLibrary += new ShowAudioLibraryEventHandler(this.audioCtrl1_ShowAudioLibrary);
			this.audioCtrl1.Changed += new EventHandler(this.audioCtrl1_Changed);
			this.audioCtrl1.AudioTypeChanged += new AudioTypeChangedEventHandler(this.audioCtrl1_AudioTypeChanged);

			// Users may not assign audio until they have entered some narrative text
			this.audioCtrl1.Enabled = false;

			// Needed for the OnDragEnter and OnDragDrop overrides to receive drops.
			AllowDrop = true;
		}

		protected override void OnDragEnter(DragEventArgs drgevent)
		{
			base.OnDragEnter(drgevent);

			if(drgevent.Data.GetDataPresent(DataFormats.FileDrop, false))
			{
				// Any file drop is accepted while dragging; the audio type is checked only on
				// drop.
				drgevent.Effect = DragDropEffects.Copy | DragDropEffects.Move | DragDropEffects.Scroll;
			}
			else
			{
				drgevent.Effect = DragDropEffects.None;
			}
		}

		protected override void OnDragDrop(DragEventArgs drgevent)
		{
			base.OnDragDrop (drgevent);

			string[] fileList = (string[])drgevent.Data.GetData(DataFormats.FileDrop);
			// Only the first dropped file is used. An unsupported type shows an error and leaves
			// the audio unchanged.
			if (fileList.Length > 0)
			{
				string filename = fileList[0];
				if (MediaItem.IsSupportedAudio(filename))
				{
					this.Focus();
					audioCtrl1.SetAudioFile(filename);
				}
				else
				{
					MessageBox.Show(this, "The specified file is not a supported audio type.", "Invalid Audio File", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.panel1 = new System.Windows.Forms.Panel();
			this.audioCtrl1 = new TORVATIA.Controls.AudioCtrl();
			this.txtNarrative = new TORVATIA.Controls.TextBoxModPaste();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.audioCtrl1);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Right;
			this.panel1.Location = new System.Drawing.Point(629, 3);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(72, 74);
			this.panel1.TabIndex = 2;
			// 
			// audioCtrl1
			// 
			if(RCAudioConversion.RCAudioConversion.HasMP3Encoder || RCAudioConversion.RCAudioConversion.HasAACEncoder)
				this.audioCtrl1.AudioType = "SND_TEXTTOSPEECH";
			else
			{
				// disable TTS:
				this.audioCtrl1.Pause = "5";
				this.audioCtrl1.AudioType = "SND_NONE";
				m_AudioType = AudioTypeChangedEventArgs.AudioType.Pause;
			}
			this.audioCtrl1.FileBytes = null;
			this.audioCtrl1.FileExt = null;
			this.audioCtrl1.HasChanged = false;
			this.audioCtrl1.Item = null;
			this.audioCtrl1.Location = new System.Drawing.Point(0, 0);
			this.audioCtrl1.Name = "audioCtrl1";
			this.audioCtrl1.Size = new System.Drawing.Size(312, 120);
			this.audioCtrl1.TabIndex = 1;
			this.audioCtrl1.Voice = null;
			// 
			// txtNarrative
			// 
			this.txtNarrative.AcceptsReturn = true;
			this.txtNarrative.HasChanged = false;
			this.txtNarrative.Location = new System.Drawing.Point(8, 8);
			this.txtNarrative.Multiline = true;
			this.txtNarrative.Name = "txtNarrative";
			this.txtNarrative.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtNarrative.Size = new System.Drawing.Size(620, 64);
			this.txtNarrative.TabIndex = 0;
			this.txtNarrative.Text = "";
			// 
			// NarrativeCtrlRow
			// 
			this.Controls.Add(this.txtNarrative);
			this.Controls.Add(this.panel1);
			this.DockPadding.All = 3;
			this.Name = "NarrativeCtrlRow";
			this.Size = new System.Drawing.Size(704, 80);
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion

		private void txtNarrative_Enter(object sender, System.EventArgs e)
		{
			this.txtNarrative.SelectAll();
		}

		#region Narrative Getter Setters

		public AudioTypeChangedEventArgs.AudioType AudioType
		{
			get
			{
				return m_AudioType;
			}
		}

		public string NarrativeText
		{
			get
			{
				return this.txtNarrative.Text;
			}
			set
			{
				this.txtNarrative.Text = value;
			}
		}

		public Audio Audio 
		{
			get 
			{
				// Each read copies the audio control's current state into the same m_Audio object
				// before returning it.
				if (m_Audio != null) 
					m_Audio.Import(audioCtrl1);

				return m_Audio; 
			}
			set 
			{
				// After export, audio is enabled if a file is selected, or if there is text and an
				// encoder exists; otherwise the enabled state stays as it was.
				m_Audio = value;

				if (m_Audio != null) 
					m_Audio.Export(audioCtrl1);

				if (this.audioCtrl1.FileSelected || (this.txtNarrative.Text != "" && (RCAudioConversion.RCAudioConversion.HasMP3Encoder || RCAudioConversion.RCAudioConversion.HasAACEncoder)))
					this.audioCtrl1.Enabled = true;
			}
		}

		private void audioCtrl1_TextNeeded(object sender, System.EventArgs e)
		{
			AudioCtrl ac = sender as AudioCtrl;
			// Text-to-speech is given the current narrative text.
			ac.TextToSpeech(this.txtNarrative.Text);
		}

		#endregion
		
		#region Changeable Members

		public bool HasChanged
		{
			get 
			{ 
				return (audioCtrl1.HasChanged || txtNarrative.HasChanged); 
			}
			set 
			{ 
				audioCtrl1.HasChanged = txtNarrative.HasChanged = value; 
			}
		}

		#endregion 
	
		/// <summary>
		/// Occurs when item changes. Implements DataRepeaterItem.
		/// </summary>
		public event System.EventHandler DataChanged;

		private void txtNarrative_TextChanged(object sender, EventArgs e)
		{
			//If there is text then allow them to assign audio.
			if (this.audioCtrl1.FileSelected == false)
			{
				if (this.txtNarrative.Text != "" && (RCAudioConversion.RCAudioConversion.HasMP3Encoder || RCAudioConversion.RCAudioConversion.HasAACEncoder)) // Only enable TTS if we have an Encoder!
					this.audioCtrl1.Enabled = true;
				else
					this.audioCtrl1.Enabled = false;
			}

			//Cause data changed event
			if (DataChanged != null)
				DataChanged(this, new System.EventArgs());
		}

		private void audioCtrl1_AudioAdded(object sender, Objects.AudioAddEventArgs e)
		{
			// DataChanged is raised before AudioAdded is passed upward.
			if (DataChanged != null)
				DataChanged(this, new System.EventArgs());

			if (AudioAdded != null)
				AudioAdded(this, e);
		}

		private void audioCtrl1_ShowAudioLibrary(object sender, ShowAudioLibraryEventArgs e)
		{
			if (ShowAudioLibrary != null)
				ShowAudioLibrary(this, e);
		}

		private void audioCtrl1_Changed(object sender, System.EventArgs e)
		{
			if (DataChanged != null)
				DataChanged(this, new System.EventArgs());
		}

		private void audioCtrl1_AudioTypeChanged(object sender, AudioTypeChangedEventArgs e)
		{
			// Stored so the AudioType getter reports the latest type; the audio control, not this
			// row, is passed on as sender.
			m_AudioType = e.Type;

			if (AudioTypeChanged != null)
				AudioTypeChanged(sender, e);
		}
	}
}
