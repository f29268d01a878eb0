/*
 * The slide tree and the slide drop-down filled from a slide collection.
 */
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using TORVATIA.Controls;
using TORVATIA.Objects;
using Tests.TORVATIA;
using Xunit;

namespace Tests.TORVATIA.Controls
{
	/// <summary>
	/// Only adds the Listable marker, which is what the drop-down lists.
	/// </summary>
	public class ListedSlide : TestSlide, Listable
	{
	}

	/// <summary>
	/// A slide that holds sub-slides.
	/// </summary>
	public class GroupSlide : TestSlide, Collectable
	{
		/// <summary>
		/// Holds the sub-slides. Each Collectable member forwards to this list.
		/// </summary>
		private ArrayList m_Slides = new ArrayList();
		/// <summary>
		/// With no argument, a blank TestSlide is added.
		/// </summary>
		public void Add() { m_Slides.Add(new TestSlide()); }
		public void Add(object item) { m_Slides.Add(item); }
		public void Insert(int index, object item) { m_Slides.Insert(index, item); }
		public void Remove(object item) { m_Slides.Remove(item); }
		public void RemoveAt(int index) { m_Slides.RemoveAt(index); }
		public object this[int index] { get { return m_Slides[index]; } }
		/// <summary>
		/// Returns -1 for every id, so this slide never finds a sub-slide by id.
		/// </summary>
		public int IndexOf(string id) { return -1; }
		public int Count { get { return m_Slides.Count; } }
	}

	public class SlideTreeTests
	{
		/// <summary>
		/// Creates a slide of type T and imports a name, SaveProgress "True" and an empty caption.
		/// </summary>
		public static T Slide<T>(string name) where T : RCSlideBase, new()
		{
			T slide = new T();
			slide.Import(new TestSlideSave { SlideName = name, SaveProgress = "True", Caption = "" });
			return slide;
		}

		/// <summary>
		/// Builds a fresh collection on each call: First (listed), Group holding Sub 1 and Sub 2,
		/// Plain, and Last (listed).
		/// </summary>
		private static RCSlideBaseCollection Slides()
		{
			GroupSlide group = Slide<GroupSlide>("Group");
			group.Add(Slide<TestSlide>("Sub 1"));
			group.Add(Slide<TestSlide>("Sub 2"));
			RCSlideBaseCollection slides = new RCSlideBaseCollection();
			slides.Add(Slide<ListedSlide>("First"));
			slides.Add(group);
			slides.Add(Slide<TestSlide>("Plain"));
			slides.Add(Slide<ListedSlide>("Last"));
			return slides;
		}

		[Fact]
		public void TreeShowsMovesAndDeletesSlides()
		{
			using (Form host = new Form { Size = new Size(300, 300) })
			{
				// An image list is given so that export adds icons to it.
				SlideCollectionTreeView tree = new SlideCollectionTreeView { Dock = DockStyle.Fill, ImageList = new ImageList() };
				host.Controls.Add(tree);
				host.Show();
				Slides().Export(tree);
				Assert.Equal(new[] { "First", "Group", "Plain", "Last" }, new[] { tree.Nodes[0].Text, tree.Nodes[1].Text, tree.Nodes[2].Text, tree.Nodes[3].Text });
				Assert.Equal(new[] { "Sub 1", "Sub 2" }, new[] { tree.Nodes[1].Nodes[0].Text, tree.Nodes[1].Nodes[1].Text });
				Assert.Equal(4, tree.ImageList.Images.Count);	// one icon a slide
				// Last is the fourth top-level node and takes index 3.
				Assert.Equal(3, tree.Nodes[3].ImageIndex);
				Assert.False(tree.HasChanged);

				// dragging Last onto First moves it before First
				tree.ExpandAll();
				TreeNode last = tree.Nodes[3];
				// The drop point lies two pixels inside First's node bounds, turned into screen
				// coordinates for the drag event.
				Point screen = tree.PointToScreen(new Point(tree.Nodes[0].Bounds.X + 2, tree.Nodes[0].Bounds.Y + 2));
				Ui.Call(tree, "OnDragDrop", new DragEventArgs(new DataObject(last), 0, screen.X, screen.Y, DragDropEffects.Move, DragDropEffects.Move));
				// Last is inserted before First, and the others move down one place.
				Assert.Equal(new[] { "Last", "First", "Group", "Plain" }, new[] { tree.Nodes[0].Text, tree.Nodes[1].Text, tree.Nodes[2].Text, tree.Nodes[3].Text });

				int deletes = 0;
				tree.DeletePressed += (s, e) => deletes++;
				tree.SelectedNode = tree.Nodes[0];
				object[] args = { new Message(), Keys.Delete };
				// True means the Delete key was handled, and DeletePressed fires once.
				Assert.True((bool)Ui.Call(tree, "ProcessCmdKey", args));
				Assert.Equal(1, deletes);

				// a tree with no image list is filled too
				SlideCollectionTreeView bare = new SlideCollectionTreeView();
				// Without an image list the tree still gets all four top-level nodes.
				Slides().Export(bare);
				Assert.Equal(4, bare.Nodes.Count);
			}
		}

		[Fact]
		public void DropDownListsListableSlides()
		{
			using (Form host = new Form())
			{
				SlideCollectionDropDown drop = new SlideCollectionDropDown();
				host.Controls.Add(drop);
				host.Show();
				RCSlideBaseCollection slides = Slides();
				slides.Export(drop);
				// Only the Listable slides, First and Last, are listed, in collection order.
				Assert.Equal(new[] { "First", "Last" }, new[] { drop.Items[0].ToString(), drop.Items[1].ToString() });
				Assert.Null(drop.Slide);
				// Setting Slide selects Last's entry at index 1 and marks the drop-down changed.
				drop.Slide = slides[3];
				Assert.Equal(1, drop.SelectedIndex);
				Assert.Same(slides[3], drop.Slide);
				Assert.True(drop.HasChanged);
				drop.Slide = slides[2];	// not listed: the selection stays
				Assert.Same(slides[3], drop.Slide);

				// exported again, the list maps to the new slides
				RCSlideBaseCollection again = Slides();
				// Exporting again replaces the entries, so index 0 now maps to the new
				// collection's First, not the old one.
				again.Export(drop);
				Assert.Equal(2, drop.Items.Count);
				drop.SelectedIndex = 0;
				Assert.Same(again[0], drop.Slide);
			}
		}
	}
}
