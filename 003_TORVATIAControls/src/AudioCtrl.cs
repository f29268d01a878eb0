/*
 * Lets the author choose one audio source for a slide from the drop-down on buttonX1: a
 * text-to-speech voice, an audio file (from disk, the library or a recording), a pause or no
 * audio. The current choice is stored only as the checked state of the menu items, which SetOption
 * keeps exclusive. Audio data comes in through the exporter setters, which an item fills when it
 * is passed this control through Export(this). The host answers AudioAdded, ShowAudioLibrary and
 * TextNeeded, and hears about edits through Changed, AudioTypeChanged and HasChanged. Preview
 * plays through audioSoundRecorder1, and the preview button switches between stop and play images
 * as playback starts and ends.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using TORVATIA.Objects;
using static TORVATIA.Objects.Audio;
using EldaVia.MediaLibrary;
using RCAudioConversion;
using AudioSoundRecorder;

namespace TORVATIA.Controls
{
    /// <summary>
    /// Implements the exporter interfaces, so an item can push its bytes, extension, name and
    /// duration into this control through the setters declared further down.
    /// </summary>
    public class AudioCtrl : UserControl, Importer, Exporter, Changeable, DurationalMediaItem.Exporter, MediaItem.Exporter
    {
        /// <summary>
        /// Windows MCI message and its success code; WndProc compares incoming messages against
        /// them.
        /// </summary>
        private const int MM_MCINOTIFY = 0x3B9;
        private const int MCI_NOTIFY_SUCCESSFUL = 1;

        /// <summary>
        /// The selected media item. A file, library pick or recording replaces it, and No Audio
        /// leaves it in place.
        /// </summary>
        private MediaItem m_Item = null;
        /// <summary>
        /// Audio bytes played by the File preview. Only the FileBytes setter writes this field.
        /// </summary>
        private byte[] m_FileBytes = null;
        /// <summary>
        /// SAPI voice token Id taken from a voice menu item's Tag. Null keeps the speech engine's
        /// default voice.
        /// </summary>
        private string m_sVoice = null;
        /// <summary>
        /// Extension without its leading dot. LoadFile and FileExt write it.
        /// </summary>
        private string m_sAudioExt = null;
        private string m_sFileName = null;
        private DevComponents.DotNetBar.ButtonX btnxPreview;
        private DevComponents.DotNetBar.ButtonX buttonX1;
        private DevComponents.DotNetBar.ButtonItem menuItemFile;
        private DevComponents.DotNetBar.ButtonItem menuItemAudioFile;
        private DevComponents.DotNetBar.ButtonItem menuItemLib;
        private DevComponents.DotNetBar.ButtonItem menuItemTTS;
        private DevComponents.DotNetBar.ButtonItem menuItemDefaultVoice;
        private DevComponents.DotNetBar.ButtonItem menuItemNoAudio;
        private ImageList imageList1;
        private System.ComponentModel.IContainer components;
        private DevComponents.DotNetBar.ButtonItem menuitemRecord;
        private DevComponents.DotNetBar.ButtonItem menuItemPause;
        /// <summary>
        /// Plays every preview, both file audio and speech output.
        /// </summary>
        private AudioSoundRecorder.AudioSoundRecorder audioSoundRecorder1;
        private AudioAddEventHandler audioAdded;
        private ShowAudioLibraryEventHandler showAudioLibrary;
        private EventHandler textNeeded;
        private AudioTypeChangedEventHandler audioTypeChanged;
        private EventHandler changed;
        private RCAudioConversion.RCAudioPlayer player = new RCAudioConversion.RCAudioPlayer();
        /// <summary>
        /// Set by file, library and voice selection and exposed through HasChanged. Nothing in this
        /// control clears it.
        /// </summary>
        private bool hasChanged = false;
        private bool playingMP3 = false;
        /// <summary>
        /// Duration received from an exporter; passed on to AudioAddEventArgs for recordings.
        /// </summary>
        private ulong m_iDuration;
        /// <summary>
        /// Pause length as a decimal string, parsed with int.Parse in menuItemPause_Click. An empty
        /// string or null means no pause.
        /// </summary>
        private string m_sPause = "";

        /// <summary>
        /// The handler stores the audio and returns the resulting item in args.Item. If Item is
        /// left null, a file pick is dropped without changing the selection.
        /// </summary>
        public event AudioAddEventHandler AudioAdded
        {
            add
            {
                audioAdded += value;
            }
            remove
            {
                audioAdded -= value;
            }
        }

        /// <summary>
        /// The handler shows the media library and returns the chosen item in args.Item, or leaves
        /// it null when nothing is chosen.
        /// </summary>
        public event ShowAudioLibraryEventHandler ShowAudioLibrary
        {
            add
            {
                showAudioLibrary += value;
            }
            remove
            {
                showAudioLibrary -= value;
            }
        }

        /// <summary>
        /// Raised when TTS preview is clicked. It carries no text, so the handler has to supply the
        /// text and do the speaking, for example by calling TextToSpeech.
        /// </summary>
        public event EventHandler TextNeeded
        {
            add
            {
                textNeeded += value;
            }
            remove
            {
                textNeeded -= value;
            }
        }

        /// <summary>
        /// Reports which kind of audio is now selected. File, TTS, Pause and None are all raised
        /// from this control.
        /// </summary>
        public event AudioTypeChangedEventHandler AudioTypeChanged
        {
            add
            {
                audioTypeChanged += value;
            }
            remove
            {
                audioTypeChanged -= value;
            }
        }

        /// <summary>
        /// Turns a successful MCI completion notice into player_SoundDone so the preview button
        /// shows play again. base.WndProc still runs for every message.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            if (m.Msg == MM_MCINOTIFY)
            {
                if (m.WParam.ToInt32() == MCI_NOTIFY_SUCCESSFUL)
                    player_SoundDone(this, new EventArgs());
            }

            base.WndProc(ref m);
        }

        /// <summary>
        /// Shadows Control.Enabled and only switches the preview button; the source menu stays
        /// usable.
        /// </summary>
        public bool Enabled
        {
            get { return btnxPreview.Enabled; }
            set { btnxPreview.Enabled = value; }
        }

        /// <summary>
        /// True whenever the Audio File option is checked, even if no bytes have been loaded yet.
        /// </summary>
        public bool FileSelected
        {
            get { return menuItemAudioFile.Checked; }
        }

        public AudioCtrl()
        {
            InitializeComponent();
            // The recorder is initialised before its events are subscribed.
            audioSoundRecorder1.InitRecorder(-1, -1);
            audioSoundRecorder1.RecordingFinalizationDone += new AudioSoundRecorder.AudioSoundRecorder.RecordingFinalizationDoneEventHandler(audioSoundRecorder1_RecordingFinalizationDone);
            audioSoundRecorder1.SoundPlaybackDone += new AudioSoundRecorder.AudioSoundRecorder.EventHandler(audioSoundRecorder1_SoundPlaybackDone);

            SpeechLib.SpVoiceClass voice = new SpeechLib.SpVoiceClass();
            // Starts at 1 because "&1 Default" already uses that number, so the first installed
            // voice becomes "&2". From the ninth installed voice on, i reaches 10 and the item
            // gets no accelerator, since only single digits are prefixed.
            int i = 1;
            SpeechLib.ISpeechObjectTokens voices = voice.GetVoices("", "");

            foreach (SpeechLib.SpObjectToken voiceToken in voices)
            {
                i++;
                DevComponents.DotNetBar.ButtonItem subMenu = new DevComponents.DotNetBar.ButtonItem();
                // The token Id is later matched against m_sVoice by the Voice setter and by
                // TextToSpeech.
                subMenu.Tag = voiceToken.Id;
                if (i < 10)
                    subMenu.Text = "&" + i + " " + voiceToken.GetDescription(1);
                else
                    subMenu.Text = voiceToken.GetDescription(1);

                subMenu.OptionGroup = "Voices";
                menuItemTTS.SubItems.Add(subMenu);
                subMenu.Click += new EventHandler(voice_Click);
            }
            // Hides the speech and recording options when neither an MP3 nor an AAC encoder is
            // available.
            if (!RCAudioConversion.RCAudioConversion.HasMP3Encoder && !RCAudioConversion.RCAudioConversion.HasAACEncoder)
            {
                menuItemTTS.Visible = false;
                menuitemRecord.Visible = false;
            }
        }

        /// <summary>
        /// Works like picking a file from the menu, but skips the supported-type check and
        /// lowercases the extension. LoadFile must run first because it sets m_sAudioExt. With no
        /// AudioAdded handler, m_Item is not replaced, but the Audio File option is still selected.
        /// </summary>
        public void SetAudioFile(string file)
        {
            byte[] audioFile = LoadFile(file);
            if (audioAdded != null)
            {
                AudioAddEventArgs args = new AudioAddEventArgs(audioFile,
                    m_sAudioExt.ToLower(), Path.GetFileName(file));
                audioAdded(this, args);
                if (args.Item == null)
                    return;
                m_Item = args.Item;
                m_Item.Export(this);
            }
            hasChanged = true;
            SetOption(menuItemAudioFile, buttonX1.SubItems);
            btnxPreview.Enabled = true;
        }

        /// <summary>
        /// Disposes the designer's components container, then the base control.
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
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(AudioCtrl));
            this.buttonX1 = new DevComponents.DotNetBar.ButtonX();
            this.menuItemTTS = new DevComponents.DotNetBar.ButtonItem();
            this.menuItemDefaultVoice = new DevComponents.DotNetBar.ButtonItem();
            this.menuItemAudioFile = new DevComponents.DotNetBar.ButtonItem();
            this.menuItemFile = new DevComponents.DotNetBar.ButtonItem();
            this.menuItemLib = new DevComponents.DotNetBar.ButtonItem();
            this.menuitemRecord = new DevComponents.DotNetBar.ButtonItem();
            this.menuItemPause = new DevComponents.DotNetBar.ButtonItem();
            this.menuItemNoAudio = new DevComponents.DotNetBar.ButtonItem();
            this.btnxPreview = new DevComponents.DotNetBar.ButtonX();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.audioSoundRecorder1 = new AudioSoundRecorder.AudioSoundRecorder();
            this.SuspendLayout();
            // 
            // buttonX1
            // 
            this.buttonX1.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.buttonX1.AutoExpandOnClick = true;
            this.buttonX1.Location = new System.Drawing.Point(0, 5);
            this.buttonX1.Name = "buttonX1";
            this.buttonX1.Size = new System.Drawing.Size(16, 64);
            this.buttonX1.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2003;
            this.buttonX1.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.menuItemTTS,
            this.menuItemAudioFile,
            this.menuItemPause,
            this.menuItemNoAudio});
            this.buttonX1.TabIndex = 0;
            this.buttonX1.ThemeAware = true;
            this.buttonX1.Click += new System.EventHandler(this.buttonX1_Click);
            // 
            // menuItemTTS
            // 
            this.menuItemTTS.GlobalItem = false;
            this.menuItemTTS.ImagePaddingHorizontal = 8;
            this.menuItemTTS.Name = "menuItemTTS";
            this.menuItemTTS.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.menuItemDefaultVoice});
            this.menuItemTTS.Text = "&Text to Speech";
            this.menuItemTTS.ThemeAware = true;
            // 
            // menuItemDefaultVoice
            // 
            this.menuItemDefaultVoice.ImagePaddingHorizontal = 8;
            this.menuItemDefaultVoice.Name = "menuItemDefaultVoice";
            this.menuItemDefaultVoice.Text = "&1 Default";
            this.menuItemDefaultVoice.ThemeAware = true;
            this.menuItemDefaultVoice.Click += new System.EventHandler(this.voice_Click);
            // 
            // menuItemAudioFile
            // 
            this.menuItemAudioFile.GlobalItem = false;
            this.menuItemAudioFile.ImagePaddingHorizontal = 8;
            this.menuItemAudioFile.Name = "menuItemAudioFile";
            this.menuItemAudioFile.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.menuItemFile,
            this.menuItemLib,
            this.menuitemRecord});
            this.menuItemAudioFile.Text = "&Audio File";
            this.menuItemAudioFile.ThemeAware = true;
            this.menuItemAudioFile.CheckedChanged += new System.EventHandler(this.menuItemAudioFile_CheckedChanged);
            // 
            // menuItemFile
            // 
            this.menuItemFile.ImagePaddingHorizontal = 8;
            this.menuItemFile.Name = "menuItemFile";
            this.menuItemFile.Text = "Choose From &File...";
            this.menuItemFile.ThemeAware = true;
            this.menuItemFile.Click += new System.EventHandler(this.menuItemFile_Click);
            // 
            // menuItemLib
            // 
            this.menuItemLib.ImagePaddingHorizontal = 8;
            this.menuItemLib.Name = "menuItemLib";
            this.menuItemLib.Text = "Choose From &Library...";
            this.menuItemLib.ThemeAware = true;
            this.menuItemLib.Click += new System.EventHandler(this.menuItemLib_Click);
            // 
            // menuitemRecord
            // 
            this.menuitemRecord.ImagePaddingHorizontal = 8;
            this.menuitemRecord.Name = "menuitemRecord";
            this.menuitemRecord.Text = "&Record Audio...";
            this.menuitemRecord.ThemeAware = true;
            this.menuitemRecord.Click += new System.EventHandler(this.menuitemRecord_Click);
            // 
            // menuItemPause
            // 
            this.menuItemPause.GlobalName = "Pause";
            this.menuItemPause.ImagePaddingHorizontal = 8;
            this.menuItemPause.Name = "menuItemPause";
            this.menuItemPause.Text = "&Pause...";
            this.menuItemPause.ThemeAware = true;
            this.menuItemPause.Click += new System.EventHandler(this.menuItemPause_Click);
            // 
            // menuItemNoAudio
            // 
            this.menuItemNoAudio.GlobalItem = false;
            this.menuItemNoAudio.GlobalName = "NoAudio";
            this.menuItemNoAudio.ImagePaddingHorizontal = 8;
            this.menuItemNoAudio.Name = "menuItemNoAudio";
            this.menuItemNoAudio.Text = "&No Audio";
            this.menuItemNoAudio.ThemeAware = true;
            this.menuItemNoAudio.Click += new System.EventHandler(this.menuItemNoAudio_Click);
            // 
            // btnxPreview
            // 
            this.btnxPreview.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btnxPreview.Image = ((System.Drawing.Image)(resources.GetObject("btnxPreview.Image")));
            this.btnxPreview.Location = new System.Drawing.Point(15, 5);
            this.btnxPreview.Name = "btnxPreview";
            this.btnxPreview.Size = new System.Drawing.Size(48, 64);
            this.btnxPreview.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2003;
            this.btnxPreview.TabIndex = 1;
            this.btnxPreview.ThemeAware = true;
            this.btnxPreview.Tooltip = "Preview";
            this.btnxPreview.Click += new System.EventHandler(this.btnxPreview_Click);
            // 
            // imageList1
            // 
            this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.imageList1.ImageSize = new System.Drawing.Size(24, 24);
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // audioSoundRecorder1
            // 
            this.audioSoundRecorder1.EncodeAacCustomString = null;
            this.audioSoundRecorder1.EncodeAacMode = AudioSoundRecorder.enumAacEncodeModes.VBR;
            this.audioSoundRecorder1.EncodeAacQuality = 0F;
            this.audioSoundRecorder1.EncodeAacWrapInMP4 = true;
            this.audioSoundRecorder1.EncodeFormatForCdRipping = AudioSoundRecorder.enumEncodingFormats.MP3;
            this.audioSoundRecorder1.EncodeFormatForExporting = AudioSoundRecorder.enumEncodingFormats.MP3;
            this.audioSoundRecorder1.EncodeFormatForRecording = AudioSoundRecorder.enumEncodingFormats.MP3;
            this.audioSoundRecorder1.EncodeMp3ABR = 0;
            this.audioSoundRecorder1.EncodeMp3CBR = 0;
            this.audioSoundRecorder1.EncodeMp3CustomString = null;
            this.audioSoundRecorder1.EncodeMp3Downmix = false;
            this.audioSoundRecorder1.EncodeMp3Mode = AudioSoundRecorder.enumMp3EncodeModes.VBR;
            this.audioSoundRecorder1.EncodeMp3Presets = AudioSoundRecorder.enumMp3EncodePresets.None;
            this.audioSoundRecorder1.EncodeOggBitrate = -1;
            this.audioSoundRecorder1.EncodeOggCustomString = "";
            this.audioSoundRecorder1.EncodeOggDownmix = false;
            this.audioSoundRecorder1.EncodeOggMode = AudioSoundRecorder.enumOggEncodeModes.VBR;
            this.audioSoundRecorder1.EncodeOggQuality = 3F;
            this.audioSoundRecorder1.EncodeOggResampleFreq = -1;
            this.audioSoundRecorder1.EncodeWmaCBR = -1;
            this.audioSoundRecorder1.EncodeWmaMode = AudioSoundRecorder.enumWmaEncodeModes.VBR;
            this.audioSoundRecorder1.EncodeWmaVBRQuality = 100;
            this.audioSoundRecorder1.Location = new System.Drawing.Point(0, 0);
            this.audioSoundRecorder1.Name = "audioSoundRecorder1";
            this.audioSoundRecorder1.SilenceThreshold = ((short)(0));
            this.audioSoundRecorder1.Size = new System.Drawing.Size(8, 8);
            this.audioSoundRecorder1.TabIndex = 2;
            // 
            // AudioCtrl
            // 
            this.Controls.Add(this.audioSoundRecorder1);
            this.Controls.Add(this.btnxPreview);
            this.Controls.Add(this.buttonX1);
            this.Name = "AudioCtrl";
            this.Size = new System.Drawing.Size(72, 80);
            this.ResumeLayout(false);

        }

        #endregion

        #region Element Loading

        public event EventHandler Changed
        {
            add
            {
                changed += value;
            }
            remove
            {
                changed -= value;
            }
        }

        /// <summary>
        /// Reads the whole file into one array. The loop is needed because Stream.Read may return
        /// fewer bytes than asked; at end of stream it stops early and leaves the rest zero. As a
        /// side effect it stores the extension without its dot, so "intro.MP3" gives "MP3". The
        /// file name therefore needs an extension, or Substring(1) throws.
        /// </summary>
        private byte[] LoadFile(string filename)
        {
            int offset = 0; int remaining = 0;

            FileStream s = File.OpenRead(filename);
            FileInfo info = new FileInfo(filename);
            m_sAudioExt = info.Extension.Substring(1);
            byte[] buffer = new byte[s.Length];

            remaining = buffer.Length;

            while (remaining > 0)
            {
                int read = s.Read(buffer, offset, remaining);
                if (read <= 0)
                    break;
                remaining -= read;
                offset += read;
            }

            s.Close();
            return buffer;
        }


        #endregion

        private void menuItemFile_Click(object sender, EventArgs e)
        {
            OpenFileDialog openFile = new OpenFileDialog();

            try
            {
                // The converter is only used to build the dialog filter and is disposed right
                // after.
                using (AudioExporter.AudioExporter converter = new AudioExporter.AudioExporter())
                {
                    openFile.Filter = converter.AvailableAudioFormats;
                }

                if (openFile.ShowDialog() == DialogResult.OK)
                {
                    if (MediaItem.IsSupportedAudio(openFile.FileName))
                    {

                        byte[] audioFile = LoadFile(openFile.FileName);
                        if (audioAdded != null)
                        {
                            // The extension goes out as read from disk, not lowercased as in
                            // SetAudioFile.
                            AudioAddEventArgs args = new AudioAddEventArgs(audioFile,
                                m_sAudioExt, Path.GetFileName(openFile.FileName));
                            audioAdded(this, args);
                            if (args.Item == null)
                                return;
                            m_Item = args.Item;
                            m_Item.Export(this);
                        }
                        hasChanged = true;
                        SetOption(menuItemAudioFile, buttonX1.SubItems);
                        btnxPreview.Enabled = true;
                    }
                    else
                    {
                        MessageBox.Show(this, "The specified file is not a supported audio type.",
                            "Invalid Audio File", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                }
            }
            finally
            {
                // Runs on every exit, including the early returns, so the dialog is always
                // disposed.
                if (openFile != null)
                    openFile.Dispose();
            }
        }

        /// <summary>
        /// Acts as a toggle. The Playing check comes first, so a click during any playback stops it
        /// whatever source is selected; otherwise the click starts a preview of the checked source.
        /// </summary>
        private void btnxPreview_Click(object sender, EventArgs e)
        {
            if (audioSoundRecorder1.Status == enumRecorderStates.Playing)
            {
                audioSoundRecorder1.RecordedSound.Stop();
                if (btnxPreview.Image != null)
                    btnxPreview.Image.Dispose();
                btnxPreview.Image = new System.Drawing.Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("RC.Controls.media_play.png"));
            }
            else if (menuItemTTS.Checked)
            {
                // Disabled while the handler runs, so a second click cannot start another speech
                // request before TextToSpeech returns.
                btnxPreview.Enabled = false;
                if (textNeeded != null)
                {
                    textNeeded(this, new EventArgs());
                }
                btnxPreview.Enabled = true;

            }
            else if (menuItemAudioFile.Checked && m_FileBytes != null)
            {
                string temp = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
                // Loads m_FileBytes into the recorder; playback itself begins in
                // audioSoundRecorder1_RecordingFinalizationDone.
                audioSoundRecorder1.StartFromMemory(temp, m_FileBytes, m_FileBytes.Length);

                if (btnxPreview.Image != null)
                    btnxPreview.Image.Dispose();
                btnxPreview.Image = new System.Drawing.Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("RC.Controls.media_stop.png"));
            }
        }

        /// <summary>
        /// Speaks into a SAPI memory stream, wraps the result as a WAV file and plays it from
        /// memory. The IsXML flag means the text may carry SAPI markup, and bad markup makes Speak
        /// throw into the catch below.
        /// </summary>
        public void TextToSpeech(string text)
        {
            SpeechLib.SpeechVoiceSpeakFlags SpeakFlags = SpeechLib.SpeechVoiceSpeakFlags.SVSFlagsAsync | SpeechLib.SpeechVoiceSpeakFlags.SVSFIsXML;
            SpeechLib.SpVoice v = new SpeechLib.SpVoiceClass();
            // If no installed token has the stored Id, the voice stays the engine default.
            if (m_sVoice != null)
            {
                SpeechLib.ISpeechObjectTokens voices = v.GetVoices("", "");
                for (int i = 0; i < voices.Count; i++)
                {
                    if (voices.Item(i).Id == m_sVoice)
                    {
                        v.Voice = voices.Item(i);
                        break;
                    }
                }
            }

            SpeechLib.SpMemoryStream SpStream = new SpeechLib.SpMemoryStreamClass();
            v.AudioOutputStream = SpStream;
            try
            {
                v.Speak(text, SpeakFlags);
            }
            catch
            {
                MessageBox.Show(this.ParentForm, "An error occurred during the Text To Speech conversion. Possible causes include:\n\n 1.) The project has been imported from a computer that has a voice installed that is not installed on this computer.\n 2.) The text contains invalid XML markup.", "An Error Occurred", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // Speak was started asynchronously; this waits with no timeout, so the method returns
            // only after all audio is in the stream.
            v.WaitUntilDone(-1);

            byte[] _buffer = (byte[])SpStream.GetData();
            // The memory stream holds raw samples with no header. Its wave format is copied field
            // by field so AddWaveHeader can build a playable WAV.
            Alvas.Audio.WaveFormat Format = new Alvas.Audio.WaveFormat();
            SpeechLib.SpWaveFormatEx SpFormat = SpStream.Format.GetWaveFormatEx();
            Format.nAvgBytesPerSec = SpFormat.AvgBytesPerSec;
            Format.nBlockAlign = (Int16)SpFormat.BlockAlign;
            Format.nChannels = SpFormat.Channels;
            Format.nSamplesPerSec = SpFormat.SamplesPerSec;
            Format.wBitsPerSample = SpFormat.BitsPerSample;
            Format.wFormatTag = (Int16)SpFormat.FormatTag;
            byte[] ttsWav = RCAudioConversion.RCAudioConversion.AddWaveHeader(Format, _buffer);
            if (btnxPreview.Image != null)
                btnxPreview.Image.Dispose();
            btnxPreview.Image = new System.Drawing.Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("RC.Controls.media_stop.png"));

            // An empty file name is passed because the data comes from memory. Playback starts
            // from the finalisation handler, just as for file preview.
            audioSoundRecorder1.StartFromMemory("", ttsWav, ttsWav.Length);
        }

        private void menuItemLib_Click(object sender, EventArgs e)
        {
            if (showAudioLibrary != null)
            {
                ShowAudioLibraryEventArgs args = new ShowAudioLibraryEventArgs();
                showAudioLibrary(this, args);

                // if the user chose an audio file, set the menu item state correctly
                if (args.Item != null)
                {
                    m_Item = args.Item;
                    m_Item.Export(this);
                    // SetOption unchecks every sub-item too, so menuItemLib is checked again
                    // afterwards to show where the audio came from.
                    SetOption(menuItemAudioFile, buttonX1.SubItems);
                    menuItemLib.Checked = true;
                    hasChanged = true;
                }
            }
        }

        /// <summary>
        /// Assigning an item immediately pulls its data into this control through Export(this).
        /// </summary>
        public MediaItem Item
        {
            get
            {
                return m_Item;
            }
            set
            {
                m_Item = value;
                if (m_Item != null)
                    m_Item.Export(this);
            }
        }

        public byte[] FileBytes
        {
            get
            {
                return m_FileBytes;
            }
            // Preview is enabled only for non-empty bytes while Audio File is checked. Null or
            // empty bytes do not disable it.
            set
            {
                m_FileBytes = value;
                if (m_FileBytes != null && m_FileBytes.Length > 0 && 
                    menuItemAudioFile.Checked)
                    btnxPreview.Enabled = true;
            }
        }

        public string Voice
        {
            get
            {
                return m_sVoice;
            }
            // The menu is updated only when the TTS option is already checked. Set AudioType to
            // TTS before Voice to keep the check marks in sync.
            set
            {
                m_sVoice = value;
                if (menuItemTTS.Checked)
                {
                    foreach (DevComponents.DotNetBar.ButtonItem voice in menuItemTTS.SubItems)
                    {
                        if (voice.Tag as string == value)
                        {
                            voice.Checked = true;
                        }
                    }
                    if (value == "" || value == null)
                        menuItemDefaultVoice.Checked = true;
                }
            }
        }

        public string FileExt
        {
            get
            {
                return m_sAudioExt;
            }
            set
            {
                m_sAudioExt = value;
            }
        }

        public string FileName
        {
            set
            {
                m_sFileName = value;
            }
        }

        /// <summary>
        /// ID and Type are accepted and ignored.
        /// </summary>
        public string ID
        {
            set
            {
                // no ids associated with audio
            }
        }

        public string Type
        {
            set
            {
                // no type associated with audio
            }
        }

        public ulong Duration
        {
            set
            {
                m_iDuration = value;
            }
        }

        /// <summary>
        /// The getter has no None value: both Pause and No Audio read back as Pause, and the Pause
        /// string tells them apart.
        /// </summary>
        public string AudioType
        {
            get
            {
                if (menuItemTTS.Checked)
                    return TORVATIA.Objects.Audio.AudioType.SND_TEXTTOSPEECH.ToString();
                else if (menuItemAudioFile.Checked)
                    return TORVATIA.Objects.Audio.AudioType.SND_AUDIOFILE.ToString();
                return TORVATIA.Objects.Audio.AudioType.SND_NONE.ToString();
            }
            set
            {
                // Enum.Parse is case-sensitive here and throws on a name that is not an AudioType
                // member.
                TORVATIA.Objects.Audio.AudioType type = (TORVATIA.Objects.Audio.AudioType)
                    System.Enum.Parse(typeof(TORVATIA.Objects.Audio.AudioType), value);
                switch (type)
                {
                    case TORVATIA.Objects.Audio.AudioType.SND_AUDIOFILE:
                        SetOption(menuItemAudioFile, buttonX1.SubItems);
                        if (audioTypeChanged != null)
                            audioTypeChanged(this, new AudioTypeChangedEventArgs(AudioTypeChangedEventArgs.AudioType.File));
                        break;
                    case TORVATIA.Objects.Audio.AudioType.SND_TEXTTOSPEECH:
                        SetOption(menuItemTTS, buttonX1.SubItems);
                        if (audioTypeChanged != null)
                            audioTypeChanged(this, new AudioTypeChangedEventArgs(AudioTypeChangedEventArgs.AudioType.TTS));
                        break;
                    case TORVATIA.Objects.Audio.AudioType.SND_NONE:
                        // Restoring a Pause type selects Pause only when a pause length is already
                        // known, otherwise No Audio. Later setting Pause to a non-empty value
                        // still moves the selection to Pause, so the two properties can be
                        // restored in either order.
                        if (m_sPause != "" && m_sPause != null)
                        {
                            SetOption(menuItemPause, buttonX1.SubItems);
                            if (audioTypeChanged != null)
                                audioTypeChanged(this, new AudioTypeChangedEventArgs(AudioTypeChangedEventArgs.AudioType.Pause));
                        }
                        else
                        {
                            SetOption(menuItemNoAudio, buttonX1.SubItems);
                            if (audioTypeChanged != null)
                                audioTypeChanged(this, new AudioTypeChangedEventArgs(AudioTypeChangedEventArgs.AudioType.None));
                        }
                        break;
                }
            }
        }

        public string Pause
        {
            get
            {
                return m_sPause;
            }
            set
            {
                m_sPause = value;
                // Switches the menu only for a non-empty value while neither TTS nor File is
                // selected. Setting an empty value does not select No Audio.
                if ((m_sPause != "" && m_sPause != null) && (!menuItemTTS.Checked && !menuItemAudioFile.Checked))
                {
                    SetOption(menuItemPause, buttonX1.SubItems);
                    if (audioTypeChanged != null)
                        audioTypeChanged(this, new AudioTypeChangedEventArgs(AudioTypeChangedEventArgs.AudioType.Pause));
                }
            }
        }

        public bool HasChanged 
        { 
            get 
            { 
                return hasChanged; 
            } 
            set 
            { 
                hasChanged = value; 
            } 
        }

        /// <summary>
        /// SetOption clears every voice item, then the clicked one is checked again. The Default
        /// item has no Tag, so choosing it makes m_sVoice null and the engine default is used.
        /// </summary>
        private void voice_Click(object sender, EventArgs e)
        {
            DevComponents.DotNetBar.ButtonItem sent = sender as DevComponents.DotNetBar.ButtonItem;
            SetOption(menuItemTTS, buttonX1.SubItems);
            sent.Checked = true;
            m_sVoice = sent.Tag as string;
            hasChanged = true;
            if (changed != null)
                changed(this, new EventArgs());
            if (audioTypeChanged != null)
                audioTypeChanged(this, new AudioTypeChangedEventArgs(AudioTypeChangedEventArgs.AudioType.TTS));
        }

        private void menuItemNoAudio_Click(object sender, EventArgs e)
        {
            // The stored item and bytes are kept; the pause length is cleared, so the choice reads
            // back as No Audio, not Pause.
            btnxPreview.Enabled = false;
            m_sPause = "";

            SetOption(menuItemNoAudio, buttonX1.SubItems);
            if (changed != null)
                changed(this, new EventArgs());
            if (audioTypeChanged != null)
                audioTypeChanged(this, new AudioTypeChangedEventArgs(AudioTypeChangedEventArgs.AudioType.None));
        }

        /// <summary>
        /// Runs whenever Audio File's checked state changes in either direction, including through
        /// SetOption, but acts only when it becomes checked.
        /// </summary>
        private void menuItemAudioFile_CheckedChanged(object sender, EventArgs e)
        {
            if (!menuItemAudioFile.Checked)
                return;
            btnxPreview.Enabled = true;
            if (menuItemAudioFile.Checked)
            {
                foreach (DevComponents.DotNetBar.ButtonItem voice in menuItemTTS.SubItems)
                {
                    voice.Checked = false;
                }
            }
            if (changed != null)
                changed(this, new EventArgs());
            if (audioTypeChanged != null)
                audioTypeChanged(this, new AudioTypeChangedEventArgs(AudioTypeChangedEventArgs.AudioType.File));
        }

        /// <summary>
        /// Reached through WndProc when an MCI notification succeeds.
        /// </summary>
        private void player_SoundDone(object sender, EventArgs e)
        {
            if (btnxPreview.Image != null)
                btnxPreview.Image.Dispose();

            btnxPreview.Image = new System.Drawing.Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("RC.Controls.media_play.png"));
            playingMP3 = false;
        }

        private void menuitemRecord_Click(object sender, EventArgs e)
        {
            using (AudioRecorder recorder = new AudioRecorder())
            {
                if (recorder.ShowDialog(this) == DialogResult.OK)
                {
                    // The recorded result is wrapped as an item so its data can be exported into
                    // this control.
                    DurationalMediaItem temp = new DurationalMediaItem(recorder);
                    using (MediaItemSaveForm form = new MediaItemSaveForm())
                    {
                        form.MediaType = MediaItem.MediaType.Audio;
                        if (form.ShowDialog(this) != DialogResult.OK)
                            return;
                        // AudioAddEventArgs below is built from m_FileBytes, m_sAudioExt and
                        // m_iDuration, which the exporter setters fill, so this export has to come
                        // first.
                        temp.Export(this);
                        m_sFileName = form.MediaItemName;
                        if (audioAdded != null)
                        {
                            AudioAddEventArgs args = new AudioAddEventArgs(m_FileBytes,
                                m_sAudioExt, form.MediaItemName, m_iDuration);
                            audioAdded(this, args);
                            if (args.Item == null)
                                return;
                            m_Item = args.Item;
                            // The recorded item always answers the in-use query with true; see
                            // m_Item_MediaItemUsed.
                            m_Item.MediaItemUsed += new InUseEventHandler(m_Item_MediaItemUsed);
                            m_Item.Export(this);
                        }
                    }
                    SetOption(menuItemAudioFile, buttonX1.SubItems);
                }
            }
        }

        private void m_Item_MediaItemUsed(object sender, InUseEventArgs e)
        {
            e.InUse = true;
        }

        /// <summary>
        /// Unchecks every item at every nesting level, then checks btn. Nested calls pass null, so
        /// only the caller's btn ends up checked. For example, SetOption(menuItemTTS,
        /// buttonX1.SubItems) clears the four top items, the voice items and the three file items,
        /// then checks TTS.
        /// </summary>
        private void SetOption(DevComponents.DotNetBar.ButtonItem btn, DevComponents.DotNetBar.SubItemsCollection items)
        {
            // need sub-functionality in case I need more nested options
            foreach (DevComponents.DotNetBar.ButtonItem item in items)
            {
                item.Checked = false;
                if (item.SubItems.Count > 0)
                    SetOption(null, item.SubItems);
            }

            if (btn != null)
                btn.Checked = true;
        }

        private void menuItemPause_Click(object sender, EventArgs e)
        {
            using (AudioPauseForm form = new AudioPauseForm())
            {
                // An existing length is shown in the dialog, so m_sPause has to hold an integer
                // string.
                if (m_sPause != "" && m_sPause!=null)
                    form.Duration = int.Parse(m_sPause);
                if (form.ShowDialog(this) == DialogResult.OK)
                {
                    btnxPreview.Enabled = false;
                    m_sPause = form.Duration.ToString();
                    SetOption(menuItemPause, buttonX1.SubItems);
                    if (changed != null)
                        changed(this, new EventArgs());
                    if (audioTypeChanged != null)
                        audioTypeChanged(this, new AudioTypeChangedEventArgs(AudioTypeChangedEventArgs.AudioType.Pause));
                }
            }
        }

        /// <summary>
        /// The drop-down opens through AutoExpandOnClick, so no click handling is needed here.
        /// </summary>
        private void buttonX1_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Preview only calls StartFromMemory; the sound is played from here when the recorder
        /// raises RecordingFinalizationDone.
        /// </summary>
        private void audioSoundRecorder1_RecordingFinalizationDone(object sender, RecordingFinalizationDoneEventArgs e)
        {
            audioSoundRecorder1.RecordedSound.Play();
        }

        /// <summary>
        /// Restores the play image. Once playback ends the status is no longer Playing, so the next
        /// preview click starts a new playback.
        /// </summary>
        private void audioSoundRecorder1_SoundPlaybackDone(object sender, EventArgs e)
        {
            if (btnxPreview.Image != null)
                btnxPreview.Image.Dispose();
            btnxPreview.Image = new System.Drawing.Bitmap(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("RC.Controls.media_play.png"));
        }

    }
}
