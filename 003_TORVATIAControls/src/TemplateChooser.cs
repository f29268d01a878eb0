/*
 * Shows the thumbnail of the chosen slide template and lets the user pick another by clicking it.
 * Templates come as a SortedList keyed by name. The constructor preselects the first template
 * marked Default, the Template setter selects by name, and a click opens TemplateSelectForm. Each
 * of these disposes the old picture, assigns a new bitmap built from the thumbnail, and raises
 * TemplateChanged.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace TORVATIA.Controls
{
	public class TemplateChooser : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.ToolTip toolTip1;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label label1;

		public event System.EventHandler TemplateChanged;

		System.Collections.SortedList m_Templates = null;
		private string m_sTemplate="";

		public TemplateChooser( System.Collections.SortedList templates ) : this()
		{
			m_Templates = templates;
			if( m_Templates != null )
			{
				System.Collections.IEnumerator e = m_Templates.Values.GetEnumerator();
				while( e.MoveNext() )
				{
					TORVATIA.Template t = e.Current as TORVATIA.Template;
					if( t.Default )
					{
						if( pictureBox1.Image != null )
							pictureBox1.Image.Dispose();
						pictureBox1.Image = new Bitmap( t.Thumbnail );
						this.m_sTemplate = t.Name;
						if( TemplateChanged != null )
							TemplateChanged( this, new System.EventArgs() );
						break;
					}
				}
			}
		}
		/// <summary>
		/// Returns null when no template is selected or the name is not in the list.
		/// </summary>
		public TORVATIA.Template TemplateObject { get { return m_Templates == null ? null : m_Templates[m_sTemplate] as TORVATIA.Template; } }
		public string Template
		{
			get{ return m_sTemplate;}
			set
			{
				// A null or empty name is ignored and leaves the current choice.
				if( value != null && value != "" )
				{
					TORVATIA.Template t = m_Templates[value] as TORVATIA.Template;
					if( t != null )
					{
						if( pictureBox1.Image != null )
							pictureBox1.Image.Dispose();
						pictureBox1.Image = new Bitmap( t.Thumbnail );
						this.m_sTemplate = value;
						if( TemplateChanged != null )
							TemplateChanged( this, new System.EventArgs() );
					}
					else
					{
						// An unknown name falls back to the first template in key order; with keys
						// "Basic" and "Wide", setting "Old" selects "Basic". The stored name then
						// comes from that template's Name. An empty list leaves the current choice.
						System.Collections.IEnumerator e = m_Templates.Values.GetEnumerator();
						e.Reset();
						if( !e.MoveNext() )
							return;
						t = e.Current as TORVATIA.Template;
						if( pictureBox1.Image != null )
							pictureBox1.Image.Dispose();
						pictureBox1.Image = new Bitmap( t.Thumbnail );
						this.m_sTemplate = t.Name;
						if( TemplateChanged != null )
							TemplateChanged( this, new System.EventArgs() );
					}
				}
			}
		}

		public TemplateChooser()
		{
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.toolTip1 = new System.Windows.Forms.ToolTip( this.components );
			this.label1 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// pictureBox1
			// 
			this.pictureBox1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pictureBox1.Location = new System.Drawing.Point( 0, 16 );
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size( 96, 96 );
			this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pictureBox1.TabIndex = 0;
			this.pictureBox1.TabStop = false;
			this.toolTip1.SetToolTip( this.pictureBox1, "Click to Change Template" );
			this.pictureBox1.Click += new System.EventHandler( this.pictureBox1_Click );
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point( 8, 0 );
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size( 90, 16 );
			this.label1.TabIndex = 1;
			this.label1.Text = "Slide Template";
			this.Controls.Add( this.label1 );
			this.Controls.Add( this.pictureBox1 );
			this.Name = "TemplateChooser";
			this.Size = new System.Drawing.Size( 96, 112 );
			this.ResumeLayout( false );
		}

		private void pictureBox1_Click( object sender, System.EventArgs e )
		{
			using( TORVATIA.TemplateSelectForm form = new TORVATIA.TemplateSelectForm( m_sTemplate, m_Templates ) )
			{
				form.ShowDialog();
				// Any result other than OK leaves the current choice and picture as they were.
				if( form.DialogResult == DialogResult.OK )
				{
					m_sTemplate = form.Choice;
					if( pictureBox1.Image != null )
						pictureBox1.Image.Dispose();
					pictureBox1.Image = new Bitmap( ( m_Templates[form.Choice] as TORVATIA.Template ).Thumbnail );
					if( TemplateChanged != null )
						TemplateChanged( this, new System.EventArgs() );
				}
			}
		}	
	}
}
