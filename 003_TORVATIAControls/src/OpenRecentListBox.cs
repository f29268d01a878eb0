/*
 * Shows the recently opened files from HKCU\Software\<company>\<product>\OpenRecent as list box
 * entries with shortened paths. The constructor reads the values "1", "2", ... of that key and
 * skips paths that no longer exist on disk. It keeps the full paths in m_Files in the same order as
 * the displayed items. A click on an entry moves its file to the front, rewrites the registry and
 * the entries, and raises FileOpened with the full path.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using System.Windows.Forms;


namespace TORVATIA.Controls
{
	/// <summary>
	/// Summary description for OpenRecentListBox.
	/// </summary>
	public class OpenRecentListBox : System.Windows.Forms.ListBox
	{
		[DllImport("shlwapi.dll")]
		static extern bool PathCompactPathEx(
			System.Text.StringBuilder pszOut, string pszSrc, uint cchMax,
			uint dwFlags);

		public event FileOpenEventHandler FileOpened;

		private ArrayList m_Files = new ArrayList();
		
		public OpenRecentListBox()
		{
			// CreateSubKey opens the key, or creates it on first run, so a fresh profile gives an
			// empty list instead of a missing key.
			RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\"+Application.CompanyName+@"\"+Application.ProductName+@"\OpenRecent");
			int i=1;
			if(key!=null)
			{
				// The values are read by their numbered names, 1 first, so the order is kept.
				String[] names = key.GetValueNames();
				for(int n=1; n<=names.Length; n++)
				{
					String value = Convert.ToString(key.GetValue(n.ToString()));
					if(System.IO.File.Exists(value))
					{
						Items.Add(AddItem(i, value));
						i++;
						m_Files.Add(value);
					}
				}
				key.Close();
			}
			this.Click += new EventHandler(item_Click);
		}

		private void UpdateList()
		{
			int i=1;
			RegistryKey key = Registry.CurrentUser.OpenSubKey(@"Software\"+Application.CompanyName+@"\"+Application.ProductName+@"\OpenRecent",true);
			this.Items.Clear();

			String[] names = key.GetValueNames();
			foreach(String name in names)
				key.DeleteValue(name);

			foreach(String s in m_Files)
			{
				key.SetValue(i.ToString(), s);
				this.Items.Add(this.AddItem(i, s));
				i++;
			}
			key.Close();
		}

		private OpenRecentListBoxItem AddItem(int idx, String file)
		{
			// PathCompactPathEx counts the terminating null in cchMax, so the display text is at
			// most 54 characters, with ellipses standing in for the parts of long paths that are
			// cut.
			System.Text.StringBuilder builder = new System.Text.StringBuilder(55);
			PathCompactPathEx(builder, file, 55, 0);

			OpenRecentListBoxItem item = new OpenRecentListBoxItem();
			item.Text = builder.ToString();
			item.Value = file;
			return item;
		}
		private void item_Click(object sender, System.EventArgs e)
		{
			OpenRecentListBoxItem item = this.SelectedItem as OpenRecentListBoxItem;
			if(item==null)
				return;
			String file = item.Value;

			m_Files.Remove(file);
			m_Files.Insert(0, file);
			UpdateList();
			if(FileOpened!=null)
				FileOpened(this, new FileOpenEventArgs(file));
		}
	}
}
