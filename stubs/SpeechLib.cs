/*
 * Stand-in for SpeechLib, the Windows speech interface AudioCtrl uses. The speaking is handed on to
 * Debian's espeak-ng: the voices are those of `espeak-ng --voices`, and Speak writes the spoken
 * PCM into the output memory stream (SSML with -m when SVSFIsXML is set).
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Text;

namespace SpeechLib
{
	[Flags]
	public enum SpeechVoiceSpeakFlags { SVSFlagsAsync = 1, SVSFIsXML = 8 }

	public class SpObjectToken
	{
		private string m_sDescription;

		public SpObjectToken(string id, string description)
		{
			Id = id;
			m_sDescription = description;
		}

		public string Id { get; private set; }

		/// <summary>
		/// The locale argument is ignored in this stub, unlike SAPI, whose GetDescription gives the
		/// description for the locale asked for.
		/// </summary>
		public string GetDescription(int locale)
		{
			return m_sDescription;
		}
	}

	public interface ISpeechObjectTokens : IEnumerable
	{
		int Count { get; }
		SpObjectToken Item(int index);
	}

	internal class Tokens : ISpeechObjectTokens
	{
		internal ArrayList m_List = new ArrayList();

		public int Count
		{
			get { return m_List.Count; }
		}

		public SpObjectToken Item(int index)
		{
			return (SpObjectToken)m_List[index];
		}

		public IEnumerator GetEnumerator()
		{
			return m_List.GetEnumerator();
		}
	}

	public class SpWaveFormatEx
	{
		public int FormatTag = 1;
		public short Channels;
		public int SamplesPerSec;
		public int AvgBytesPerSec;
		public int BlockAlign;
		public short BitsPerSample;
	}

	public class SpAudioFormat
	{
		internal SpWaveFormatEx m_Format = new SpWaveFormatEx();

		public SpWaveFormatEx GetWaveFormatEx()
		{
			return m_Format;
		}
	}

	public interface SpMemoryStream
	{
		object GetData();
		SpAudioFormat Format { get; }
	}

	public class SpMemoryStreamClass : SpMemoryStream
	{
		internal MemoryStream m_Data = new MemoryStream();
		private SpAudioFormat m_Format = new SpAudioFormat();

		public object GetData()
		{
			return m_Data.ToArray();
		}

		public SpAudioFormat Format
		{
			get { return m_Format; }
		}
	}

	public interface SpVoice
	{
		ISpeechObjectTokens GetVoices(string required, string optional);
		SpObjectToken Voice { get; set; }
		SpMemoryStream AudioOutputStream { get; set; }
		int Speak(string text, SpeechVoiceSpeakFlags flags);
		bool WaitUntilDone(int msTimeout);
	}

	public class SpVoiceClass : SpVoice
	{
		public SpObjectToken Voice { get; set; }
		public SpMemoryStream AudioOutputStream { get; set; }

		/// <summary>
		/// The voices espeak-ng lists: the voice file is the Id, the voice name the description.
		/// </summary>
		public ISpeechObjectTokens GetVoices(string required, string optional)
		{
			// The required and optional attribute filters are ignored in this stub, so every
			// listed voice comes back; SAPI returns only the voices that match them.
			Tokens tokens = new Tokens();
			string[] lines = Run("--voices").Split('\n');
			for (int i = 1; i < lines.Length; i++)
			{
				string[] fields = lines[i].Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
				if (fields.Length >= 5)
					tokens.m_List.Add(new SpObjectToken(fields[4], fields[3].Replace('_', ' ')));
			}
			return tokens;
		}

		/// <summary>
		/// Speaks the text into AudioOutputStream as PCM; the call finishes before it returns.
		/// </summary>
		public int Speak(string text, SpeechVoiceSpeakFlags flags)
		{
			string args = "--stdout" + ((flags & SpeechVoiceSpeakFlags.SVSFIsXML) != 0 ? " -m" : "") + (Voice != null ? " -v " + Voice.Id : "");
			ProcessStartInfo info = new ProcessStartInfo("espeak-ng", args + " --stdin");
			info.UseShellExecute = false;
			info.RedirectStandardInput = true;
			info.RedirectStandardOutput = true;
			info.RedirectStandardError = true;
			MemoryStream wav = new MemoryStream();
			using (Process p = Process.Start(info))
			{
				p.StandardInput.Write(text);
				p.StandardInput.Close();
				p.StandardOutput.BaseStream.CopyTo(wav);
				p.WaitForExit();
				if (p.ExitCode != 0)
					throw new InvalidOperationException("espeak-ng failed: " + p.StandardError.ReadToEnd());
			}
			SpMemoryStreamClass output = AudioOutputStream as SpMemoryStreamClass;
			byte[] data = wav.ToArray();
			if (output == null || data.Length < 44)
				return 0;
			SpWaveFormatEx format = output.Format.m_Format;
			format.FormatTag = BitConverter.ToInt16(data, 20);
			format.Channels = BitConverter.ToInt16(data, 22);
			format.SamplesPerSec = BitConverter.ToInt32(data, 24);
			format.AvgBytesPerSec = BitConverter.ToInt32(data, 28);
			format.BlockAlign = BitConverter.ToInt16(data, 32);
			format.BitsPerSample = BitConverter.ToInt16(data, 34);
			// espeak-ng streams with an open length, so the data runs to the end
			output.m_Data.Write(data, 44, data.Length - 44);
			return 1;
		}

		public bool WaitUntilDone(int msTimeout)
		{
			// Always true at once in this stub, unlike SAPI, whose WaitUntilDone waits up to the
			// timeout and gives false if speaking has not ended.
			return true;
		}

		private static string Run(string args)
		{
			ProcessStartInfo info = new ProcessStartInfo("espeak-ng", args);
			info.UseShellExecute = false;
			info.RedirectStandardOutput = true;
			using (Process p = Process.Start(info))
			{
				string text = p.StandardOutput.ReadToEnd();
				p.WaitForExit();
				return text;
			}
		}
	}
}
