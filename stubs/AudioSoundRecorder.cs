/*
 * Stand-in for AudioSoundRecorder, a recording and playback component for a sound device. There is
 * no sound device here: the input device is the WAV file named by the environment variable
 * AUDIO_INPUT_WAV (without it, InitRecorder for an input device answers an error), recording copies
 * that file's PCM as time passes, loading decodes what is not WAV through ffmpeg, playback makes no
 * sound and ends after the sound's length, edits cut the PCM, and the analyzer draws the waveform
 * in its window, where a mouse drag selects a range.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace AudioSoundRecorder
{
	#region Enums and settings
	public enum enumErrorCodes { Success = 0, ERR_GENERIC = -1, ERR_INVALID_DEVICE = -2, ERR_SOUND_NOT_AVAILABLE = -3 }
	public enum enumRecorderStates { SoundIdle, Recording, RecorderPaused, Playing, PlayerPaused }
	public enum enumRecordingModes { FromInputDevice }
	public enum enumEncodingFormats { MP3 }
	public enum enumWavEncodeModes { PCM }
	public enum enumAacEncodeModes { CBR, VBR }
	public enum enumMp3EncodeModes { Auto, VBR }
	public enum enumMp3EncodePresets { None, Fast_Radio_CD_64 }
	public enum enumOggEncodeModes { VBR }
	public enum enumWmaEncodeModes { VBR }

	public struct WAVEFORM_ANALYZER_SETTINGS
	{
		public bool bRulerAmplitudeVisibleLeft, bRulerAmplitudeVisibleRight, bScrollbarVisibleBottom;
	}

	public class WavEncodeFormat
	{
		public enumWavEncodeModes EncodeMode;
	}

	public class EncodeFormatsSettings
	{
		public WavEncodeFormat WAV = new WavEncodeFormat();
	}
	#endregion

	#region Event arguments
	public class WaveAnalysisPercEventArgs : EventArgs
	{
		public short nPercentage;
	}

	public class WaveAnalysisStopEventArgs : EventArgs
	{
	}

	public class RecordingDurationEventArgs : EventArgs
	{
		public int nDuration;
	}

	public class WaveAnalyzerSelectionChangeEventArgs : EventArgs
	{
		public bool bSelectionAvailable;
		public int nBeginPosInMs, nEndPosInMs;
	}

	public class SoundEditDoneEventArgs : EventArgs
	{
	}

	public class RecordingFinalizationDoneEventArgs : EventArgs
	{
	}
	#endregion

	public class AudioSoundRecorder : Control
	{
		public delegate void EventHandler(object sender, EventArgs e);
		public delegate void WaveAnalysisPercEventHandler(object sender, WaveAnalysisPercEventArgs e);
		public delegate void WaveAnalysisStopEventHandler(object sender, WaveAnalysisStopEventArgs e);
		public delegate void RecordingDurationEventHandler(object sender, RecordingDurationEventArgs e);
		public delegate void WaveAnalyzerSelectionChangeEventHandler(object sender, WaveAnalyzerSelectionChangeEventArgs e);
		public delegate void SoundEditDoneEventHandler(object sender, SoundEditDoneEventArgs e);
		public delegate void RecordingFinalizationDoneEventHandler(object sender, RecordingFinalizationDoneEventArgs e);

		public event EventHandler WaveAnalysisStart, SoundPlaybackDone, DeviceChange;
		public event WaveAnalysisPercEventHandler WaveAnalysisPerc;
		public event WaveAnalysisStopEventHandler WaveAnalysisStop;
		public event RecordingDurationEventHandler RecordingDuration;
		public event WaveAnalyzerSelectionChangeEventHandler WaveAnalyzerSelectionChange;
		public event SoundEditDoneEventHandler SoundEditDone;
		public event RecordingFinalizationDoneEventHandler RecordingFinalizationDone;

		/// <summary>
		/// The environment variable that names the WAV file standing for the input device.
		/// </summary>
		public const string InputVariable = "AUDIO_INPUT_WAV";

		internal Sound m_Sound = new Sound();
		private byte[] m_InputPcm;
		private int m_iInputPos;
		private Timer m_Timer = new Timer();
		private DateTime m_LastTick;

		public AudioSoundRecorder()
		{
			RecordedSound = new RecordedSoundObject(this);
			DisplayWaveform = new WaveformDisplay();
			DisplayWaveformAnalyzer = new WaveformAnalyzer(this);
			m_Timer.Interval = 50;
			m_Timer.Tick += Record_Tick;
		}

		#region Settings
		/// <summary>
		/// These encoder settings are only stored, and no code here reads them, since nothing in
		/// this stub encodes; the real component applies them when it encodes a recording or an
		/// export to a compressed format.
		/// </summary>
		public EncodeFormatsSettings EncodeFormats { get; } = new EncodeFormatsSettings();
		public string EncodeAacCustomString { get; set; }
		public enumAacEncodeModes EncodeAacMode { get; set; }
		public float EncodeAacQuality { get; set; }
		public bool EncodeAacWrapInMP4 { get; set; }
		public enumEncodingFormats EncodeFormatForCdRipping { get; set; }
		public enumEncodingFormats EncodeFormatForExporting { get; set; }
		public enumEncodingFormats EncodeFormatForRecording { get; set; }
		public int EncodeMp3ABR { get; set; }
		public int EncodeMp3CBR { get; set; }
		public string EncodeMp3CustomString { get; set; }
		public bool EncodeMp3Downmix { get; set; }
		public enumMp3EncodeModes EncodeMp3Mode { get; set; }
		public enumMp3EncodePresets EncodeMp3Presets { get; set; }
		public int EncodeOggBitrate { get; set; }
		public string EncodeOggCustomString { get; set; }
		public bool EncodeOggDownmix { get; set; }
		public enumOggEncodeModes EncodeOggMode { get; set; }
		public float EncodeOggQuality { get; set; }
		public int EncodeOggResampleFreq { get; set; }
		public int EncodeWmaCBR { get; set; }
		public enumWmaEncodeModes EncodeWmaMode { get; set; }
		public int EncodeWmaVBRQuality { get; set; }
		public short SilenceThreshold { get; set; }
		#endregion

		public enumRecorderStates Status { get; internal set; }
		public RecordedSoundObject RecordedSound { get; private set; }
		public WaveformDisplay DisplayWaveform { get; private set; }
		public WaveformAnalyzer DisplayWaveformAnalyzer { get; private set; }

		/// <summary>
		/// An input device (index 0 or more) needs the WAV file that stands for it.
		/// </summary>
		public enumErrorCodes InitRecorder(int inputDevice, int outputDevice)
		{
			if (inputDevice < 0)
				return enumErrorCodes.Success;
			string file = Environment.GetEnvironmentVariable(InputVariable);
			if (string.IsNullOrEmpty(file) || !File.Exists(file))
				return enumErrorCodes.ERR_INVALID_DEVICE;
			Sound input = Sound.FromBytes(File.ReadAllBytes(file));
			m_InputPcm = input.Pcm;
			m_Sound = new Sound { Channels = input.Channels, Rate = input.Rate, Bits = input.Bits, Pcm = new byte[0] };
			return enumErrorCodes.Success;
		}

		public enumErrorCodes SetRecordingMode(enumRecordingModes mode)
		{
			return enumErrorCodes.Success;
		}

		/// <summary>
		/// outputFile is ignored, so the recording only builds up in memory, 50 ms at a time,
		/// through Record_Tick; the real component writes the recorded sound to the file this
		/// argument names.
		/// </summary>
		public enumErrorCodes StartFromInputDevice(string outputFile)
		{
			if (m_InputPcm == null)
				return enumErrorCodes.ERR_INVALID_DEVICE;
			m_Sound.Pcm = new byte[0];
			m_iInputPos = 0;
			m_LastTick = DateTime.Now;
			Status = enumRecorderStates.Recording;
			m_Timer.Start();
			return enumErrorCodes.Success;
		}

		/// <summary>
		/// Copies the input's PCM for the time that passed since the last tick.
		/// </summary>
		private void Record_Tick(object sender, EventArgs e)
		{
			DateTime now = DateTime.Now;
			int bytes = (int)((now - m_LastTick).TotalMilliseconds * m_Sound.BytesPerMs) / m_Sound.BlockAlign * m_Sound.BlockAlign;
			m_LastTick = now;
			if (Status != enumRecorderStates.Recording)
				return;
			bytes = Math.Min(bytes, m_InputPcm.Length - m_iInputPos);
			byte[] pcm = new byte[m_Sound.Pcm.Length + bytes];
			Array.Copy(m_Sound.Pcm, pcm, m_Sound.Pcm.Length);
			Array.Copy(m_InputPcm, m_iInputPos, pcm, m_Sound.Pcm.Length, bytes);
			m_iInputPos += bytes;
			m_Sound.Pcm = pcm;
			if (RecordingDuration != null)
				RecordingDuration(this, new RecordingDurationEventArgs { nDuration = m_Sound.Duration });
		}

		public enumErrorCodes Stop()
		{
			bool recording = Status == enumRecorderStates.Recording || Status == enumRecorderStates.RecorderPaused;
			m_Timer.Stop();
			Status = enumRecorderStates.SoundIdle;
			if (recording && RecordingFinalizationDone != null)
				RecordingFinalizationDone(this, new RecordingFinalizationDoneEventArgs());
			return enumErrorCodes.Success;
		}

		public enumErrorCodes Pause()
		{
			if (Status == enumRecorderStates.Recording)
				Status = enumRecorderStates.RecorderPaused;
			return enumErrorCodes.Success;
		}

		public enumErrorCodes Resume()
		{
			if (Status == enumRecorderStates.RecorderPaused)
			{
				m_LastTick = DateTime.Now;
				Status = enumRecorderStates.Recording;
			}
			return enumErrorCodes.Success;
		}

		public enumErrorCodes StartFromFile(string outputFile, string inputFile)
		{
			return Load(File.ReadAllBytes(inputFile));
		}

		public enumErrorCodes StartFromMemory(string outputFile, byte[] data, int size)
		{
			byte[] bytes = new byte[size];
			Array.Copy(data, bytes, size);
			return Load(bytes);
		}

		private enumErrorCodes Load(byte[] data)
		{
			try
			{
				m_Sound = Sound.FromBytes(data);
			}
			catch (Exception)
			{
				return enumErrorCodes.ERR_GENERIC;
			}
			Status = enumRecorderStates.SoundIdle;
			if (RecordingFinalizationDone != null)
				RecordingFinalizationDone(this, new RecordingFinalizationDoneEventArgs());
			return enumErrorCodes.Success;
		}

		internal void RaisePlaybackDone()
		{
			Status = enumRecorderStates.SoundIdle;
			if (SoundPlaybackDone != null)
				SoundPlaybackDone(this, EventArgs.Empty);
		}

		internal void RaiseEditDone()
		{
			if (SoundEditDone != null)
				SoundEditDone(this, new SoundEditDoneEventArgs());
		}

		internal void RaiseSelectionChange(bool available, int begin, int end)
		{
			if (WaveAnalyzerSelectionChange != null)
				WaveAnalyzerSelectionChange(this, new WaveAnalyzerSelectionChangeEventArgs { bSelectionAvailable = available, nBeginPosInMs = begin, nEndPosInMs = end });
		}

		internal void RaiseAnalysis()
		{
			if (WaveAnalysisStart != null)
				WaveAnalysisStart(this, EventArgs.Empty);
			for (short perc = 0; perc <= 100; perc += 25)
				if (WaveAnalysisPerc != null)
					WaveAnalysisPerc(this, new WaveAnalysisPercEventArgs { nPercentage = perc });
			if (WaveAnalysisStop != null)
				WaveAnalysisStop(this, new WaveAnalysisStopEventArgs());
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				m_Timer.Dispose();
			base.Dispose(disposing);
		}
	}

	/// <summary>
	/// PCM sound and its format.
	/// </summary>
	internal class Sound
	{
		public short Channels = 1, Bits = 16;
		public int Rate = 22050;
		public byte[] Pcm = new byte[0];

		public int BlockAlign { get { return Channels * Bits / 8; } }
		public double BytesPerMs { get { return Rate * BlockAlign / 1000.0; } }
		public int Duration { get { return (int)(Pcm.Length / BytesPerMs); } }

		public int Offset(int ms)
		{
			int offset = (int)(ms * BytesPerMs) / BlockAlign * BlockAlign;
			return Math.Max(0, Math.Min(Pcm.Length, offset));
		}

		public byte[] ToWav()
		{
			MemoryStream ms = new MemoryStream();
			BinaryWriter w = new BinaryWriter(ms);
			w.Write(new[] { 'R', 'I', 'F', 'F' });
			w.Write(36 + Pcm.Length);
			w.Write(new[] { 'W', 'A', 'V', 'E', 'f', 'm', 't', ' ' });
			w.Write(16);
			w.Write((short)1);
			w.Write(Channels);
			w.Write(Rate);
			w.Write(Rate * BlockAlign);
			w.Write((short)BlockAlign);
			w.Write(Bits);
			w.Write(new[] { 'd', 'a', 't', 'a' });
			w.Write(Pcm.Length);
			w.Write(Pcm);
			return ms.ToArray();
		}

		/// <summary>
		/// Reads a PCM WAV; anything else is decoded to one through ffmpeg.
		/// </summary>
		public static Sound FromBytes(byte[] data)
		{
			if (data.Length < 12 || data[0] != 'R' || data[8] != 'W' || BitConverter.ToInt16(data, 20) != 1)
				data = Decode(data);
			Sound sound = new Sound();
			for (int pos = 12; pos + 8 <= data.Length; )
			{
				string id = System.Text.Encoding.ASCII.GetString(data, pos, 4);
				int size = BitConverter.ToInt32(data, pos + 4);
				if (id == "fmt ")
				{
					sound.Channels = BitConverter.ToInt16(data, pos + 10);
					sound.Rate = BitConverter.ToInt32(data, pos + 12);
					sound.Bits = BitConverter.ToInt16(data, pos + 22);
				}
				else if (id == "data")
				{
					size = Math.Min(size, data.Length - pos - 8);
					sound.Pcm = new byte[size];
					Array.Copy(data, pos + 8, sound.Pcm, 0, size);
					return sound;
				}
				pos += 8 + size + (size & 1);
			}
			throw new InvalidDataException("No sound data");
		}

		private static byte[] Decode(byte[] data)
		{
			string input = Path.GetTempFileName(), output = input + ".wav";
			try
			{
				File.WriteAllBytes(input, data);
				ProcessStartInfo info = new ProcessStartInfo("ffmpeg", "-y -loglevel error -i \"" + input + "\" -acodec pcm_s16le \"" + output + "\"");
				info.UseShellExecute = false;
				using (Process p = Process.Start(info))
					p.WaitForExit();
				return File.ReadAllBytes(output);
			}
			finally
			{
				File.Delete(input);
				File.Delete(output);
			}
		}
	}

	public class RecordedSoundObject
	{
		private AudioSoundRecorder m_Owner;
		private Timer m_Playback = new Timer();
		private DateTime m_Started;
		private int m_iRemaining;
		private IntPtr m_Memory = IntPtr.Zero;

		internal RecordedSoundObject(AudioSoundRecorder owner)
		{
			m_Owner = owner;
			m_Playback.Tick += (s, e) => { m_Playback.Stop(); m_Owner.RaisePlaybackDone(); };
		}

		public int GetDuration()
		{
			return m_Owner.m_Sound.Duration;
		}

		public enumErrorCodes Play()
		{
			return PlayRange(0, GetDuration());
		}

		/// <summary>
		/// Plays silently: SoundPlaybackDone follows after the range's length.
		/// </summary>
		public enumErrorCodes PlayRange(int beginMs, int endMs)
		{
			if (m_Owner.m_Sound.Pcm.Length == 0)
				return enumErrorCodes.ERR_SOUND_NOT_AVAILABLE;
			Start(Math.Max(1, endMs - beginMs));
			return enumErrorCodes.Success;
		}

		private void Start(int ms)
		{
			m_iRemaining = ms;
			m_Started = DateTime.Now;
			m_Playback.Interval = ms;
			m_Playback.Start();
			m_Owner.Status = enumRecorderStates.Playing;
		}

		public enumErrorCodes Stop()
		{
			if (m_Owner.Status == enumRecorderStates.Playing || m_Owner.Status == enumRecorderStates.PlayerPaused)
			{
				m_Playback.Stop();
				m_Owner.RaisePlaybackDone();
			}
			return enumErrorCodes.Success;
		}

		public enumErrorCodes Pause()
		{
			if (m_Owner.Status == enumRecorderStates.Playing)
			{
				m_Playback.Stop();
				m_iRemaining -= (int)(DateTime.Now - m_Started).TotalMilliseconds;
				m_Owner.Status = enumRecorderStates.PlayerPaused;
			}
			return enumErrorCodes.Success;
		}

		public enumErrorCodes Resume()
		{
			if (m_Owner.Status == enumRecorderStates.PlayerPaused)
				Start(Math.Max(1, m_iRemaining));
			return enumErrorCodes.Success;
		}

		/// <summary>
		/// The recorded sound as a WAV file in unmanaged memory, valid until the next call.
		/// </summary>
		public IntPtr GetMemoryPtr()
		{
			byte[] wav = m_Owner.m_Sound.ToWav();
			if (m_Memory != IntPtr.Zero)
				Marshal.FreeHGlobal(m_Memory);
			m_Memory = Marshal.AllocHGlobal(wav.Length);
			Marshal.Copy(wav, 0, m_Memory, wav.Length);
			return m_Memory;
		}

		public int GetMemorySize()
		{
			return 44 + m_Owner.m_Sound.Pcm.Length;
		}

		public enumErrorCodes RequestReduceToRange(int beginMs, int endMs)
		{
			Sound s = m_Owner.m_Sound;
			int begin = s.Offset(beginMs), end = s.Offset(endMs);
			byte[] pcm = new byte[Math.Max(0, end - begin)];
			Array.Copy(s.Pcm, begin, pcm, 0, pcm.Length);
			s.Pcm = pcm;
			m_Owner.RaiseEditDone();
			return enumErrorCodes.Success;
		}

		public enumErrorCodes RequestDeleteRange(int beginMs, int endMs)
		{
			Sound s = m_Owner.m_Sound;
			int begin = s.Offset(beginMs), end = Math.Max(begin, s.Offset(endMs));
			byte[] pcm = new byte[s.Pcm.Length - (end - begin)];
			Array.Copy(s.Pcm, 0, pcm, 0, begin);
			Array.Copy(s.Pcm, end, pcm, begin, s.Pcm.Length - end);
			s.Pcm = pcm;
			m_Owner.RaiseEditDone();
			return enumErrorCodes.Success;
		}
	}

	/// <summary>
	/// The live level display: not drawn.
	/// </summary>
	public class WaveformDisplay
	{
		public enumErrorCodes Create(IntPtr window)
		{
			return enumErrorCodes.Success;
		}

		public enumErrorCodes Show(bool show)
		{
			return enumErrorCodes.Success;
		}
	}

	public class WaveformAnalyzer
	{
		private AudioSoundRecorder m_Owner;
		private WAVEFORM_ANALYZER_SETTINGS m_Settings;
		private bool m_bSelection;
		private int m_iBegin, m_iEnd, m_iViewBegin, m_iViewEnd = -1;

		internal WaveformAnalyzer(AudioSoundRecorder owner)
		{
			m_Owner = owner;
		}

		/// <summary>
		/// The control the waveform is drawn in, made on the window given to Create.
		/// </summary>
		public Control View { get; private set; }

		public enumErrorCodes Create(IntPtr parent, int left, int top, int width, int height)
		{
			Control host = Control.FromHandle(parent);
			View = new Control();
			View.SetBounds(left, top, width, height);
			View.BackColor = Color.Black;
			View.Paint += View_Paint;
			int dragStart = 0;
			View.MouseDown += (s, e) => { dragStart = ToMs(e.X); SetSelection(false, 0, 0); };
			View.MouseUp += (s, e) =>
			{
				int end = ToMs(e.X);
				SetSelection(true, Math.Min(dragStart, end), Math.Max(dragStart, end));
				m_Owner.RaiseSelectionChange(true, m_iBegin, m_iEnd);
			};
			if (host != null)
			{
				host.Controls.Add(View);
				View.BringToFront();
			}
			return enumErrorCodes.Success;
		}

		private int ToMs(int x)
		{
			int end = m_iViewEnd < 0 ? m_Owner.m_Sound.Duration : m_iViewEnd;
			return m_iViewBegin + (int)((long)(end - m_iViewBegin) * Math.Max(0, Math.Min(x, View.Width)) / Math.Max(1, View.Width));
		}

		private void View_Paint(object sender, PaintEventArgs e)
		{
			Sound s = m_Owner.m_Sound;
			int width = View.Width, mid = View.Height / 2;
			if (m_bSelection)
			{
				int end = m_iViewEnd < 0 ? s.Duration : m_iViewEnd;
				float scale = width / (float)Math.Max(1, end - m_iViewBegin);
				e.Graphics.FillRectangle(Brushes.DimGray, (m_iBegin - m_iViewBegin) * scale, 0, (m_iEnd - m_iBegin) * scale, View.Height);
			}
			if (s.Bits != 16 || s.Pcm.Length == 0)
				return;
			int samples = s.Pcm.Length / 2;
			for (int x = 0; x < width; x++)
			{
				int from = (int)((long)samples * x / width), to = Math.Max(from + 1, (int)((long)samples * (x + 1) / width));
				int peak = 0;
				for (int i = from; i < to && i < samples; i++)
					peak = Math.Max(peak, Math.Abs((int)BitConverter.ToInt16(s.Pcm, i * 2)));
				int h = peak * mid / 32768;
				e.Graphics.DrawLine(Pens.Lime, x, mid - h, x, mid + h);
			}
		}

		public void GetGraphicalSettings(ref WAVEFORM_ANALYZER_SETTINGS settings)
		{
			settings = m_Settings;
		}

		/// <summary>
		/// The flags are only kept for GetGraphicalSettings; View_Paint draws no amplitude rulers
		/// and no scrollbar, which the real analyzer shows or hides according to these flags.
		/// </summary>
		public void SetGraphicalSettings(WAVEFORM_ANALYZER_SETTINGS settings)
		{
			m_Settings = settings;
		}

		public enumErrorCodes AnalyzeFullSound()
		{
			m_Owner.RaiseAnalysis();
			if (View != null)
				View.Invalidate();
			return enumErrorCodes.Success;
		}

		public void GetSelection(ref bool available, ref int beginMs, ref int endMs)
		{
			available = m_bSelection;
			beginMs = m_iBegin;
			endMs = m_iEnd;
		}

		public void SetSelection(bool available, int beginMs, int endMs)
		{
			m_bSelection = available;
			m_iBegin = beginMs;
			m_iEnd = endMs;
			if (View != null)
				View.Invalidate();
		}

		public void SetDisplayRange(int beginMs, int endMs)
		{
			m_iViewBegin = beginMs;
			m_iViewEnd = endMs;
			if (View != null)
				View.Invalidate();
		}
	}
}
