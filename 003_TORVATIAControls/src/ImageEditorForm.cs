/*
 * Shows a media item's picture and resizes it through ImageUtilities, by default to the size the
 * template asks for (ImgWidth and ImgHeight, when set). A media item exports into it, and after
 * OK imports from it the resized picture as JPEG bytes with ".jpg".
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using EldaVia.MediaLibrary;

namespace TORVATIA.Controls
{
	public class ImageEditorForm : SimpleDialog, MediaItem.Exporter, MediaItem.Importer
	{
		private PictureBox m_picImage = new PictureBox();
		private NumericUpDown m_numWidth, m_numHeight;
		private byte[] m_FileBytes;
		private string m_sType, m_sID, m_sFileName, m_sFileExt;
		private int m_iImgWidth, m_iImgHeight;

		public ImageEditorForm() : base("Edit Image")
		{
			ClientSize = new Size(520, 400);
			m_picImage.Size = new Size(380, 240);
			m_picImage.SizeMode = PictureBoxSizeMode.Zoom;
			AddField("", m_picImage);
			m_numWidth = AddNumber("Width:", 4000);
			m_numHeight = AddNumber("Height:", 4000);
			m_btnOK.Click += new EventHandler(m_btnOK_Click);
		}

		public int ImgWidth
		{
			set { m_iImgWidth = value; }
		}

		public int ImgHeight
		{
			set { m_iImgHeight = value; }
		}

		private void m_btnOK_Click(object sender, EventArgs e)
		{
			ApplySize();
		}

		/// <summary>
		/// Resizes the picture to the chosen size, keeping its aspect ratio, as JPEG.
		/// </summary>
		public void ApplySize()
		{
			ImageUtilities util = new ImageUtilities(new MemoryStream(m_FileBytes));
			util.Resize((int)m_numWidth.Value, (int)m_numHeight.Value);
			MemoryStream ms = new MemoryStream();
			util.Save(ms);
			m_FileBytes = ms.ToArray();
			m_sFileExt = ".jpg";
		}

		#region MediaItem.Exporter and Importer
		public byte[] FileBytes
		{
			get { return m_FileBytes; }
			set
			{
				m_FileBytes = value;
				Bitmap bmp = new Bitmap(new MemoryStream(value));
				m_picImage.Image = bmp;
				m_numWidth.Value = Math.Min(m_numWidth.Maximum, m_iImgWidth > 0 ? m_iImgWidth : bmp.Width);
				m_numHeight.Value = Math.Min(m_numHeight.Maximum, m_iImgHeight > 0 ? m_iImgHeight : bmp.Height);
			}
		}

		public string Type
		{
			get { return m_sType; }
			set { m_sType = value; }
		}

		public string FileExt
		{
			get { return m_sFileExt; }
			set { m_sFileExt = value; }
		}

		public string ID
		{
			get { return m_sID; }
			set { m_sID = value; }
		}

		public string FileName
		{
			get { return m_sFileName; }
			set { m_sFileName = value; }
		}
		#endregion
	}
}
