/*
 * Keeps a most-recent-first list of up to five opened files as sub-items of a DotNetBar menu
 * button. The list is stored as numbered values under the same OpenRecent registry key. FileOpen
 * and a click on a sub-item both move the file to the front of m_Files and call UpdateList.
 * UpdateList rewrites the registry values "1", "2", ... and rebuilds the sub-items from m_Files. A
 * click also raises FileOpened with the full path taken from the sub-item's Tag.
 */
using System;
using System.IO;
using System.Collections;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using System.Windows.Forms;

namespace TORVATIA.Controls
{
	/// <summary>
	/// Summary description for OpenRecentMenuItem.
	/// </summary>
	public class OpenRecentMenuItem : DevComponents.DotNetBar.ButtonItem
	{
		[DllImport("shlwapi.dll")]
		static extern bool PathCompactPathEx(
			System.Text.StringBuilder pszOut, string pszSrc, uint cchMax,
			uint dwFlags);

		public event FileOpenEventHandler FileOpened;

		private ArrayList m_Files = new ArrayList();
		/// <summary>
		/// The cap is applied only in FileOpen; the constructor loads every existing path it finds
		/// in the registry.
		/// </summary>
		private int m_iMaxCount = 5;

		public OpenRecentMenuItem()
		{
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
						SubItems.Add(AddItem(i, value));
						i++;
						m_Files.Add(value);
					}
				}
				key.Close();
			}
		}

		/// <summary>
		/// With five files [a,b,c,d,e], opening f drops e and gives [f,a,b,c,d], while opening c
		/// gives [c,a,b,d,e]. Paths are matched by exact, case-sensitive string equality.
		/// </summary>
		public void FileOpen(String file)
		{
			bool blInList=false;
			this.SubItems.Clear();
			for(int i=0; i<m_Files.Count; i++)
			{
				if(((String)m_Files[i]) == file)
				{
					blInList = true;
					break;
				}
			}
			if(!blInList)
			{
				if(m_Files.Count>=m_iMaxCount)
					m_Files.RemoveAt(m_iMaxCount-1);
				m_Files.Insert(0, file);
				UpdateList();
			}
			else
			{
				m_Files.Remove(file);
				m_Files.Insert(0, file);
				UpdateList();
			}
		}

		private void UpdateList()
		{
			int i=1;
			RegistryKey key = Registry.CurrentUser.OpenSubKey(@"Software\"+Application.CompanyName+@"\"+Application.ProductName+@"\OpenRecent",true);
			this.SubItems.Clear();

			// All old values are deleted first, so entries beyond the new count do not linger and
			// the numbering restarts at 1.
			String[] names = key.GetValueNames();
			foreach(String name in names)
				key.DeleteValue(name);

			foreach(String s in m_Files)
			{
				key.SetValue(i.ToString(), s);
				this.SubItems.Add(this.AddItem(i, s));
				i++;
			}
			key.Close();
		}

		private DevComponents.DotNetBar.ButtonItem AddItem(int idx, String file)
		{
			System.Text.StringBuilder builder = new System.Text.StringBuilder(50);
			PathCompactPathEx(builder, file, 50, 0);
			DevComponents.DotNetBar.ButtonItem item = new DevComponents.DotNetBar.ButtonItem();
			// Indices 1 to 9 get a "&n " prefix, which makes that digit the item's keyboard access
			// key; higher indices get no prefix.
			if(idx<10)
				item.Text = "&"+idx+" "+builder.ToString();
			else
				item.Text = builder.ToString();
			item.Tooltip = file;
			// Tag keeps the full path, because Text holds the compacted form and cannot be used to
			// reopen the file.
			item.Tag = file;
			item.Click+=new EventHandler(item_Click);
			return item;
		}
		private void item_Click(object sender, System.EventArgs e)
		{
			DevComponents.DotNetBar.ButtonItem item = sender as DevComponents.DotNetBar.ButtonItem;

			m_Files.Remove(item.Tag as String);
			m_Files.Insert(0, item.Tag as String );
			UpdateList();
			if(FileOpened!=null)
				FileOpened(this, new FileOpenEventArgs( item.Tag as String ));
		}
	}
	/// <summary>
	/// Carries the full path of the chosen file to FileOpened handlers.
	/// </summary>
	public class FileOpenEventArgs: EventArgs
	{
		String m_sFile;
		public FileOpenEventArgs(String file)
		{
			m_sFile = file;
		}

		public String FileName
		{
			get { return m_sFile; }
		}
	}

}
