/*
 * The manifest state machine: titles, jumps, steps and the player addresses it builds.
 */
using System.IO;
using PreviewerLibrary;
using Xunit;

namespace Tests.PreviewerLibrary
{
	public class StateMachineTests
	{
		private static string Node(string name, string n)
		{
			return "<" + name + "><Template Name=\"t" + n + ".swf\"/><SlideData Name=\"d" + n + ".xml\"/><Player Name=\"p" + n + ".swf\"/></" + name + ">";
		}

		private static StateMachine Load(string middle)
		{
			string file = Path.GetTempFileName();
			File.WriteAllText(file, "<Manifest>" + Node("Slide", "1").Replace("<Slide>", "<Slide Title=\"Intro\">") + middle +
				"<QuestionGroup>" + Node("Question", "q1") + Node("Question", "q2") + Node("Question", "q3") + "</QuestionGroup>" + Node("Slide", "3") + "</Manifest>");
			return new StateMachine(file);
		}

		[Fact]
		public void WalksSlidesAndQuestionGroups()
		{
			StateMachine sm = Load(Node("Slide", "2"));
			Assert.Equal(new object[] { "Intro", "Slide 2", "Slide 3", "Slide 4" }, sm.getSlideTitles().ToArray());

			string url = sm.getSlideData("3", "true", 40);
			Assert.Equal("pq1.swf?slide=tq1.swf&slideURLPath=dq1.xml&iVolume=40&curURL=TrainingModulePlayer.aspx&prevURL=TrainingModulePlayer.aspx" +
				"&nextURL=TrainingModulePlayer.aspx&reviewThruURL=&returnTYKURL=&followQ=&curSlideNum=3&totalSlides=4&debug=true&debugLevel=4&previewMode=true", url);
			Assert.StartsWith("pq2.swf?slide=tq2.swf&slideURLPath=dq2.xml&iVolume=50&", sm.getNextSlide("50"));
			sm.getNextSlide("50");
			Assert.Equal(3, sm.CurrentSlideNumber);	// still in the group
			Assert.Contains("&curSlideNum=4&", sm.getNextSlide("50"));
			Assert.Equal(4, sm.CurrentSlideNumber);
			Assert.StartsWith("p3.swf?", sm.getNextSlide("50"));	// past the end: the last slide again
			Assert.Equal(4, sm.CurrentSlideNumber);
			Assert.StartsWith("pq3.swf?", sm.getPrevSlide("50"));	// the step past the end is not counted
			Assert.StartsWith("p3.swf?", sm.getSlideData("4", "false", 100));
			Assert.StartsWith("pq3.swf?", sm.getPrevSlide("100"));
			Assert.StartsWith("p1.swf?", sm.getSlideData("1", "false", 100));
			Assert.StartsWith("p1.swf?", sm.getPrevSlide("100"));	// before the start: the first slide again
			Assert.StartsWith("p2.swf?", sm.getNextSlide("100"));

			// a QuestionGroup as the second node: the jump past it counts all its questions
			Assert.StartsWith("p3.swf?", Load("").getSlideData("3", "false", 100));

			// a single slide: a jump past it shows that slide
			string file = Path.GetTempFileName();
			File.WriteAllText(file, "<Manifest>" + Node("Slide", "1") + "</Manifest>");
			Assert.StartsWith("p1.swf?", new StateMachine(file).getSlideData("2", "false", 100));
		}
	}
}
