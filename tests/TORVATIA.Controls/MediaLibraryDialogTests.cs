/*
 * The media library dialog: its buttons, selection, deletion, clean up, the add routines, preview
 * and the chosen item.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using EldaVia.MediaLibrary;
using TORVATIA.Controls;
using TORVATIA.Objects;
using Xunit;
using Image = TORVATIA.Objects.Image;

namespace Tests.TORVATIA.Controls
{
	public class MediaLibraryDialogTests
	{
		/// <summary>
		/// Builds a PNG of the given size in memory. The pixel at the origin takes its red and
		/// green from width and height, so both must stay within 0 to 255, and images of different
		/// sizes differ in their bytes, not only in their headers.
		/// </summary>
		public static byte[] Png(int width, int height)
		{
			MemoryStream ms = new MemoryStream();
			using (Bitmap bmp = new Bitmap(width, height))
			{
				bmp.SetPixel(0, 0, Color.FromArgb(width, height, 7));
				bmp.Save(ms, ImageFormat.Png);
			}
			// ToArray runs after the using block has disposed the bitmap, so the whole encoded
			// file written by Save is returned.
			return ms.ToArray();
		}

		[Fact]
		public void ShowsSelectsDeletesAddsAndChoosesItems()
		{
			MediaLibrary lib = new MediaLibrary();
			// Four items are added in this order: a PNG, an SWF and an FLV as images, and an MP3
			// as audio. The FLV has 10 frames at 25 fps and a given duration of 5 seconds.
			MediaItem png = new MediaItem(new MediaItemLoad(MediaItem.MediaType.Image, Png(40, 30), ".png", "a.png"));
			MediaItem swf = new MediaItem(new MediaItemLoad(MediaItem.MediaType.Image, TestMedia.Swf(200, 100, 12, 24), ".swf", "b.swf"));
			MediaItem flv = new DurationalMediaItem(new DurationalMediaItemLoad(MediaItem.MediaType.Image, TestMedia.Flv(320, 240, 25, 10), ".flv", "c.flv", 5));
			MediaItem mp3 = new DurationalMediaItem(new DurationalMediaItemLoad(MediaItem.MediaType.Audio, TestMedia.Mp3(TestMedia.Wav(1), "-ac 1"), "mp3", "d.mp3", 1));
			foreach (MediaItem item in new[] { png, swf, flv, mp3 })
				lib.Add(item);
			// Only the PNG and the FLV get holders, so only they count as in use. That is why
			// deleting the PNG asks first, and why clean up keeps the FLV but drops the SWF and
			// the MP3.
			Image pngHolder = TestMedia.Holding(png);
			TestMedia.Holding(flv);

			using (MediaLibMgmtForm form = new MediaLibMgmtForm(lib))
			{
				// Export fills the form: images go into itemContainer1 and audio into
				// itemContainer2, each in library order.
				lib.Export(form);
				form.Show();
				ItemContainer pictures = Ui.Get<ItemContainer>(form, "itemContainer1"), sounds = Ui.Get<ItemContainer>(form, "itemContainer2");
				ButtonItem delete = Ui.Get<ButtonItem>(form, "Delete");
				Button preview = Ui.Get<Button>(form, "btnPreview");
				Assert.Equal(new[] { "a.png", "b.swf", "c.flv" }, new[] { pictures.SubItems[0].Text, pictures.SubItems[1].Text, pictures.SubItems[2].Text });
				// Only the fixed 29-character prefix is compared, since the file size that follows
				// depends on how the PNG was encoded.
				Assert.Equal("Dimensions: 40x30\nFile Size: ", pictures.SubItems[0].Tooltip.Substring(0, 29));
				Assert.StartsWith("Dimensions: 200x100\nFrames: 24\nFrame Rate: 12 frames/sec\n", pictures.SubItems[1].Tooltip);
				Assert.Contains("Dimensions: 320x240\nFrames: 10\nFrame Rate: 25 frames/sec\nDuration: 00:00:05\n", pictures.SubItems[2].Tooltip);
				Assert.Contains("Duration: 00:00:01", sounds.SubItems[0].Tooltip);
				Assert.NotNull(((ButtonItem)pictures.SubItems[0]).Image);
				lib.Export(form);	// a second export shows each item once
				Assert.Single(sounds.SubItems);

				// selecting a picture enables Delete, a sound Preview as well
				((ButtonItem)pictures.SubItems[0]).Checked = true;
				Assert.True(delete.Enabled);
				Assert.False(preview.Enabled);
				((ButtonItem)sounds.SubItems[0]).Checked = true;
				Assert.False(((ButtonItem)pictures.SubItems[0]).Checked);
				Assert.True(preview.Enabled);
				Assert.Same(mp3, form.SelectedItem);
				// While the clip plays, the button reads "&Stop". Until pumps messages for up to
				// ten seconds while it waits for the one-second clip to end and the text to go
				// back.
				preview.PerformClick();
				Assert.Equal("&Stop", preview.Text);
				Assert.True(Ui.Until(() => preview.Text == "&Preview"));

				// an item in use is deleted only when the user agrees
				((ButtonItem)pictures.SubItems[0]).Checked = true;
				// Answer arms a timer that answers the confirmation the delete raises. No leaves
				// all four items.
				Ui.Answer(DialogResult.No);
				delete.RaiseClick();
				Assert.Equal(4, lib.Count);
				Ui.Answer(DialogResult.Yes);
				// Yes removes the PNG from the library and from the container, resets its holder
				// to IMG_NONE and clears the selection.
				delete.RaiseClick();
				Assert.Equal(-1, lib.IndexOf(png));
				Assert.Equal(2, pictures.SubItems.Count);
				Assert.Equal("IMG_NONE", TestMedia.Fields(pngHolder).ImageType);	// the holder dropped it
				Assert.Null(form.SelectedItem);

				// clean up keeps the video in use and drops the rest
				Ui.Answer(DialogResult.Yes, DialogResult.OK);
				Ui.Get<ButtonItem>(form, "buttonItem1").RaiseClick();
				Assert.Single(lib);
				Assert.Same(flv, lib[0]);
				Assert.Single(pictures.SubItems);
				Assert.Empty(sounds.SubItems);

				// the add routines
				string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
				Directory.CreateDirectory(dir);
				File.WriteAllBytes(Path.Combine(dir, "e.png"), Png(20, 10));
				File.WriteAllBytes(Path.Combine(dir, "f.wav"), TestMedia.Wav(2));
				Ui.AnswerFile(Path.Combine(dir, "e.png"));
				// AnswerFile types the path into the open dialog. The new image is appended after
				// the FLV, the one picture left.
				Ui.Get<ButtonItem>(form, "AddImage").RaiseClick();
				Assert.Equal(2, lib.Count);
				Assert.Equal("e.png", pictures.SubItems[1].Text);
				Ui.AnswerFile(Path.Combine(dir, "f.wav"));
				Ui.Get<ButtonItem>(form, "AddAudio").RaiseClick();
				Assert.Equal(3, lib.Count);
				Assert.Equal("f.wav", sounds.SubItems[0].Text);
				// The WAV added as audio is expected to be stored with the extension "mp3" and a
				// duration of 2 seconds.
				Assert.Equal("mp3", TestMedia.Fields(lib[2]).FileExt);
				Assert.Equal(2ul, TestMedia.Fields(lib[2]).Duration);
				string folder = Path.Combine(dir, "folder");
				Directory.CreateDirectory(folder);
				File.WriteAllBytes(Path.Combine(folder, "h.png"), Png(21, 11));
				File.WriteAllBytes(Path.Combine(folder, "i.wav"), TestMedia.Wav(3));
				File.WriteAllText(Path.Combine(folder, "j.txt"), "not media");
				// The folder holds two media files and a text file. Only the media are added, so
				// the count goes from 3 to 5.
				Ui.AnswerFile(folder);
				Ui.Get<ButtonItem>(form, "buttonItem2").RaiseClick();
				Assert.Equal(5, lib.Count);
				Assert.Equal("h.png", pictures.SubItems[2].Text);
				Assert.Equal("i.wav", sounds.SubItems[1].Text);

				// a double click chooses the item
				((ButtonItem)pictures.SubItems[2]).RaiseDoubleClick();
				// A double click closes the dialog with OK.
				Assert.Equal(DialogResult.OK, form.DialogResult);
				((ButtonItem)pictures.SubItems[2]).Checked = true;
				// The library order is FLV, e.png, f.wav, h.png, i.wav, so lib[3] is h.png.
				Assert.Same(lib[3], form.SelectedItem);
			}
		}

	}
}
