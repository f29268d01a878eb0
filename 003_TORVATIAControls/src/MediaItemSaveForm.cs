/*
 * Names a new media library item of the given type.
 */
using System.Windows.Forms;
using EldaVia.MediaLibrary;

namespace TORVATIA.Controls
{
	public class MediaItemSaveForm : SimpleDialog
	{
		private TextBox m_txtName;
		private MediaItem.MediaType m_Type;

		public MediaItemSaveForm() : base("Save to the Media Library")
		{
			m_txtName = AddField("Name:", new TextBox());
			// AddField gives back the text box it placed, so the width can be set after it joins
			// its row.
			m_txtName.Width = 160;
		}

		public MediaItem.MediaType MediaType
		{
			get { return m_Type; }
			// Setting the type also retitles the dialog with the enum's name, so Image gives "Save
			// Image to the Media Library".
			set { m_Type = value; Text = "Save " + value + " to the Media Library"; }
		}

		public string MediaItemName
		{
			get { return m_txtName.Text; }
			set { m_txtName.Text = value; }
		}
	}
}
