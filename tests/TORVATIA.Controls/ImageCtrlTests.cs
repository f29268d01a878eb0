/*
 * The image chooser: pictures, Flash movies and video clips exported into it, its three choices,
 * images added from a file or a drop, its toggles read back through the importers, and Save As.
 */
using System;
using System.Collections.Generic;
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
	public class ImageCtrlTests
	{
		/// <summary>
		/// Clicks a menu item the way a user does: through the picture's right-click menu.
		/// </summary>
		private static void ContextClick(PictureBox pic, string name)
		{
			ContextMenuStrip menu = pic.ContextMenuStrip;
			menu.Show(pic, 1, 1);
			ToolStripItem[] found = menu.Items.Find(name, true);
			found[0].PerformClick();
			menu.Close();
			Ui.Until(() => !menu.Visible);
		}

		[Fact]
		public void RendersChoosesAddsTogglesAndSaves()
		{
			MediaItem png = new MediaItem(new MediaItemLoad(MediaItem.MediaType.Image, MediaLibraryDialogTests.Png(40, 30), ".png", "a.png"));
			MediaItem swf = new MediaItem(new MediaItemLoad(MediaItem.MediaType.Image, TestMedia.Swf(200, 100, 12, 24), ".swf", "b.swf"));
			MediaItem flv = new DurationalMediaItem(new DurationalMediaItemLoad(MediaItem.MediaType.Image, TestMedia.Flv(320, 240, 25, 50), ".flv", "c.flv", 2));
			using (Form host = new Form())
			{
				ImageCtrl2 ctrl = new ImageCtrl2();
				host.Controls.Add(ctrl);
				host.Show();
				PictureBox pic = Ui.Get<PictureBox>(ctrl, "pictureBox1");
				ToolTip tip = Ui.Get<ToolTip>(ctrl, "tipImg");
				Func<string, ButtonItem> item = name => Ui.Get<ButtonItem>(ctrl, name);

				// a bitmap, its fading toggled in the menu, saved as BMP
				TestMedia.Holding(png).Export(ctrl);
				Assert.NotNull(pic.Image);
				Assert.StartsWith("Name: a.png\nDimensions: 40x30\n", tip.GetToolTip(pic));
				Assert.True(item("tbtnEditImage").Visible);
				Assert.False(item("tbtnScaling").Visible);
				Assert.False(ctrl.IsFlash);
				ContextClick(pic, "menuItemFading");
				ImageSave image = new ImageSave();
				new Image((Image.Importer)ctrl).Export(image);
				Assert.Equal("False", image.FadeEnabled);
				Assert.Same(png, image.Item);
				string saved = Path.GetTempFileName() + ".bmp";
				Ui.AnswerFile(saved);
				item("tbtnSaveAs").RaiseClick();
				Assert.Equal("BM", File.ReadAllText(saved).Substring(0, 2));

				// a Flash movie: wait, no scaling, then custom scaling
				SwfSave swfIn = new SwfSave { Item = swf, ImageType = "IMG_CHOOSE", FadeEnabled = "True", ScaleMode = "AutoScale", SwfHeight = "", SwfWidth = "", WaitForComplete = "False" };
				new SWF((SWF.Importer)swfIn).Export(ctrl);
				Assert.True(ctrl.IsFlash);
				Assert.StartsWith("Name: b.swf\nDimensions: 200x100\nFrames: 24\nFrame Rate: 12 frames/sec\n", tip.GetToolTip(pic));
				Assert.True(item("tbtnWait").Visible);
				Assert.False(item("tbtnFastForward").Visible);
				Assert.False(item("tbtnEditImage").Visible);
				item("tbtnWait").RaiseClick();
				item("tbtnNoScale").RaiseClick();
				SwfSave swfOut = new SwfSave();
				new SWF((SWF.Importer)ctrl).Export(swfOut);
				Assert.Equal("True", swfOut.WaitForComplete);
				Assert.Equal("NoScale", swfOut.ScaleMode);
				Ui.Answer((form, dialog) => { ((SWFScaleForm)form).SwfWidth = 300; form.DialogResult = DialogResult.OK; });
				item("tbtnCustomScale").RaiseClick();
				new SWF((SWF.Importer)ctrl).Export(swfOut);
				Assert.Equal("Custom", swfOut.ScaleMode);
				Assert.Equal("300", swfOut.SwfWidth);

				// a video clip: fast forward and scale to fit
				FlvSave flvIn = new FlvSave { Item = flv, ImageType = "IMG_CHOOSE", FadeEnabled = "True", ScaleMode = "AutoScale", MaintainAspectRatio = "True", AllowFastForward = "False" };
				new FLV((FLV.Importer)flvIn).Export(ctrl);
				Assert.True(ctrl.IsFLV);
				Assert.Contains("\nDimensions: 320x240\nFrames: 50\nFrame Rate: 25 frames/sec\nDuration: 00:00:02\n", tip.GetToolTip(pic));
				Assert.True(item("tbtnFastForward").Visible);
				Assert.False(item("tbtnWait").Visible);
				ContextClick(pic, "menuItemFastForward");
				item("tbtnScaleToFit").RaiseClick();
				FlvSave flvOut = new FlvSave();
				new FLV((FLV.Importer)ctrl).Export(flvOut);
				Assert.Equal("True", flvOut.AllowFastForward);
				Assert.Equal("False", flvOut.MaintainAspectRatio);
				Assert.Equal("AutoScale", flvOut.ScaleMode);
				Assert.Equal("320", flvOut.FLVWidth);
				flvIn.MaintainAspectRatio = "True";
				new FLV((FLV.Importer)flvIn).Export(ctrl);
				flvIn.MaintainAspectRatio = "False";	// a clip that scales to fit after one that keeps its shape
				new FLV((FLV.Importer)flvIn).Export(ctrl);
				new FLV((FLV.Importer)ctrl).Export(flvOut);
				Assert.Equal("False", flvOut.MaintainAspectRatio);

				// Previous Image asks the host, No Image clears, Select Image takes a library item
				int previous = 0;
				ctrl.PreviousImageNeeded += (s, e) => previous++;
				Ui.Get<RadioButton>(ctrl, "rdbPrev").Checked = true;
				Assert.Equal("IMG_PREV", ctrl.ImageType);
				Assert.Equal(1, previous);
				Ui.Get<RadioButton>(ctrl, "rdbNoImg").Checked = true;
				Assert.Equal("IMG_NONE", ctrl.ImageType);
				Assert.Null(pic.Image);
				Assert.Null(ctrl.Image);
				ctrl.ShowImageLibrary += (s, e) => e.Item = png;
				Ui.Get<RadioButton>(ctrl, "rdbChoose").Checked = true;
				Ui.Call(Ui.Get<LinkLabel>(ctrl, "lnkLib"), "OnLinkClicked", new LinkLabelLinkClickedEventArgs(null));
				Assert.Same(png, ctrl.Item);
				Assert.StartsWith("Name: a.png\n", tip.GetToolTip(pic));

				// images added from a file and from a drop
				List<string> added = new List<string>();
				ctrl.ImageAdded += (s, e) => { added.Add(e.FileName + e.FileExt); e.Item = new MediaItem(new MediaItemLoad(MediaItem.MediaType.Image, e.FileBytes, e.FileExt, e.FileName)); };
				string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
				Directory.CreateDirectory(dir);
				File.WriteAllBytes(Path.Combine(dir, "e.png"), MediaLibraryDialogTests.Png(20, 10));
				File.WriteAllBytes(Path.Combine(dir, "f.png"), MediaLibraryDialogTests.Png(30, 60));
				Ui.AnswerFile(Path.Combine(dir, "e.png"));
				Ui.Call(Ui.Get<LinkLabel>(ctrl, "linkLabel1"), "OnClick", EventArgs.Empty);
				Assert.StartsWith("Name: e.png\nDimensions: 20x10\n", tip.GetToolTip(pic));
				DataObject drop = new DataObject(DataFormats.FileDrop, new[] { Path.Combine(dir, "f.png") });
				Ui.Call(ctrl, "OnDragDrop", new DragEventArgs(drop, 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy));
				Assert.Equal(new[] { "e.png.png", "f.png.png" }, added);
				Assert.Contains("\nDimensions: 30x60\n", tip.GetToolTip(pic));
				Assert.Equal(new System.Drawing.Size(68, 136), pic.Size);	// the longer side is 136
				Assert.Equal(1, ctrl.Item.ReferenceCount);
				Assert.True(ctrl.HasChanged);

				// an edit kept as a new entry but left unnamed keeps the item shown
				MediaItem shown = ctrl.Item;
				Ui.Answer(DialogResult.OK, DialogResult.Yes, DialogResult.Cancel);
				item("tbtnEditImage").RaiseClick();
				Assert.Equal(2, added.Count);
				Assert.Same(shown, ctrl.Item);

				// a clip that cannot be read shows the placeholder, named
				ctrl.Item = new MediaItem(new MediaItemLoad(MediaItem.MediaType.Image, new byte[] { 1, 2, 3 }, ".swf", "bad.swf"));
				Assert.StartsWith("Name: bad.swf\nFile Size: 3 bytes", tip.GetToolTip(pic));
			}
		}
	}
}
