/*
 * A text box that remembers whether its text was edited, by typing or pasting, since HasChanged
 * was last reset.
 */
using System;
using System.Windows.Forms;

namespace TORVATIA.Controls
{
	public class TextBoxModPaste : TextBox, Changeable
	{
		private bool m_bHasChanged = false;

		public bool HasChanged
		{
			get { return m_bHasChanged; }
			set { m_bHasChanged = value; }
		}

		protected override void OnTextChanged(EventArgs e)
		{
			m_bHasChanged = true;
			base.OnTextChanged(e);
		}
	}
}
