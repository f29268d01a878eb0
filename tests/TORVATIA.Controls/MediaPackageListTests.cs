/*
 * The media package list and the media package text control: packages shown as rows, renamed,
 * reordered by dragging, deleted, looking up the previous image and following the template; and a
 * package's image and narratives carried through the text control with its icons.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using EldaVia.MediaLibrary;
using TORVATIA;
using TORVATIA.Controls;
using TORVATIA.Objects;
using Xunit;
using Image = TORVATIA.Objects.Image;

namespace Tests.TORVATIA.Controls
{
	public class MediaPackageListTests
	{
		/// <summary>
		/// Builds a package with the short text, an Image holder set to IMG_CHOOSE with the item or
		/// to IMG_NONE when image is null, and one narrative for each text with a pause-only audio.
		/// </summary>
		private static MediaPackage Package(string text, MediaItem image, params string[] narratives)
		{
			NarrativeCollection coll = new NarrativeCollection();
			foreach (string n in narratives)
				coll.Add(NarrativeListTests.Narrative(n, new AudioSave { AudioType = "SND_NONE", Pause = "2" }));
			return new MediaPackage(new MediaPackageSave { ShortText = text, Image = TestMedia.Holding(image, image == null ? "IMG_NONE" : "IMG_CHOOSE"), NarrativeCollection = coll });
		}

		[Fact]
		public void ListsRenamesReordersDeletesAndFollowsTheTemplate()
		{
			MediaItem png = new MediaItem(new MediaItemLoad(MediaItem.MediaType.Image, MediaLibraryDialogTests.Png(40, 30), ".png", "a.png"));
			MediaPackageCollection packages = new MediaPackageCollection();
			// A has the image, B has two narratives, and C has neither.
			packages.Add(Package("A", png));
			packages.Add(Package("B", null, "one", "two"));
			packages.Add(Package("C", null));
			using (Form host = new Form { Size = new Size(400, 400) })
			{
				MediaPackageListView list = new MediaPackageListView { Dock = DockStyle.Fill };
				host.Controls.Add(list);
				host.Show();
				// Export makes one row per package, and each row carries its own image and
				// narrative controls.
				packages.Export(list);
				Assert.Equal(new[] { "A", "B", "C" }, new[] { list.Items[0].Text, list.Items[1].Text, list.Items[2].Text });
				MediaPackageListView.MediaPackageListViewItem a = (MediaPackageListView.MediaPackageListViewItem)list.Items[0];
				MediaPackageListView.MediaPackageListViewItem b = (MediaPackageListView.MediaPackageListViewItem)list.Items[1];
				Assert.Same(png, a.ImageControl.Item);
				Assert.Equal(2, b.NarrativeControl.Items.Count);
				// HasChanged is reset so that the next assertion shows the label edit alone sets
				// it.
				list.HasChanged = false;

				// a label edit marks the list changed
				Ui.Call(list, "OnBeforeLabelEdit", new LabelEditEventArgs(0));
				Assert.True(list.InLabelEdit);
				Ui.Call(list, "OnAfterLabelEdit", new LabelEditEventArgs(0, "A2"));
				Assert.False(list.InLabelEdit);
				Assert.True(list.HasChanged);

				// the previous image: B takes A's, A asks the host
				CollPreviousImageNeededEventArgs asked = null;
				list.PreviousImageNeeded += (s, e) => asked = e;
				// With IMG_PREV, B takes the image of the row above it, A's PNG, so its picture
				// box fills without raising PreviousImageNeeded.
				b.ImageControl.ImageType = "IMG_PREV";
				Assert.NotNull(Ui.Get<PictureBox>(b.ImageControl, "pictureBox1").Image);
				Assert.Null(asked);
				// A has no row above it, so the list raises PreviousImageNeeded for the host to
				// answer.
				a.ImageControl.ImageType = "IMG_PREV";
				Assert.NotNull(asked);

				// a template change reaches every row
				list.TemplateChanged(new Template("T", "", "t.png", "t.swf", "p.swf", "240", "320", true));
				foreach (MediaPackageListView.MediaPackageListViewItem row in list.Items)
				{
					// The template was built with "240" and "320", and every row is expected to
					// take them as height 240 and width 320.
					Assert.Equal(240, Ui.Get<int>(row.ImageControl, "m_iHeight"));
					Assert.Equal(320, Ui.Get<int>(row.ImageControl, "m_iWidth"));
				}

				// dragging A onto C
				MediaPackageListView.DragCompleteEventArgs done = null;
				list.DragComplete += (s, e) => done = e;
				// The drop point lies five pixels into C's row, halfway down, turned into screen
				// coordinates because the drag event carries screen coordinates.
				Rectangle target = list.Items[2].Bounds;
				Point screen = list.PointToScreen(new Point(target.X + 5, target.Y + target.Height / 2));
				// The data dragged is A's row object itself.
				Ui.Call(list, "OnDragDrop", new DragEventArgs(new DataObject(a), 0, screen.X, screen.Y, DragDropEffects.Move, DragDropEffects.Move));
				Assert.Equal(new[] { "B", "C", "A" }, new[] { list.Items[0].Text, list.Items[1].Text, list.Items[2].Text });
				// A dragged from index 0 and dropped at index 2 ends last, after C.
				Assert.Equal(0, done.DragIndex);
				Assert.Equal(2, done.DropIndex);
				Assert.Same(a, done.SourceItem);
				Assert.Same(packages[0], list.SelectedMediaPackage);	// the package moved with its row
				Assert.Same(a.ImageControl, ((MediaPackageListView.MediaPackageListViewItem)list.Items[2]).ImageControl);	// and its controls

				// the Delete key
				int deletes = 0;
				list.DeletePressed += (s, e) => deletes++;
				list.Items[0].Selected = true;
				// ProcessCmdKey takes the message by reference, so the arguments go in an array.
				// True means the key was handled, and DeletePressed fires once.
				object[] args = { new Message(), Keys.Delete };
				Assert.True((bool)Ui.Call(list, "ProcessCmdKey", args));
				Assert.Equal(1, deletes);

				// listed again, the old rows are no longer called on a template change
				packages.Export(list);
				// Three packages give three entries after the second export, so the first export's
				// handlers are not kept on top of them.
				Assert.Equal(3, list.TemplateChangedCallback.GetInvocationList().Length);
			}
		}

		[Fact]
		public void TextControlCarriesImageAndNarratives()
		{
			// An SWF of 100 by 50 at 12 fps with 5 frames.
			MediaItem swf = new MediaItem(new MediaItemLoad(MediaItem.MediaType.Image, TestMedia.Swf(100, 50, 12, 5), ".swf", "m.swf"));
			using (Form host = new Form())
			{
				MediaPackageTextControl text = new MediaPackageTextControl();
				host.Controls.Add(text);
				host.Show();
				MediaPackage package = Package("Hello", null, "one", "two");
				package.Export(text);
				Assert.Equal("Hello", text.ShortText);
				PictureBox imageIcon = Ui.Get<PictureBox>(text, "pictureBox1"), narrativeIcon = Ui.Get<PictureBox>(text, "pictureBox2");
				ToolTip tip = Ui.Get<ToolTip>(text, "toolTip1");
				// Without an image the image icon stays empty. The narrative icon shows, and its
				// tooltip gives the count.
				Assert.Null(imageIcon.Image);
				Assert.NotNull(narrativeIcon.Image);
				Assert.Equal("This item has 2 associated narratives.", tip.GetToolTip(narrativeIcon));

				text.Image = TestMedia.Holding(swf);
				Assert.NotNull(imageIcon.Image);
				Assert.Equal("This item has an associated image.", tip.GetToolTip(imageIcon));
				// A package built from the text control reads the control back. The image exports
				// as SWF because the item is an SWF.
				MediaPackage back = new MediaPackage(text);
				MediaPackageSave save = new MediaPackageSave();
				back.Export(save);
				Assert.IsType<SWF>(save.Image);
				Assert.Equal(2, save.NarrativeCollection.Count);

				// The helper's options make an MP4 container, stored under .f4v. Setting it
				// through the image control makes text.Image an F4V.
				MediaItem clip = new MediaItem(new MediaItemLoad(MediaItem.MediaType.Image, TestMedia.Mp3(TestMedia.Wav(1), "-f mp4 -c:a aac"), ".f4v", "v.f4v"));
				text.ImageControl.Item = clip;
				Assert.IsType<F4V>(text.Image);
				// An empty collection clears the narrative icon.
				text.NarrativeCollection = new NarrativeCollection();
				Assert.Null(narrativeIcon.Image);
			}
		}
	}
}
