/*
 * The windows that remember where they were, through the options store, and the progress window.
 */
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using TORVATIA;
using TORVATIA.Controls;
using Xunit;

namespace Tests.TORVATIA.Controls
{
	public class FormTests
	{
		private static MemoryForm Open()
		{
			MemoryForm form = new MemoryForm { Name = "TestMemoryForm", StartPosition = FormStartPosition.Manual };
			form.Show();
			return form;
		}

		[Fact]
		public void MemoryFormRemembersPositionSizeAndMaximized()
		{
			File.Delete(RCOptionsConfig.FileName);
			MemoryForm form = Open();
			form.Location = new Point(120, 90);
			form.Size = new Size(300, 200);
			form.Close();
			Assert.Equal("90", new RCOptionsConfig().GetValue("TestMemoryForm-pos-top"));

			form = Open();
			Assert.Equal(new Point(120, 90), form.Location);
			Assert.Equal(new Size(300, 200), form.Size);
			form.Close();

			// maximized is stored as -1 by -1, and comes back; with no window manager under Xvfb
			// no window can be maximized, so this form's window is never made
			form = new MemoryForm { Name = "TestMemoryForm", WindowState = FormWindowState.Maximized };
			Ui.Call(form, "OnClosed", System.EventArgs.Empty);
			Assert.Equal("-1", new RCOptionsConfig().GetValue("TestMemoryForm-size-width"));
			form = new MemoryForm { Name = "TestMemoryForm" };
			Ui.Call(form, "OnLoad", System.EventArgs.Empty);
			Assert.Equal(FormWindowState.Maximized, form.WindowState);
			form.Dispose();
		}

		[Fact]
		public void ProgressFormSteps()
		{
			using (ProgressForm form = new ProgressForm("Importing"))
			{
				form.Show();
				ProgressBar bar = Ui.Get<ProgressBar>(form, "prgProgress");
				form.ProgressMax = 10;
				form.CurrentPos = 3;
				Assert.Equal(3, bar.Value);
				form.IncreaseProgress("Slide 4");
				Assert.Equal(4, bar.Value);
				Assert.Equal("Slide 4", Ui.Get<Label>(form, "lblProgress").Text);
				form.CurrentPos = 7;
				Assert.Equal(7, bar.Value);
			}
		}
	}
}
