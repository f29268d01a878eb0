/*
 * The base of the small dialogs: labelled fields stacked above OK and Cancel buttons.
 */
using System.Drawing;
using System.Windows.Forms;

namespace TORVATIA.Controls
{
	/// <summary>
	/// Derived dialogs add their fields in the constructor; each AddField call puts a new row below
	/// the last.
	/// </summary>
	public class SimpleDialog : Form
	{
		private FlowLayoutPanel m_Fields = new FlowLayoutPanel();
		protected Button m_btnOK = new Button();

		public SimpleDialog(string title)
		{
			Text = title;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = MinimizeBox = false;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new Size(280, 120);
			m_Fields.Dock = DockStyle.Fill;
			m_Fields.FlowDirection = FlowDirection.TopDown;
			m_Fields.Padding = new Padding(8);
			// The flow runs right to left, so Cancel, added first, sits at the far right and OK
			// sits to its left.
			FlowLayoutPanel buttons = new FlowLayoutPanel();
			buttons.Dock = DockStyle.Bottom;
			buttons.FlowDirection = FlowDirection.RightToLeft;
			buttons.Height = 34;
			Button cancel = new Button();
			cancel.Text = "Cancel";
			cancel.DialogResult = DialogResult.Cancel;
			m_btnOK.Text = "OK";
			m_btnOK.DialogResult = DialogResult.OK;
			buttons.Controls.Add(cancel);
			buttons.Controls.Add(m_btnOK);
			// The Fill panel is added before the bottom strip because docking lays out later-added
			// controls first; the strip takes the bottom 34 pixels and the fields fill the rest.
			Controls.Add(m_Fields);
			Controls.Add(buttons);
			// Enter clicks OK and Esc clicks Cancel, and each button's DialogResult closes a modal
			// dialog with that result.
			AcceptButton = m_btnOK;
			CancelButton = cancel;
		}

		/// <summary>
		/// Every label is 90 pixels wide, so the fields of all rows line up.
		/// </summary>
		protected T AddField<T>(string label, T field) where T : Control
		{
			FlowLayoutPanel row = new FlowLayoutPanel();
			row.AutoSize = true;
			Label text = new Label();
			text.Text = label;
			text.Width = 90;
			text.TextAlign = ContentAlignment.MiddleLeft;
			row.Controls.Add(text);
			row.Controls.Add(field);
			m_Fields.Controls.Add(row);
			return field;
		}

		/// <summary>
		/// Setting Value outside 0 to maximum throws, which is why ImageEditorForm clamps a
		/// picture's size with Math.Min before setting it.
		/// </summary>
		protected NumericUpDown AddNumber(string label, int maximum)
		{
			NumericUpDown number = new NumericUpDown();
			number.Maximum = maximum;
			number.Minimum = 0;
			return AddField(label, number);
		}
	}
}
