/*
 * The narrative list: a collection's narratives as rows with their audio icons, a new narrative
 * typed into the blank row, and the collection read back.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using DataRepeater;
using EldaVia.MediaLibrary;
using TORVATIA.Controls;
using TORVATIA.Objects;
using Xunit;

namespace Tests.TORVATIA.Controls
{
	public class NarrativeListTests
	{
		/// <summary>
		/// Wraps a text and an Audio built from the given AudioSave into a Narrative.
		/// </summary>
		public static Narrative Narrative(string text, AudioSave audio)
		{
			return new Narrative(new NarrativeSave { NarrativeText = text, Audio = new Audio(audio) });
		}

		[Fact]
		public void ShowsAddsAndReadsBackNarratives()
		{
			MediaItem sound = new DurationalMediaItem(new DurationalMediaItemLoad(MediaItem.MediaType.Audio, TestMedia.Wav(1), "wav", "s.wav", 1));
			NarrativeCollection narratives = new NarrativeCollection();
			// There is one narrative for each audio type: text to speech, audio file and pause.
			narratives.Add(Narrative("one", new AudioSave { AudioType = "SND_TEXTTOSPEECH", Voice = "gmw/en" }));
			narratives.Add(Narrative("two", new AudioSave { AudioType = "SND_AUDIOFILE", Item = sound }));
			narratives.Add(Narrative("three", new AudioSave { AudioType = "SND_NONE", Pause = "3" }));
			using (Form host = new Form())
			{
				NarrativeCollectionCtrlInline list = new NarrativeCollectionCtrlInline();
				host.Controls.Add(list);
				host.Show();
				// Export makes one row per narrative and a blank row at the end for typing a new
				// one, which gives 4 controls for 3 items.
				narratives.Export(list);
				Assert.Equal(3, list.Items.Count);
				Assert.Equal(4, list.Controls.Count);	// and the blank row
				string[] tips = { "This narrative is using Text-To-Speech.", "This narrative has an associated audio file.", "This narrative is set to pause." };
				for (int i = 0; i < 3; i++)
				{
					// Each row's tooltip and icon follow its audio type, in the order of tips.
					Assert.Equal(tips[i], ((DataRepeaterPanel)list.Controls[i]).Tooltip);
					Assert.NotNull(((DataRepeaterPanel)list.Controls[i]).Image);
				}

				int counts = 0;
				list.ItemCountChanged += (s, e) => counts++;
				NarrativeCtrlRow blank = (NarrativeCtrlRow)list.BlankItem;
				// Typing into the blank row turns it into item 4. ItemCountChanged fires once, and
				// a new blank row takes its place.
				Ui.Get<TextBoxModPaste>(blank, "txtNarrative").Text = "four";
				Assert.Equal(4, list.Items.Count);
				Assert.Equal(1, counts);
				Assert.Same(blank, list.Items[3]);
				Assert.NotSame(blank, list.BlankItem);
				Assert.True(list.HasChanged);

				NarrativeCollection back = new NarrativeCollection(list);
				List<string> texts = new List<string>(), types = new List<string>();
				foreach (Narrative n in back)
				{
					NarrativeSave save = new NarrativeSave();
					// The cast picks the ExporterAll form of Export, which fills every field of
					// the save.
					n.Export((Narrative.ExporterAll)save);
					AudioSave audio = new AudioSave();
					save.Audio.Export(audio);
					texts.Add(save.NarrativeText);
					// One key string per narrative holds type, voice, pause and whether the item
					// is the sound, so one assertion checks all of them.
					types.Add(audio.AudioType + ":" + audio.Voice + audio.Pause + (audio.Item == sound ? "sound" : ""));
				}
				Assert.Equal(new[] { "one", "two", "three", "four" }, texts);
				Assert.StartsWith("SND_TEXTTOSPEECH:gmw/en", types[0]);
				Assert.StartsWith("SND_AUDIOFILE:", types[1]);
				Assert.EndsWith("sound", types[1]);
				Assert.Equal("SND_NONE:3", types[2]);
				// The typed narrative is expected to default to text to speech.
				Assert.StartsWith("SND_TEXTTOSPEECH:", types[3]);
			}
		}
	}
}
