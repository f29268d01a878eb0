/*
 * A drag-and-drop tree that a slide collection fills through the exporter calls. StartList clears
 * the nodes and suspends painting, and EndList resumes it. Each StartRow adds one top-level node
 * with its icon and, for a collectable slide, one child per sub-slide. The ImageList reuses an
 * image when the same object is already in it. Delete raises DeletePressed, and HasChanged is true
 * when any top-level node is flagged.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using TORVATIA.Objects;

namespace TORVATIA.Controls
{
	/// <summary>
	/// Summary description for SlideCollectionTreeView.
	/// </summary>
	public class SlideCollectionTreeView : TreeViewDragDrop, 
											TORVATIA.Objects.RCSlideBaseCollection.Exporter,
											Changeable
	{
		public event EventHandler DeletePressed;
		public class SlideCollectionTreeNode : System.Windows.Forms.TreeNode, TORVATIA.Objects.RCSlideBase.ExporterName, TORVATIA.Objects.RCSlideBase.ExporterIcon
		{
			private bool hasChanged=false;
			private System.Drawing.Image m_Image;
			public String SlideName{ set{ Text = value; } }

			public System.Drawing.Image Icon
			{
				get { return m_Image; }
				set { m_Image = value; }
			}

			public bool HasChanged
			{
				get{return hasChanged;}
				set{hasChanged = value;}
			}
		}
		public SlideCollectionTreeNode DragNode = null;
		public SlideCollectionTreeNode DropNode = null;
		public SlideCollectionTreeView()
		{
			AllowDrop = true;
		}
		
		public void SetNodeValue(SlideCollectionTreeNode t, TORVATIA.Objects.RCSlideBase slide)
		{

			// Only top-level nodes are renamed; child nodes keep their text.
			if(t.Parent==null)
				slide.ExportName(t);
		}

		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			if(keyData == Keys.Delete)
			{
				// Delete is consumed even when no node is selected or no handler is attached, so
				// the base tree never handles that key.
				if(this.SelectedNode != null
					&& DeletePressed!=null)
					DeletePressed(this, new EventArgs());
				return true;
			}
			else return base.ProcessCmdKey (ref msg, keyData);
		}

		#region RCSlideBaseCollection.Exporter Members
		public void StartList()
		{
			Nodes.Clear();
			this.BeginUpdate();
		}
		public TORVATIA.Objects.RCSlideBase StartRow
		{
			set
			{
				SlideCollectionTreeNode tnode = new SlideCollectionTreeNode();
				value.ExportName(tnode);
				value.ExportIcon(tnode);

				bool blLoaded = false;
				int cnt = 0;
				if(ImageList!=null)
				{
					foreach(System.Drawing.Image image in ImageList.Images)
					{
						// Images are compared by reference, so an equal but separate image object
						// is added again.
						if(image == tnode.Icon)
						{
							blLoaded = true;
							break;
						}
						cnt++;
					}
				}
				if(blLoaded)
				{
					tnode.ImageIndex=cnt;
					tnode.SelectedImageIndex = cnt;
				}
				else if(ImageList!=null)
				{
					// cnt equals the image count before the add, which is the new image's index;
					// for example, three images and no match give index 3.
					ImageList.Images.Add(tnode.Icon);
					tnode.ImageIndex=cnt;
					tnode.SelectedImageIndex = cnt;			
				}
				this.Refresh();
				if(value is TORVATIA.Objects.Collectable)
				{
					TORVATIA.Objects.Collectable slide = value as TORVATIA.Objects.Collectable;
					for(int i=0; i<slide.Count; i++)
					{
						TORVATIA.Objects.RCSlideBase subslide = slide[i] as TORVATIA.Objects.RCSlideBase;
						SlideCollectionTreeNode subnode = new SlideCollectionTreeNode();
						subslide.ExportName(subnode);
						// Child nodes always use the first image in the list.
						subnode.ImageIndex=0;
						subnode.SelectedImageIndex = 0;
						tnode.Nodes.Add(subnode);
					}
				}
				Nodes.Add(tnode);
			}
		}
		public void EndRow()
		{
		}
		public void EndList()
		{
			this.EndUpdate();
		}
		#endregion

		#region Changeable Members

		public bool HasChanged
		{
			get
			{
				// Only top-level nodes are checked; flags set on child nodes are not counted.
				foreach(SlideCollectionTreeNode node in Nodes)
				{
					if(node.HasChanged) return true;
				}
				return false;
			}
			set
			{
				foreach(SlideCollectionTreeNode node in Nodes)
				{
					node.HasChanged = value;
				}
			}
		}

		#endregion
	}
}
