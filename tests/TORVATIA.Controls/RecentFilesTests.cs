/*
 * The recent files: the menu keeps the five most recent in the registry with compacted names and
 * reopens them on a click, and the list box shows those that exist.
 */
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using Microsoft.Win32;
using TORVATIA.Controls;
using Xunit;

namespace Tests.TORVATIA.Controls
{
	public class RecentFilesTests
	{
		[Fact]
		public void KeepsFiveRecentFilesAndReopensThem()
		{
			string key = @"Software\" + Application.CompanyName + @"\" + Application.ProductName + @"\OpenRecent";
			Registry.CurrentUser.DeleteSubKeyTree(key, false);
			string dir = Path.Combine(Path.GetTempPath(), "a-rather-long-folder-name-for-recent-files", Path.GetRandomFileName());
			Directory.CreateDirectory(dir);
			List<string> files = new List<string>();
			for (int i = 0; i < 6; i++)
			{
				files.Add(Path.Combine(dir, "course-" + i + ".xml"));
				File.WriteAllText(files[i], "<RC/>");
			}

			OpenRecentMenuItem menu = new OpenRecentMenuItem();
			Assert.Equal(0, menu.SubItems.Count);
			foreach (string f in files)
				menu.FileOpen(f);
			Assert.Equal(5, menu.SubItems.Count);
			Assert.Equal(files[5], menu.SubItems[0].Tag);
			Assert.Equal(files[1], menu.SubItems[4].Tag);
			string text = menu.SubItems[0].Text;
			Assert.StartsWith("&1 " + dir.Substring(0, 10), text);
			Assert.Equal(files[5], menu.SubItems[0].Tooltip);

			menu.FileOpen(files[3]);
			Assert.Equal(new object[] { files[3], files[5], files[4], files[2], files[1] }, Tags(menu));
			string opened = null;
			menu.FileOpened += (s, e) => opened = e.FileName;
			((ButtonItem)menu.SubItems[2]).RaiseClick();
			Assert.Equal(files[4], opened);
			Assert.Equal(new object[] { files[4], files[3], files[5], files[2], files[1] }, Tags(menu));
			using (RegistryKey values = Registry.CurrentUser.OpenSubKey(key))
			{
				Assert.Equal(5, values.GetValueNames().Length);
				Assert.Equal(files[4], values.GetValue("1"));
			}

			// a new menu and the list box read the registry in its order; the list box skips missing
			// files, and a click on an entry reopens it
			Assert.Equal(new object[] { files[4], files[3], files[5], files[2], files[1] }, Tags(new OpenRecentMenuItem()));
			File.Delete(files[5]);
			using (OpenRecentListBox list = new OpenRecentListBox())
			{
				Assert.Equal(4, list.Items.Count);
				list.FileOpened += (s, e) => opened = e.FileName;
				list.SelectedIndex = 2;
				Ui.Call(list, "OnClick", System.EventArgs.Empty);
				Assert.Equal(files[2], opened);
				Assert.Equal(new object[] { files[2], files[4], files[3], files[1] }, new object[] { ((OpenRecentListBoxItem)list.Items[0]).Value,
					((OpenRecentListBoxItem)list.Items[1]).Value, ((OpenRecentListBoxItem)list.Items[2]).Value, ((OpenRecentListBoxItem)list.Items[3]).Value });
			}
		}

		private static object[] Tags(OpenRecentMenuItem menu)
		{
			List<object> tags = new List<object>();
			foreach (BaseItem item in menu.SubItems)
				tags.Add(item.Tag);
			return tags.ToArray();
		}
	}
}
