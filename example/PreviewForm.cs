/*
 * Previews a course manifest: a FlashControl shows the slide that the StateMachine gives, and
 * Previous and Next step through the slides.
 */
using System;
using System.Windows.Forms;
using PreviewerLibrary;

namespace Example
{
	public class PreviewForm : Form
	{
		private StateMachine m_StateMachine;
		private FlashControl m_Flash = new FlashControl();

		public PreviewForm(string manifest)
		{
			m_StateMachine = new StateMachine(manifest);
			Text = "Preview";
			ClientSize = new System.Drawing.Size(600, 440);
			m_Flash.Dock = DockStyle.Fill;
			FlowLayoutPanel buttons = new FlowLayoutPanel();
			buttons.Dock = DockStyle.Bottom;
			buttons.Height = 34;
			Button previous = new Button(), next = new Button();
			previous.Text = "&Previous";
			next.Text = "&Next";
			previous.Click += new EventHandler(previous_Click);
			next.Click += new EventHandler(next_Click);
			buttons.Controls.Add(previous);
			buttons.Controls.Add(next);
			Controls.Add(m_Flash);
			Controls.Add(buttons);
			Show(m_StateMachine.getSlideData("1", "false", 100));
		}

		private void previous_Click(object sender, EventArgs e)
		{
			Show(m_StateMachine.getPrevSlide("100"));
		}

		private void next_Click(object sender, EventArgs e)
		{
			Show(m_StateMachine.getNextSlide("100"));
		}

		/// <summary>
		/// Loads the player address into the Flash control; the address is relative to the
		/// working directory.
		/// </summary>
		private void Show(string url)
		{
			m_Flash.loadFlash("./" + url);
			Text = "Preview - slide " + m_StateMachine.CurrentSlideNumber + " of " + m_StateMachine.getSlideTitles().Count;
		}
	}
}
