/*
 * A fixed, always-on-top dialog with no control box that shows a status line above a progress bar.
 * Callers set ProgressMax, then either assign CurrentPos or call IncreaseProgress once per step.
 * m_iProgress mirrors the position so that the bar can be moved by the difference.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace TORVATIA
{
	/// <summary>
	/// Summary description for ProgressForm.
	/// </summary>
	public class ProgressForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ProgressBar prgProgress;
		private System.Windows.Forms.Label lblProgress;
		private int m_iProgress=0;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public ProgressForm(string title)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			Text = title;
		}

		public int ProgressMax
		{
			set { prgProgress.Maximum = value; }
		}
		public int CurrentPos
		{
			get { return m_iProgress; }
			// Step is set to the difference before PerformStep, so moving from 3 to 7 steps the
			// bar by 4. PerformStep keeps the bar's value within its Minimum and Maximum.
			set { prgProgress.Step = value-m_iProgress; 
				  m_iProgress = value; 
				  prgProgress.PerformStep(); 
				}
		}

		public string Title
		{
			set {
				lblProgress.Text = value;
				// Refresh repaints at once; otherwise a caller doing work on the UI thread would
				// leave the old text on screen.
				Refresh();
			}
		}

		public void IncreaseProgress(string text)
		{
			// The label is updated and repainted before the bar moves, so the text names the step
			// being counted.
			lblProgress.Text = text;
			Refresh();
			prgProgress.Step = 1;
			prgProgress.PerformStep();
			m_iProgress++;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.prgProgress = new System.Windows.Forms.ProgressBar();
			this.lblProgress = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// prgProgress
			// 
			this.prgProgress.Location = new System.Drawing.Point(8, 40);
			this.prgProgress.Name = "prgProgress";
			this.prgProgress.Size = new System.Drawing.Size(456, 23);
			this.prgProgress.TabIndex = 0;
			// 
			// lblProgress
			// 
			this.lblProgress.Location = new System.Drawing.Point(16, 16);
			this.lblProgress.Name = "lblProgress";
			this.lblProgress.Size = new System.Drawing.Size(448, 16);
			this.lblProgress.TabIndex = 1;
			// 
			// ProgressForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(472, 94);
			this.ControlBox = false;
			this.Controls.Add(this.lblProgress);
			this.Controls.Add(this.prgProgress);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "ProgressForm";
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Progress";
			this.TopMost = true;
			this.ResumeLayout(false);

		}
		#endregion
	}
}
