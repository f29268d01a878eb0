/*
 * The audio chooser: the text-to-speech voices, speech previewed, an audio file added, a pause,
 * no audio, and the choice carried to and from Audio.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using EldaVia.MediaLibrary;
using TORVATIA.Controls;
using TORVATIA.Objects;
using Xunit;

namespace Tests.TORVATIA.Controls
{
	public class AudioCtrlTests
	{
		private static AudioSave Export(AudioCtrl ctrl)
		{
			AudioSave save = new AudioSave();
			// Reads the control's current choice through an Audio built with the control as its
			// importer, then exports that Audio into a fresh AudioSave so its fields can be
			// compared as strings.
			new Audio((Audio.Importer)ctrl).Export(save);
			return save;
		}

		[Fact]
		public void SpeaksAddsFilesPausesAndRoundTrips()
		{
			using (Form host = new Form())
			{
				AudioCtrl ctrl = new AudioCtrl();
				host.Controls.Add(ctrl);
				host.Show();
				List<string> types = new List<string>();
				ctrl.AudioTypeChanged += (s, e) => types.Add(e.Type.ToString());

				// a voice chosen from the menu
				ButtonItem tts = Ui.Get<ButtonItem>(ctrl, "menuItemTTS");
				// Voice items are found by Tag, which the asserts expect to hold the voice Id;
				// gmw/en is an espeak-ng voice file name, so espeak-ng must list a voice with that
				// file.
				ButtonItem english = tts.SubItems.Cast<BaseItem>().OfType<ButtonItem>().First(b => (string)b.Tag == "gmw/en");
				english.RaiseClick();
				Assert.Equal("SND_TEXTTOSPEECH", Export(ctrl).AudioType);
				Assert.Equal("gmw/en", Export(ctrl).Voice);
				Assert.Equal("TTS", types.Last());

				// speech previewed through the recorder
				AudioSoundRecorder.AudioSoundRecorder recorder = Ui.Get<AudioSoundRecorder.AudioSoundRecorder>(ctrl, "audioSoundRecorder1");
				// The handler answers the control's request for text by calling TextToSpeech, so
				// the speech is produced within the Preview click.
				ctrl.TextNeeded += (s, e) => ctrl.TextToSpeech("Hello there");
				Ui.Get<ButtonX>(ctrl, "btnxPreview").PerformClick();
				Assert.Equal(AudioSoundRecorder.enumRecorderStates.Playing, recorder.Status);
				// The duration is in ms, and the wide range only checks that some speech was made:
				// a short phrase falls between 0.3 s and 3 s.
				Assert.InRange(recorder.RecordedSound.GetDuration(), 300, 3000);
				Assert.True(Ui.Until(() => recorder.Status == AudioSoundRecorder.enumRecorderStates.SoundIdle));

				// a file added through the host
				string wav = Path.GetTempFileName() + ".wav";
				File.WriteAllBytes(wav, TestMedia.Wav(2));
				MediaItem added = null;
				// The host hands its item back through e.Item; the asserts after SetAudioFile
				// expect the control to keep that exact object.
				ctrl.AudioAdded += (s, e) => e.Item = added = new DurationalMediaItem(new DurationalMediaItemLoad(MediaItem.MediaType.Audio, e.FileBytes, e.FileExt, e.FileName, 2));
				ctrl.SetAudioFile(wav);
				Assert.NotNull(added);
				Assert.True(ctrl.FileSelected);
				Assert.Equal("SND_AUDIOFILE", Export(ctrl).AudioType);
				Assert.Same(added, Export(ctrl).Item);
				Assert.Equal("wav", ctrl.FileExt);

				// a pause, then no audio
				Ui.Answer((form, dialog) => { ((AudioPauseForm)form).Duration = 4; form.DialogResult = DialogResult.OK; });
				Ui.Get<ButtonItem>(ctrl, "menuItemPause").RaiseClick();
				Assert.Equal("SND_NONE", Export(ctrl).AudioType);
				Assert.Equal("4", Export(ctrl).Pause);
				Assert.Equal("Pause", types.Last());
				// A pause is stored as no audio plus a Pause value; choosing No Audio afterwards
				// empties Pause and drops the selected file.
				Ui.Get<ButtonItem>(ctrl, "menuItemNoAudio").RaiseClick();
				Assert.Equal("None", types.Last());
				Assert.Equal("", Export(ctrl).Pause);
				Assert.False(ctrl.FileSelected);

				// an Audio's type and voice shown, and read back
				AudioCtrl other = new AudioCtrl();
				host.Controls.Add(other);
				// Exporting an Audio into a control sets the control from the save's values, and
				// the matching voice item becomes checked.
				new Audio(new AudioSave { AudioType = "SND_TEXTTOSPEECH", Voice = "gmw/en" }).Export(other);
				ButtonItem otherEnglish = Ui.Get<ButtonItem>(other, "menuItemTTS").SubItems.Cast<BaseItem>().OfType<ButtonItem>().First(b => (string)b.Tag == "gmw/en");
				Assert.True(otherEnglish.Checked);
				Assert.Equal("gmw/en", Export(other).Voice);
				new Audio(new AudioSave { AudioType = "SND_NONE", Pause = "6" }).Export(other);
				Assert.Equal("SND_NONE", Export(other).AudioType);
				Assert.Equal("6", Export(other).Pause);
				Assert.True(Ui.Get<ButtonItem>(other, "menuItemPause").Checked);

				// Audio File chosen with no sound yet: Preview plays nothing
				other.AudioType = "SND_AUDIOFILE";
				Ui.Get<ButtonX>(other, "btnxPreview").PerformClick();
				Assert.Equal(AudioSoundRecorder.enumRecorderStates.SoundIdle, Ui.Get<AudioSoundRecorder.AudioSoundRecorder>(other, "audioSoundRecorder1").Status);

				// a recording the host does not add changes nothing
				int adds = 0;
				other.AudioAdded += (s, e) => adds++;
				// The answers nest in dialog order: first the no-microphone message box, then the
				// recorder form, whose private m_FileBytes is set by reflection to a WAV from
				// TestMedia, then one more dialog answered OK.
				Ui.Answer((box, none) =>	// no microphone here: the user is told
				{
					Ui.Answer((form, dialog) =>
					{
						typeof(AudioRecorder).GetField("m_FileBytes", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(form, TestMedia.Wav(1));
						Ui.Answer(DialogResult.OK);
						form.DialogResult = DialogResult.OK;
					});
					box.DialogResult = DialogResult.OK;
				});
				Ui.Get<ButtonItem>(other, "menuitemRecord").RaiseClick();
				// The AudioAdded handler ran once but set no Item, so the control's Item stays
				// null.
				Assert.Equal(1, adds);
				Assert.Null(other.Item);
			}
		}
	}
}
