/*
 * Carries the title of a slide to handlers of SlideChangedEventHandler.
 */
using System;

namespace TORVATIA.Controls
{
	/// <summary>
	/// Summary description for SlideChangedEvent.
	/// </summary>
	public class SlideChangedEventArgs
	{
		String m_sSlideTitle;
		public SlideChangedEventArgs(String title)
		{
			m_sSlideTitle = title;
		}

		public String SlideTitle
		{
			get { return m_sSlideTitle; }
		}
	}
}
