/*
 * The slide type's control and panel built by the factories, and the library buttons filled from
 * media items.
 */
using System;
using System.Collections;
using EldaVia.MediaLibrary;
using TORVATIA;
using TORVATIA.Controls;
using TORVATIA.Objects;
using Tests.TORVATIA;
using Xunit;

namespace Tests.TORVATIA.Controls
{
	/// <summary>
	/// Records which constructor the factory called: SubNode stays -1 when the one-argument
	/// constructor is used.
	/// </summary>
	public class TestSlideCtrl : RCSlideBaseCtrl
	{
		public GUIParameterizable Params;
		public int SubNode = -1;

		public TestSlideCtrl(GUIParameterizable guiParams)
		{
			Params = guiParams;
		}

		public TestSlideCtrl(GUIParameterizable guiParams, int subNode) : this(guiParams)
		{
			SubNode = subNode;
		}
	}

	public class TestSlidePanel : RCSlidePanelCtrl
	{
		public GUIParameterizable Params;

		/// <summary>
		/// The parameters go on to the base panel as well as into Params, so the test can check the
		/// factory passed the same object.
		/// </summary>
		public TestSlidePanel(GUIParameterizable guiParams) : base(guiParams)
		{
			Params = guiParams;
		}
	}

	/// <summary>
	/// The attribute maps the type name Question to the saver, control and panel the factories
	/// build; with ParentControl set, the sub-node is passed to the control's two-argument
	/// constructor.
	/// </summary>
	[SlideType("Question", Saver = typeof(TestSlideSave), Control = typeof(TestSlideCtrl), Panel = typeof(TestSlidePanel), ParentControl = typeof(TestSlideCtrl))]
	public class QuestionSlide : TestSlide
	{
	}

	/// <summary>
	/// No Panel and no ParentControl: the panel factory is expected to give null, and the sub-node
	/// is not passed on.
	/// </summary>
	[SlideType("Plain", Saver = typeof(TestSlideSave), Control = typeof(TestSlideCtrl))]
	public class PlainSlide : TestSlide
	{
	}

	public class FactoryTests
	{
		[Fact]
		public void FactoriesBuildControlsAndPanels()
		{
			SlideTypes types = new SlideTypes();
			// The factories look a name up here and read the SlideType attribute of the class it
			// maps to.
			types["Question"] = typeof(QuestionSlide);
			types["Plain"] = typeof(PlainSlide);
			GUIParameters guiParams = new GUIParameters(new SortedList(), new RCSlideBaseCollection(), null);

			TestSlideCtrl ctrl = (TestSlideCtrl)RCSlideCtrlFactory.Create(types, guiParams, "Question", 2);
			Assert.Same(guiParams, ctrl.Params);
			Assert.Equal(2, ctrl.SubNode);
			Assert.Equal(-1, ((TestSlideCtrl)RCSlideCtrlFactory.Create(types, guiParams, "Question", -1)).SubNode);
			// Plain has no ParentControl, so the sub-node 2 is dropped and SubNode keeps -1.
			Assert.Equal(-1, ((TestSlideCtrl)RCSlideCtrlFactory.Create(types, guiParams, "Plain", 2)).SubNode);	// no parent control
			Assert.Same(guiParams, ((TestSlidePanel)RCSlidePanelFactory.Create(types, guiParams, "Question")).Params);
			Assert.Null(RCSlidePanelFactory.Create(types, guiParams, "Plain"));
			// An unknown name must throw exactly Exception; Assert.Throws fails on any subclass of
			// it.
			Assert.Throws<Exception>(() => RCSlideCtrlFactory.Create(types, guiParams, "Unknown", -1));
			Assert.Throws<Exception>(() => RCSlidePanelFactory.Create(types, guiParams, "Unknown"));
		}

		[Fact]
		public void ButtonsAreFilledFromMediaItems()
		{
			MediaItem png = new MediaItem(new MediaItemLoad(MediaItem.MediaType.Image, MediaLibraryDialogTests.Png(40, 30), ".png", "a.png"));
			MediaItemImageButtonExporter button = new MediaItemImageButtonExporter();
			png.Export(button);
			Assert.Equal("a.png", button.Text);
			Assert.Equal(png.ID, button.Tag);
			// The button image is expected 128 wide even though the picture is only 40 wide.
			Assert.Equal(128, button.Image.Width);
			Assert.StartsWith("Dimensions: 40x30\nFile Size: ", button.Tooltip);

			MediaItem swf = new MediaItem(new MediaItemLoad(MediaItem.MediaType.Image, TestMedia.Swf(200, 100, 12, 24), ".swf", "b.swf"));
			button = new MediaItemImageButtonExporter();
			swf.Export(button);
			// The Swf arguments here give 200x100, 12 frames/sec and 24 frames, and the tooltip
			// adds the frame lines only for Flash movies.
			Assert.StartsWith("Dimensions: 200x100\nFrames: 24\nFrame Rate: 12 frames/sec\nFile Size: ", button.Tooltip);

			// The clip's duration of 125 is expected to show as 00:02:05, 2 minutes and 5 seconds,
			// at the end of the tooltip.
			MediaItem flv = new DurationalMediaItem(new DurationalMediaItemLoad(MediaItem.MediaType.Image, TestMedia.Flv(320, 240, 25, 10), ".flv", "c.flv", 125));
			DurationalMediaItemImageButtonExporter durational = new DurationalMediaItemImageButtonExporter();
			flv.Export(durational);
			Assert.StartsWith("Dimensions: 320x240\nFrames: 10\nFrame Rate: 25 frames/sec\n", durational.Tooltip);
			Assert.EndsWith(" bytes\nDuration: 00:02:05", durational.Tooltip);
			// Items with a duration are expected to put their buttons in the media option group.
			Assert.Equal("media", durational.OptionGroup);
		}
	}
}
