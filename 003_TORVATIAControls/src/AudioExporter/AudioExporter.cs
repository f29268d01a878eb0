/*
 * Converts a sound for the media library: ShowDialog encodes InputFile to MP3 when an MP3 encoder
 * is present and else to AAC (m4a), through ffmpeg, showing its progress, and closes itself with
 * EncodedFile, FileExt and the Duration in seconds.
 */
using System;
using System.IO;
using System.Windows.Forms;
using EldaVia.MediaLibrary;

namespace TORVATIA.Controls.AudioExporter
{
	public class AudioExporter : Form
	{
		private ProgressBar m_Progress = new ProgressBar();
		private byte[] m_InputFile, m_EncodedFile;
		private string m_sFileExt;
		private ulong m_iDuration;
		private static readonly string[] m_Extensions = { ".mp3", ".wav", ".wma", ".ogg", ".aac", ".mp4", ".m4a" };

		public AudioExporter()
		{
			Text = "Converting Audio";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new System.Drawing.Size(300, 40);
			m_Progress.Dock = DockStyle.Fill;
			Controls.Add(m_Progress);
		}

		public byte[] InputFile
		{
			set { m_InputFile = value; }
		}

		public byte[] EncodedFile
		{
			get { return m_EncodedFile; }
		}

		public string FileExt
		{
			get { return m_sFileExt; }
		}

		public ulong Duration
		{
			get { return m_iDuration; }
		}

		/// <summary>
		/// An open-dialog filter of the sound files MediaItem.IsSupportedAudio takes.
		/// </summary>
		public string AvailableAudioFormats
		{
			get
			{
				string patterns = "";
				foreach (string ext in m_Extensions)
					if (MediaItem.IsSupportedAudio("x" + ext))
						patterns += (patterns == "" ? "*" : ";*") + ext;
				return "Audio Files (" + patterns + ")|" + patterns;
			}
		}

		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);
			try
			{
				Convert();
				DialogResult = DialogResult.OK;
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, "The audio could not be converted: " + ex.Message, "Audio", MessageBoxButtons.OK, MessageBoxIcon.Error);
				DialogResult = DialogResult.Cancel;
			}
			Close();
		}

		/// <summary>
		/// Decodes the input to WAV to measure it, then encodes it.
		/// </summary>
		private void Convert()
		{
			bool mp3 = RCAudioConversion.RCAudioConversion.HasMP3Encoder;
			string input = Path.GetTempFileName(), wav = input + ".wav", output = input + (mp3 ? ".mp3" : ".m4a");
			try
			{
				File.WriteAllBytes(input, m_InputFile);
				RCAudioConversion.RCAudioConversion.RunFFmpeg("-y -loglevel error -i \"" + input + "\" -acodec pcm_s16le \"" + wav + "\"");
				m_Progress.Value = 50;
				Application.DoEvents();
				RCAudioConversion.MP3Info info = new RCAudioConversion.MP3Info();
				info.Open(wav);
				m_iDuration = info.AudioLength;
				info.Close();
				RCAudioConversion.RCAudioConversion.RunFFmpeg("-y -loglevel error -i \"" + wav + "\" " + (mp3 ? "-f mp3" : "-c:a aac -f mp4") + " \"" + output + "\"");
				m_Progress.Value = 100;
				m_EncodedFile = File.ReadAllBytes(output);
				m_sFileExt = mp3 ? "mp3" : "m4a";
			}
			finally
			{
				File.Delete(input);
				File.Delete(wav);
				File.Delete(output);
			}
		}
	}
}
