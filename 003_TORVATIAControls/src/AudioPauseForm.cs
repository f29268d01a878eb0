/*
 * Asks how many seconds a narrative without sound pauses.
 */
namespace TORVATIA.Controls
{
	public class AudioPauseForm : SimpleDialog
	{
		private System.Windows.Forms.NumericUpDown m_numDuration;

		public AudioPauseForm() : base("Pause")
		{
			m_numDuration = AddNumber("Seconds:", 3600);
		}

		public int Duration
		{
			get { return (int)m_numDuration.Value; }
			set { m_numDuration.Value = value; }
		}
	}
}
