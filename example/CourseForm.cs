/*
 * Edits a course file: an RC element holding the media library and the course's media packages.
 * The packages are listed in a MediaPackageListView, and the selected row's image and narrative
 * controls are shown beside it. The host's part is done here: media that the controls add goes
 * into the library (or the item with the same content is taken), and the library dialog answers
 * the requests for a library item.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using EldaVia.MediaLibrary;
using TORVATIA.Controls;
using TORVATIA.Objects;

namespace Example
{
	public class CourseForm : Form
	{
		#region Variables
		private string m_sFile;
		private MediaLibrary m_Library;
		private MediaPackageListView m_List = new MediaPackageListView();
		private Panel m_Editor = new Panel();
		#endregion

		public CourseForm(string file)
		{
			m_sFile = file;
			Text = "Course - " + Path.GetFileName(file);
			ClientSize = new System.Drawing.Size(900, 500);
			FlowLayoutPanel buttons = new FlowLayoutPanel();
			buttons.Dock = DockStyle.Top;
			buttons.Height = 34;
			Button library = new Button(), save = new Button();
			library.Text = "&Media Library...";
			library.AutoSize = true;
			save.Text = "&Save";
			library.Click += new EventHandler(library_Click);
			save.Click += new EventHandler(save_Click);
			buttons.Controls.Add(library);
			buttons.Controls.Add(save);
			m_List.Dock = DockStyle.Left;
			m_List.Width = 250;
			m_List.SelectedIndexChanged += List_SelectedIndexChanged;
			m_List.ImageAdded += Media_ImageAdded;
			m_List.AudioAdded += Media_AudioAdded;
			m_List.ShowImageLibrary += new ShowImageLibraryEventHandler(List_ShowImageLibrary);
			m_List.ShowAudioLibrary += new ShowAudioLibraryEventHandler(List_ShowAudioLibrary);
			m_Editor.Dock = DockStyle.Fill;
			m_Editor.AutoScroll = true;
			Controls.Add(m_Editor);
			Controls.Add(m_List);
			Controls.Add(buttons);
			LoadCourse();
		}

		#region Course file
		/// <summary>
		/// Reads the library and the packages; a missing file is made as an empty course.
		/// </summary>
		private void LoadCourse()
		{
			if (!File.Exists(m_sFile))
				File.WriteAllText(m_sFile, "<RC><MEDIALIBRARY /><MediaPackages /></RC>");
			XmlDocument doc = new XmlDocument();
			doc.Load(m_sFile);
			m_Library = new MediaLibrary(new MediaLibrarySave(doc.SelectSingleNode("RC/MEDIALIBRARY")));
			MediaPackageCollection packages = new MediaPackageCollection();
			foreach (XmlNode node in doc.SelectNodes("RC/MediaPackages/MediaPackage"))
			{
				MediaPackageSave save = new MediaPackageSave();
				save.ImageAdded += Media_ImageAdded;
				save.AudioAdded += Media_AudioAdded;
				save.Import(node);
				packages.Add(new MediaPackage(save));
			}
			packages.Export(m_List);
		}

		private void SaveCourse()
		{
			m_List.Save();
			using (XmlTextWriter writer = new XmlTextWriter(m_sFile, System.Text.Encoding.UTF8))
			{
				writer.Formatting = Formatting.Indented;
				writer.WriteStartElement("RC");
				writer.WriteStartElement("MEDIALIBRARY");
				MediaLibrarySave library = new MediaLibrarySave();
				m_Library.Export(library);
				library.Render(writer);
				writer.WriteEndElement();
				writer.WriteStartElement("MediaPackages");
				foreach (MediaPackageListView.MediaPackageListViewItem row in m_List)
				{
					MediaPackageSave save = new MediaPackageSave();
					new MediaPackage(row).Export(save);
					writer.WriteStartElement("MediaPackage");
					save.Render(writer);
					writer.WriteEndElement();
				}
				writer.WriteEndElement();
				writer.WriteEndElement();
			}
			m_List.HasChanged = false;
		}
		#endregion

		#region Host's part
		private void library_Click(object sender, EventArgs e)
		{
			ChooseFromLibrary();
		}

		private void save_Click(object sender, EventArgs e)
		{
			SaveCourse();
		}

		private void List_SelectedIndexChanged(object sender, EventArgs e)
		{
			MediaPackageListView.MediaPackageListViewItem row = m_List.SelectedMediaPackageControl;
			m_Editor.Controls.Clear();
			if (row == null)
				return;
			row.NarrativeControl.Dock = DockStyle.Fill;
			row.ImageControl.Dock = DockStyle.Left;
			m_Editor.Controls.Add(row.NarrativeControl);
			m_Editor.Controls.Add(row.ImageControl);
		}

		/// <summary>
		/// The library item with this content or ID, or null when new content must be added.
		/// </summary>
		private MediaItem Find(byte[] bytes, string id)
		{
			int index = bytes != null && bytes.Length > 0 ? m_Library.IndexOf(bytes) : m_Library.IndexOf(id);
			return index >= 0 ? m_Library[index] : null;
		}

		private void Media_ImageAdded(object sender, ImageAddEventArgs e)
		{
			e.Item = Find(e.FileBytes, e.ID);
			if (e.Item == null && e.FileBytes != null && e.FileBytes.Length > 0)
			{
				e.Item = new MediaItem(new MediaItemLoad(MediaItem.MediaType.Image, e.FileBytes, e.FileExt, e.FileName ?? ""));
				m_Library.Add(e.Item);
			}
		}

		private void Media_AudioAdded(object sender, AudioAddEventArgs e)
		{
			e.Item = Find(e.FileBytes, e.ID);
			if (e.Item == null && e.FileBytes != null && e.FileBytes.Length > 0)
			{
				e.Item = new DurationalMediaItem(new DurationalMediaItemLoad(MediaItem.MediaType.Audio, e.FileBytes, e.FileExt, e.FileName ?? "", e.Duration));
				m_Library.Add(e.Item);
			}
		}

		private void List_ShowImageLibrary(object sender, ShowImageLibraryEventArgs e)
		{
			e.Item = ChooseFromLibrary();
		}

		private void List_ShowAudioLibrary(object sender, ShowAudioLibraryEventArgs e)
		{
			e.Item = ChooseFromLibrary();
		}

		/// <summary>
		/// Shows the library dialog; its chosen item, or null.
		/// </summary>
		private MediaItem ChooseFromLibrary()
		{
			using (MediaLibMgmtForm form = new MediaLibMgmtForm(m_Library))
			{
				m_Library.Export(form);
				return form.ShowDialog(this) == DialogResult.OK ? form.SelectedItem : null;
			}
		}
		#endregion
	}
}
