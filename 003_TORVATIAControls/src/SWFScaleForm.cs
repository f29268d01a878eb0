/*
 * Asks for the size, in pixels, at which a Flash movie is shown.
 */
namespace TORVATIA.Controls
{
	public class SWFScaleForm : SimpleDialog
	{
		private System.Windows.Forms.NumericUpDown m_numWidth, m_numHeight;

		public SWFScaleForm() : base("Flash Scaling")
		{
			m_numWidth = AddNumber("Width:", 4000);
			m_numHeight = AddNumber("Height:", 4000);
		}

		public int SwfWidth
		{
			get { return (int)m_numWidth.Value; }
			set { m_numWidth.Value = value; }
		}

		public int SwfHeight
		{
			get { return (int)m_numHeight.Value; }
			set { m_numHeight.Value = value; }
		}
	}
}
