/*
 * The Flash preview control: the address the player is given and the movie's calls as FlashEvent.
 */
using System;
using System.Collections;
using AxShockwaveFlashObjects;
using PreviewerLibrary;
using Xunit;

namespace Tests.PreviewerLibrary
{
	public class FlashControlTests
	{
		private static AxShockwaveFlash Player(FlashControl control)
		{
			// The test relies on the control holding exactly one child, the player; the Single
			// asserts below check that it stays one after each load.
			return (AxShockwaveFlash)control.Controls[0];
		}

		[Fact]
		public void LoadsMoviesAndRaisesTheirCalls()
		{
			using (FlashControl control = new FlashControl())
			{
				string dir = "file://" + Environment.CurrentDirectory + "/";
				// The asserts show the arguments fill player, slide, slideURLPath, curSlideNum,
				// totalSlides, iVolume and debug, in that order, while the address lists iVolume
				// before curSlideNum.
				control.loadFlash("player.swf", "t.swf", "d.xml", "2", "5", "80", "false");
				Assert.Single(control.Controls);
				Assert.Equal(dir + "player.swf?slide=t.swf&slideURLPath=d.xml&iVolume=80&curSlideNum=2&totalSlides=5&debug=false&debugLevel=4&previewMode=true", Player(control).Movie);

				// A load with only the movie: the leading ./ is expected to be dropped, and Single
				// shows the old player is replaced rather than a second one added.
				control.loadFlash("./x.swf");
				Assert.Single(control.Controls);
				Assert.Equal(dir + "x.swf", Player(control).Movie);

				string name = null;
				ArrayList args = null;
				control.FlashEvent += (s, e) => { name = e.CommandName; args = e.ParamList; };
				Player(control).DeliverFlashCall("<invoke name=\"cmd\" returntype=\"xml\"><arguments><string>a</string><number>2</number></arguments></invoke>");
				Assert.Equal("cmd", name);
				// Number arguments are expected back as strings, so ParamList holds "2", not a
				// number.
				Assert.Equal(new object[] { "a", "2" }, args.ToArray());
				Player(control).DeliverFlashCall("<invoke name=\"next\" returntype=\"xml\"><arguments></arguments></invoke>");
				Assert.Equal("next", name);
				// An empty arguments element is expected to give an empty list, not null.
				Assert.Empty(args);
			}
		}
	}
}
