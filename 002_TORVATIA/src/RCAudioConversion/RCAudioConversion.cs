/*
 * Audio conversion helpers. The encoders are those of the machine's ffmpeg: HasMP3Encoder and
 * HasAACEncoder tell whether it offers them, and ConvertWavToMP3 encodes through it. AddWaveHeader
 * wraps raw PCM in a RIFF/WAVE header.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;

namespace RCAudioConversion
{
	public class RCAudioConversion
	{
		private static string m_sEncoders;

		public RCAudioConversion()
		{
		}

		#region Encoders
		public static bool HasMP3Encoder
		{
			get { return Encoders.Contains(" libmp3lame ") || Encoders.Contains(" mp3 "); }
		}

		public static bool HasAACEncoder
		{
			get { return Encoders.Contains(" aac ") || Encoders.Contains(" libfdk_aac "); }
		}

		/// <summary>
		/// The encoder list of ffmpeg, asked once; empty when ffmpeg can't be run.
		/// </summary>
		private static string Encoders
		{
			get
			{
				if (m_sEncoders == null)
				{
					try
					{
						m_sEncoders = RunFFmpeg("-hide_banner -encoders");
					}
					catch
					{
						m_sEncoders = "";
					}
				}
				return m_sEncoders;
			}
		}
		#endregion

		/// <summary>
		/// Encodes a WAV file to MP3 into output, in two channels when stereo is set and else in one.
		/// </summary>
		public void ConvertWavToMP3(byte[] wav, Stream output, bool stereo)
		{
			string input = Path.GetTempFileName();
			string mp3 = input + ".mp3";
			try
			{
				File.WriteAllBytes(input, wav);
				RunFFmpeg("-y -loglevel error -f wav -i \"" + input + "\" -ac " + (stereo ? 2 : 1) + " -f mp3 \"" + mp3 + "\"");
				byte[] encoded = File.ReadAllBytes(mp3);
				output.Write(encoded, 0, encoded.Length);
			}
			finally
			{
				File.Delete(input);
				File.Delete(mp3);
			}
		}

		/// <summary>
		/// Runs ffmpeg with the given arguments and gives what it printed; a failed run throws.
		/// </summary>
		public static string RunFFmpeg(string arguments)
		{
			ProcessStartInfo info = new ProcessStartInfo("ffmpeg", arguments);
			info.UseShellExecute = false;
			info.RedirectStandardOutput = true;
			info.RedirectStandardError = true;
			using (Process process = Process.Start(info))
			{
				System.Threading.Tasks.Task<string> error = process.StandardError.ReadToEndAsync();
				string text = process.StandardOutput.ReadToEnd();
				process.WaitForExit();
				if (process.ExitCode != 0)
					throw new IOException("ffmpeg failed: " + error.Result);
				return text;
			}
		}

		public static byte[] AddWaveHeader(Alvas.Audio.WaveFormat format, byte[] pcm)
		{
			MemoryStream ms = new MemoryStream();
			BinaryWriter writer = new BinaryWriter(ms);
			writer.Write(Encoding.ASCII.GetBytes("RIFF"));
			writer.Write(36 + pcm.Length);
			writer.Write(Encoding.ASCII.GetBytes("WAVEfmt "));
			writer.Write(16);
			writer.Write(format.wFormatTag);
			writer.Write(format.nChannels);
			writer.Write(format.nSamplesPerSec);
			writer.Write(format.nAvgBytesPerSec);
			writer.Write(format.nBlockAlign);
			writer.Write(format.wBitsPerSample);
			writer.Write(Encoding.ASCII.GetBytes("data"));
			writer.Write(pcm.Length);
			writer.Write(pcm);
			writer.Flush();
			return ms.ToArray();
		}
	}

	/// <summary>
	/// The player AudioCtrl keeps; playback itself goes through the recorder component.
	/// </summary>
	public class RCAudioPlayer
	{
	}
}
