/*
 * Window messages the list views send through user32: the extended list view style and a
 * sub-item's icon.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace TORVATIA.Controls
{
	public class Win32
	{
		public enum MessageType
		{
			LVM_FIRST = 0x1000,
			LVM_SETITEM = LVM_FIRST + 6,
			LVM_SETEXTENDEDLISTVIEWSTYLE = LVM_FIRST + 54,
		}

		private const int LVIF_IMAGE = 0x2;

		[StructLayout(LayoutKind.Sequential)]
		private struct LVITEM
		{
			public int mask;
			public int iItem;
			public int iSubItem;
			public int state;
			public int stateMask;
			public IntPtr pszText;
			public int cchTextMax;
			public int iImage;
			public IntPtr lParam;
			public int iIndent;
		}

		[DllImport("user32.dll")]
		private static extern int SendMessage(IntPtr hWnd, int msg, int wParam, int lParam);

		[DllImport("user32.dll")]
		private static extern int SendMessage(IntPtr hWnd, int msg, int wParam, ref LVITEM item);

		public static int SendMessage(Control control, MessageType msg, int wParam, int lParam)
		{
			return SendMessage(control.Handle, (int)msg, wParam, lParam);
		}

		/// <summary>
		/// Shows image (an index in the small image list, or -1 for none) in a sub-item.
		/// </summary>
		public static int SetSubItemIcon(ListView listView, int item, int subItem, int image)
		{
			LVITEM lvi = new LVITEM();
			lvi.mask = LVIF_IMAGE;
			lvi.iItem = item;
			lvi.iSubItem = subItem;
			lvi.iImage = image;
			return SendMessage(listView.Handle, (int)MessageType.LVM_SETITEM, 0, ref lvi);
		}
	}
}
