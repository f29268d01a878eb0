/*
 * Asks for the size, in pixels, at which a video clip is shown.
 */
namespace TORVATIA.Controls
{
	public class FLVScaleForm : SimpleDialog
	{
		private System.Windows.Forms.NumericUpDown m_numWidth, m_numHeight;

		public FLVScaleForm() : base("Video Scaling")
		{
			m_numWidth = AddNumber("Width:", 4000);
			m_numHeight = AddNumber("Height:", 4000);
		}

		public int FLVWidth
		{
			get { return (int)m_numWidth.Value; }
			set { m_numWidth.Value = value; }
		}

		public int FLVHeight
		{
			get { return (int)m_numHeight.Value; }
			set { m_numHeight.Value = value; }
		}
	}
}
