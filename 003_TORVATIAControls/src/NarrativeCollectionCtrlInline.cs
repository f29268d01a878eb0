/*
 * Shows NarrativeCtrlRow items as a scrolling list, each row held in a DataRepeaterPanel with an
 * icon and tooltip for the row's audio kind. Rows arrive either through StartList and StartRow or
 * as blank items the base repeater creates; both paths subscribe to the row's audio events.
 * Audio-added and audio-library requests from rows are raised again with this list as sender.
 * Audio-type changes update the panel at SelectedIndex, and change tracking combines the
 * repeater's own flag with each row's flag.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Reflection;
using System.IO;

using TORVATIA.Objects;
using DataRepeater;

namespace TORVATIA.Controls
{
	public class NarrativeCollectionCtrlInline : DataRepeater.DataRepeater, Objects.NarrativeCollection.Exporter, IEnumerable, Changeable
	{
		#region Events

		public event Objects.AudioAddEventHandler AudioAdded;
		public event ShowAudioLibraryEventHandler ShowAudioLibrary;

		#endregion

		private System.ComponentModel.Container components = null;

		/// <summary>
		/// List of narrative collection rows
		/// </summary>
		public Narrative[] List = null;

		public NarrativeCollectionCtrlInline()
		{
			// Tells the base repeater which control type to build for blank rows.
			ItemTemplate = typeof(NarrativeCtrlRow);

			// This call is required by the Windows.Forms Designer.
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
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			// 
			// NarrativeCollectionCtrlInline
			// 
			this.AutoScroll = true;
			this.Name = "NarrativeCollectionCtrlInline";
			this.Size = new System.Drawing.Size(296, 160);
		}

		#endregion
		
		/// <summary>
		/// Starts a new narrative list or resets the existing list
		/// </summary>
		public void StartList()
		{
			// Clearing Items empties the list before StartRow appends imported rows.
			Items.Clear();
		}

		/// <summary>
		/// Each call loads a fresh bitmap from the assembly's embedded resources. None clears both
		/// image and tooltip; values not listed leave the panel unchanged.
		/// </summary>
		private void SetAudioTypeImage(AudioTypeChangedEventArgs.AudioType type, DataRepeaterPanel panel)
		{
			if (panel.Image != null)
				panel.Image.Dispose();
			switch (type)
			{
				case AudioTypeChangedEventArgs.AudioType.File:
					panel.Image = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("RC.Controls.music.png"));
					panel.Tooltip = "This narrative has an associated audio file.";
					break;
				case AudioTypeChangedEventArgs.AudioType.None:
					panel.Tooltip = "";
					panel.Image = null;
					break;
				case AudioTypeChangedEventArgs.AudioType.Pause:
					panel.Tooltip = "This narrative is set to pause.";
					panel.Image = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("RC.Controls.media_pause.png"));
					break;
				case AudioTypeChangedEventArgs.AudioType.TTS:
					panel.Tooltip = "This narrative is using Text-To-Speech.";
					panel.Image = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("RC.Controls.text_loudspeaker_small.png"));
					break;
			}
		}
		/// <summary>
		/// adds the narrative item to the list
		/// </summary>
		public Narrative StartRow
		{
			set
			{
				// Builds a row, fills it from the narrative, then adds it. It then sets the icon
				// of the newest panel, assuming the panel for item N is Controls[N].
				NarrativeCtrlRow nCtrl = new NarrativeCtrlRow();
				nCtrl.AudioAdded += new Objects.AudioAddEventHandler(ctrl_AudioAdded);
				nCtrl.ShowAudioLibrary += new ShowAudioLibraryEventHandler(ctrl_ShowAudioLibrary);
				
				value.Export(nCtrl);
				this.Items.Add(nCtrl);

				SetAudioTypeImage(nCtrl.AudioType, this.Controls[this.Items.Count - 1] as DataRepeaterPanel);
				
				// Subscribed only after Export, so changes during the initial fill never reach
				// ctrl_AudioTypeChanged, which picks its panel by SelectedIndex.
				nCtrl.AudioTypeChanged += new AudioTypeChangedEventHandler(ctrl_AudioTypeChanged);
			}
		}

		/// <summary>
		/// appends all of the above data to the current list
		/// </summary>
		public void EndRow()
		{
		}

		/// <summary>
		/// terminates the narrative list and completes the process
		/// </summary>
		public void EndList()
		{
		}

		/// <summary>
		/// Returns an enumerator to use to iterate through every item
		/// </summary>
		/// <returns>IEnumerator</returns>
		public IEnumerator GetEnumerator()
		{
			return this.Items.GetEnumerator();
		}

		#region Changeable Members

		/// <summary>
		/// Gets or sets the HasChanged value
		/// </summary>
		public new bool HasChanged
		{
			get
			{ 
				// Returns true at the first changed row; an empty list with no base change gives
				// false.
				if (base.HasChanged)
					return true;

				foreach (NarrativeCtrlRow nCtrl in this.Items)
					if (nCtrl.HasChanged)
						return true;

				return false;
			}
			set 
			{
				// The base flag and each row receive the value itself.
				base.HasChanged = value;

				foreach (NarrativeCtrlRow nCtrl in this.Items)
					nCtrl.HasChanged = value;
			}
		}
		
		#endregion

		/// <summary>
		/// Allows user to be notified when a different item has been selected
		/// </summary>
		public new event System.EventHandler SelectedIndexChanged
		{
			add { base.SelectedIndexChanged += value; }
			remove { base.SelectedIndexChanged -= value; }
		}

		/// <summary>
		/// Occurs when the count of items in the collection changes
		/// </summary>
		public new event System.EventHandler ItemCountChanged
		{
			add { base.ItemCountChanged += value; }
			remove { base.ItemCountChanged -= value; }
		}

		private void ctrl_AudioAdded(object sender, Objects.AudioAddEventArgs e)
		{
			if (AudioAdded != null)
				AudioAdded(this, e);
		}

		protected override void OnBlankItemCreated(ItemAddedEventArgs e)
		{
			NarrativeCtrlRow ctrl = e.Item as NarrativeCtrlRow;

			// When items and panels are equal in number, the last panel gets the last item's audio
			// icon before the blank row is wired. Example: 2 items and 2 panels update Controls[1]
			// from Items[1].
			if (Items.Count > 0 && Items.Count == this.Controls.Count)
			{
				DataRepeaterPanel panel = this.Controls[this.Controls.Count - 1] as DataRepeaterPanel;
				
				SetAudioTypeImage((this.Items[Items.Count - 1] as NarrativeCtrlRow).AudioType, panel);
			}

			ctrl.AudioAdded += new Objects.AudioAddEventHandler(ctrl_AudioAdded);
			ctrl.ShowAudioLibrary += new ShowAudioLibraryEventHandler(ctrl_ShowAudioLibrary);
			ctrl.AudioTypeChanged += new AudioTypeChangedEventHandler(ctrl_AudioTypeChanged);

			// The base handler runs last, after the row's events are subscribed.
			base.OnBlankItemCreated(e);
		}

		private void ctrl_ShowAudioLibrary(object sender, ShowAudioLibraryEventArgs e)
		{
			if (ShowAudioLibrary != null)
				ShowAudioLibrary(this, e);
		}

		private void ctrl_AudioTypeChanged(object sender, AudioTypeChangedEventArgs e)
		{
			// The panel is chosen by SelectedIndex rather than by sender, so this relies on the
			// changing row being the selected one.
			SetAudioTypeImage(e.Type, this.Controls[this.SelectedIndex] as DataRepeaterPanel);
		}
	}
}
