/*
 * The audio recorder: recording from the input that stands for the microphone, playing, cropping
 * to and removing a selection, and the MP3 it gives; and the path without a microphone.
 */
using System;
using System.IO;
using System.Windows.Forms;
using AudioSoundRecorder;
using DevComponents.DotNetBar;
using TORVATIA.Controls;
using Xunit;
using Recorder = AudioSoundRecorder.AudioSoundRecorder;

namespace Tests.TORVATIA.Controls
{
	public class AudioRecorderTests
	{
		/// <summary>
		/// Drags over the waveform from one position to another, in ms.
		/// </summary>
		private static void Select(Recorder recorder, int beginMs, int endMs)
		{
			Control view = recorder.DisplayWaveformAnalyzer.View;
			int duration = recorder.RecordedSound.GetDuration();
			// A position in ms becomes a pixel x as ms times view width over the sound's duration,
			// with long keeping the product from overflowing; 500 ms on a 600 px view of an 8000
			// ms sound gives 500 * 600 / 8000 = 37.
			Ui.Call(view, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, (int)((long)beginMs * view.Width / duration), 5, 0));
			Ui.Call(view, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, (int)((long)endMs * view.Width / duration), 5, 0));
		}

		[Fact]
		public void RecordsPlaysEditsAndGivesMp3()
		{
			string input = Path.GetTempFileName() + ".wav";
			File.WriteAllBytes(input, TestMedia.Wav(8));
			// The recorder takes its input from the WAV named by this variable; without it no
			// microphone is found, as the end of the test shows.
			Environment.SetEnvironmentVariable(Recorder.InputVariable, input);
			try
			{
				using (AudioRecorder form = new AudioRecorder())
				{
					form.Show();
					Recorder recorder = Ui.Get<Recorder>(form, "audioSoundRecorder1");
					LabelItem status = Ui.Get<LabelItem>(form, "lblStatus"), duration = Ui.Get<LabelItem>(form, "lblDuration");
					Func<string, ButtonX> button = name => Ui.Get<ButtonX>(form, name);
					Assert.True(button("btnxRecord").Enabled);

					button("btnxRecord").PerformClick();
					Assert.Equal("Recording", status.Text);
					// Recording goes on until at least 3000 ms have come in; the duration label
					// then reads under ten seconds.
					Assert.True(Ui.Until(() => recorder.RecordedSound.GetDuration() >= 3000));
					Assert.StartsWith("00:00:0", duration.Text);
					button("btnxRecord").PerformClick();
					Assert.Equal("Idle", status.Text);
					Assert.Equal(enumRecorderStates.SoundIdle, recorder.Status);

					button("btnxPlay").PerformClick();
					Assert.Equal("Playing", status.Text);
					Assert.Equal(enumRecorderStates.Playing, recorder.Status);
					button("btnxPause").PerformClick();
					Assert.Equal(enumRecorderStates.PlayerPaused, recorder.Status);
					button("btnxPause").PerformClick();
					Assert.True(Ui.Until(() => status.Text == "Idle"));

					Select(recorder, 500, 2500);
					Assert.True(button("btnCropToSel").Enabled);
					// The 500 to 2500 ms selection is 2000 ms; cropping keeps only that, within 50
					// ms of pixel rounding.
					button("btnCropToSel").PerformClick();
					Assert.InRange(recorder.RecordedSound.GetDuration(), 1950, 2050);
					Assert.False(button("btnCropToSel").Enabled);
					Select(recorder, 0, 600);
					// Removing the first 600 ms of the 2000 ms left leaves about 1400 ms.
					button("btnRemoveSel").PerformClick();
					Assert.InRange(recorder.RecordedSound.GetDuration(), 1350, 1450);

					// Closing asks whether to keep the recording; the Yes is queued before Close
					// so the modal question is answered, and the asserts show the result is MP3.
					Ui.Answer(DialogResult.Yes);
					form.Close();
					Assert.Equal("mp3", form.FileExt);
					// Both the form's Duration and the MP3 length are expected as 1 for about 1400
					// ms of sound.
					Assert.Equal(1ul, form.Duration);
					RCAudioConversion.MP3Info info = new RCAudioConversion.MP3Info();
					info.Open(form.FileBytes);
					Assert.Equal(1ul, info.AudioLength);
				}
			}
			finally
			{
				// Cleared in finally so a failed assert cannot leave the input set for the
				// no-microphone part below or for other tests.
				Environment.SetEnvironmentVariable(Recorder.InputVariable, null);
			}

			// without the input there is no microphone: the user is told, and cannot record
			Ui.Answer(DialogResult.OK);
			using (AudioRecorder form = new AudioRecorder())
			{
				Assert.False(Ui.Get<ButtonX>(form, "btnxRecord").Enabled);
				Assert.False(Ui.Get<ButtonX>(form, "btnxPlay").Enabled);
			}
		}
	}
}
