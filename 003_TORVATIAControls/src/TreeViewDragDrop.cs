/*
 * A tree view whose nodes the user moves by drag and drop: a dragged node is dropped before the
 * node under the pointer, among that node's siblings, or at the end when dropped on no node.
 */
using System.Drawing;
using System.Windows.Forms;

namespace TORVATIA.Controls
{
	public class TreeViewDragDrop : TreeView
	{
		public TreeViewDragDrop()
		{
			AllowDrop = true;
		}

		protected override void OnItemDrag(ItemDragEventArgs e)
		{
			base.OnItemDrag(e);
			DoDragDrop(e.Item, DragDropEffects.Move);
		}

		protected override void OnDragOver(DragEventArgs e)
		{
			base.OnDragOver(e);
			e.Effect = e.Data.GetDataPresent(e.Data.GetFormats()[0]) && e.Data.GetData(e.Data.GetFormats()[0]) is TreeNode ? DragDropEffects.Move : DragDropEffects.None;
		}

		protected override void OnDragDrop(DragEventArgs e)
		{
			base.OnDragDrop(e);
			TreeNode node = e.Data.GetData(e.Data.GetFormats()[0]) as TreeNode;
			if (node == null)
				return;
			Point pt = PointToClient(new Point(e.X, e.Y));
			MoveNode(node, GetNodeAt(pt));
		}

		/// <summary>
		/// Moves node before target; a null target moves it to the end of the top level.
		/// </summary>
		public void MoveNode(TreeNode node, TreeNode target)
		{
			if (node == target || IsAncestor(node, target))
				return;
			node.Remove();
			TreeNodeCollection nodes = target == null ? Nodes : (target.Parent == null ? Nodes : target.Parent.Nodes);
			nodes.Insert(target == null ? nodes.Count : target.Index, node);
			SelectedNode = node;
		}

		private static bool IsAncestor(TreeNode node, TreeNode target)
		{
			for (TreeNode n = target; n != null; n = n.Parent)
				if (n == node)
					return true;
			return false;
		}
	}
}
