/*
 * Shows each template's thumbnail and name; Choice is the name chosen, starting at the current one.
 */
using System.Collections;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace TORVATIA
{
	public class TemplateSelectForm : TORVATIA.Controls.SimpleDialog
	{
		private ListView m_lvTemplates = new ListView();
		private string m_sChoice;

		public TemplateSelectForm(string current, SortedList templates) : base("Select a Template")
		{
			// Choice starts as the current name, so it stays unchanged when the user selects
			// nothing.
			m_sChoice = current;
			ClientSize = new Size(420, 320);
			m_lvTemplates.Size = new Size(400, 250);
			m_lvTemplates.MultiSelect = false;
			m_lvTemplates.LargeImageList = new ImageList();
			m_lvTemplates.LargeImageList.ImageSize = new Size(64, 64);
			foreach (Template t in templates.Values)
			{
				// A missing thumbnail gets a blank bitmap, so that image indices still line up
				// with the items; Count - 1 is the image just added.
				m_lvTemplates.LargeImageList.Images.Add(File.Exists(t.Thumbnail) ? Image.FromFile(t.Thumbnail) : new Bitmap(64, 64));
				ListViewItem item = m_lvTemplates.Items.Add(t.Name, m_lvTemplates.LargeImageList.Images.Count - 1);
				item.Name = t.Name;
				// The current template starts out selected.
				item.Selected = t.Name == current;
			}
			m_lvTemplates.SelectedIndexChanged += new System.EventHandler(m_lvTemplates_SelectedIndexChanged);
			m_lvTemplates.DoubleClick += new System.EventHandler(m_lvTemplates_DoubleClick);
			AddField("", m_lvTemplates);
		}

		private void m_lvTemplates_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Clearing the selection also raises this event; Choice then keeps the last name, even
			// after Cancel, so callers check the dialog result.
			if (m_lvTemplates.SelectedItems.Count > 0)
				m_sChoice = m_lvTemplates.SelectedItems[0].Name;
		}

		private void m_lvTemplates_DoubleClick(object sender, System.EventArgs e)
		{
			// Setting DialogResult closes the modal dialog as OK.
			DialogResult = DialogResult.OK;
		}

		public string Choice
		{
			get { return m_sChoice; }
		}
	}
}
