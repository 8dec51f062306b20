/*
 * Shows a scrollable panel of MindMapItem nodes that it loads from and saves to mind-map
 * documents, and keeps one shared TextEditor in step with the selected node. Read rebuilds the
 * nodes from the document's first-child/neighbour chains through CreateMapItems. Write turns each
 * root into a TreeNode tree with CreateTree and copies it back into document items through
 * CreateDocItems. currentItem is the node whose text the editor holds. UdpdateCurrItem copies the
 * editor back into that node before the selection moves and before a write. Editor must be set
 * before any selection change, because editor.Update is called without a null check.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using ValteNex.Apps.UserFile;
using ValteNex.MiniWins;
using ValteNex.MindMapDocuments;
using ValteNex.Windows.Forms;

namespace ValteNex.Apps.MindMapEditor.Controls
{
	/// <summary>
	/// Summary description for MindMap.
	/// </summary>
	public class MindMap : MapPanel, IUserFile
	{
		/// <summary>
		/// The node last loaded into the editor; editor edits belong to it until UdpdateCurrItem
		/// writes them back.
		/// </summary>
		private MindMapItem	currentItem			= null;
		/// <summary>
		/// True only inside Read, so that selecting each newly added node does not push that node
		/// into the editor.
		/// </summary>
		private bool		suspendUpdates		= false;
		/// <summary>
		/// Panel point of the last right-click, used as the position of a node added from the
		/// context menu.
		/// </summary>
		private Point		contextMenuLocation;
		private TextEditor	editor;
		private UserFileManager manager;
		
		public MindMap()
		{
			AllowCircleRefences					= false;
			AllowMultipleDirectOrIndirectRefences	= false;
			AllowMultipleParents					= false;
			AutoScroll							= true;

			ContextMenu = new System.Windows.Forms.ContextMenu();

			ContextMenu.MenuItems.AddRange
			(
				new System.Windows.Forms.MenuItem[]
				{
					new System.Windows.Forms.MenuItem("Add Item",		new EventHandler(OnAddItemClick)),
					new System.Windows.Forms.MenuItem("-"),
					new System.Windows.Forms.MenuItem("Open MindMap",	new EventHandler(OnOpenMindMapClick)),
					new System.Windows.Forms.MenuItem("Save MindMap",	new EventHandler(OnSaveMindMapClick))
				}
			);

			// The base panel's shared node menu gets a Remove entry here; OnContextMenuSetup adds
			// one to any other node menu.
			ItemContextMenu.MenuItems.AddRange
				(
					new System.Windows.Forms.MenuItem[]
				{
					new System.Windows.Forms.MenuItem("-"),
					new System.Windows.Forms.MenuItem("Remove Item",		new EventHandler(OnRemoveItemClick)),
				}
				);

			
			// The open, save and close commands in this control and in MainForm all go through
			// this manager.
			this.manager = new UserFileManager(this);

			// Editor is still null here, so only the base panel is cleared.
			Clear();
		}

		public TextEditor Editor
		{
			get { return editor; }
			set { editor = value; }
		}

		/// <summary>
		/// Casts, so a selected control that is not a MindMapItem throws InvalidCastException.
		/// </summary>
		public MindMapItem SelectedItem
		{
			get
			{
				if(SelectedControl == null)
					return null;

				return (MindMapItem) SelectedControl;
			}
		}

		public UserFileManager UserFileManager {get {return manager;}}
		

		#region IUserFile
		public string FileOpenFilter {get{return "MindMapDocument (*.mmdoc)|*.mmdoc";}}
		public string FileSaveFilter {get{return FileOpenFilter;}}
		#endregion




		#region Core
		#region Controls
		/// <summary>
		/// Resetting currentItem keeps the next selection change from writing editor text into a
		/// node that was removed.
		/// </summary>
		public override void Clear()
		{
			base.Clear ();

			if(editor != null)
				editor.Clear();

			this.currentItem	= null;
		}

		public virtual void CreateNew()
		{
			Clear();
		}

		public virtual void Close()
		{
			Clear();
		}

		public virtual void Read(string url)
		{
			suspendUpdates			= true;

			try
			{
				Clear();
				ValteNex.MindMapDocuments.Document doc = new ValteNex.MindMapDocuments.Document();
				doc.Read(url);

				MindMapItem current		= new MindMapItem();
				CreateMapItems(doc.FirstItem, current, null);
				manager.NotifyDataHasChanged();
			}
			finally
			{
				// Also after a failed read, else later selections never reach the editor.
				suspendUpdates			= false;
			}

			// Selection events were skipped during the read, so the node that AddItem selected
			// last is loaded into the editor here, after the suspension ends.
			MindMapItem si = SelectedItem;
			if(si != null)
			{
				editor.Update(si);
				this.currentItem = si;
			}
		}

		/// <summary>
		/// Walks one sibling chain. The first sibling loads into readIntoThis and later ones into
		/// new nodes, and each node is connected to parent. Children are recursed before moving to
		/// the neighbour, so nodes are added in pre-order. Example: root A with children B and C
		/// adds A, then B, then C, so C ends up selected.
		/// </summary>
		private void CreateMapItems(ValteNex.MindMapDocuments.Item currDocItem, MindMapItem readIntoThis, MindMapItem parent)
		{
			MindMapItem currItem = null;
			while (currDocItem != null)
			{
				if(currItem == null)	currItem = readIntoThis;
				else					currItem = new MindMapItem();
				
				currItem.Load(currDocItem);
				AddItem(currItem);
				
				if(parent != null)
					Connect(parent, currItem);

				// Childs
				if(currDocItem.FirstChild != null)
				{
					MindMapItem childItem = new MindMapItem();
					CreateMapItems(currDocItem.FirstChild, childItem, currItem);
				}

				// Neighbour
				currDocItem = currDocItem.Neighbour;
			}
		}


		
		/// <summary>
		/// With AutoScroll, child Location values shift with the scroll position. Scrolling to the
		/// origin first makes the saved locations the same wherever the view is scrolled, and the
		/// old values are put back afterwards.
		/// </summary>
		public virtual void Write(string url)
		{
			base.SuspendLayout();

			int vsv = VerticalScroll.Value;
			VerticalScroll.Value = 0;
			int hsv = HorizontalScroll.Value;
			HorizontalScroll.Value =0;
			
			// Flushes unsaved editor text into its node so that the write includes it.
			UdpdateCurrItem();

			ValteNex.MindMapDocuments.Document doc = new ValteNex.MindMapDocuments.Document();
			// The first root fills this pre-created item and later roots are chained as its
			// neighbours. With no roots, the document keeps one empty item.
			doc.FirstItem				= new ValteNex.MindMapDocuments.Item();

			ArrayList rootNodes			= (ArrayList) Roots;
			ValteNex.MindMapDocuments.Item currDocRoot			=null;
			
			foreach (Control currRootNode in rootNodes)
			{
				if(currDocRoot == null)
				{
					currDocRoot	= doc.FirstItem;
				}
				else
				{
					currDocRoot.Neighbour = new ValteNex.MindMapDocuments.Item();
					currDocRoot = currDocRoot.Neighbour;
				}

				CreateDocItems(currDocRoot, CreateTree(currRootNode));
			}
			
			doc.Debug();
			doc.Write(url);

			VerticalScroll.Value = vsv;
			HorizontalScroll.Value = hsv;

			base.ResumeLayout();
		}

		/// <summary>
		/// Each TreeNode's Tag holds its MindMapItem. The first child goes under FirstChild, and
		/// later siblings are chained through Neighbour by recursion.
		/// </summary>
		private void CreateDocItems(ValteNex.MindMapDocuments.Item readIntoThis, TreeNode data)
		{
			MindMapItem mapItemData			= (MindMapItem)data.Tag;
			mapItemData.Save(readIntoThis);

			// Childs
			if(data.FirstNode != null)
			{
				readIntoThis.AddChild(new ValteNex.MindMapDocuments.Item());
				CreateDocItems(readIntoThis.FirstChild, data.FirstNode);
			}

			// Neighbour
			if(data.Parent != null  &&  data.NextNode != null)
			{
				readIntoThis.Neighbour = new ValteNex.MindMapDocuments.Item();
				CreateDocItems(readIntoThis.Neighbour, data.NextNode);
			}
		}


		/// <summary>
		/// The added node becomes the selection; Read reads that selection afterwards.
		/// </summary>
		public virtual void AddItem(MindMapItem item)
		{
			Controls.Add(item);
			SelectControl(item);
			manager.NotifyDataHasChanged();
		}

		public virtual void RemoveItem(MindMapItem item)
		{
			Controls.Remove(item);
			manager.NotifyDataHasChanged();
		}

		/// <summary>
		/// Does nothing when no node is current.
		/// </summary>
		private void UdpdateCurrItem()
		{
			if(currentItem != null)
			{
				currentItem.UpdateMindMapItem(editor);
				manager.NotifyDataHasChanged();
			}
		}
		#endregion
		#region MapPanel
		protected override void OnContextMenuSetup(Control subject)
		{
			base.OnContextMenuSetup (subject);

			// The shared ItemContextMenu already has a Remove entry from the constructor, so only
			// a node's own menu gets one here.
			if(subject.ContextMenu != ItemContextMenu)
			{
				subject.ContextMenu.MenuItems.AddRange
				(
					new System.Windows.Forms.MenuItem[]
					{
						new System.Windows.Forms.MenuItem("Remove Item",	new EventHandler(OnRemoveItemClick))
					}
				);
			}
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown (e);
			
			// Saved for OnAddItemClick. A mouse down with any button also flushes the editor
			// below.
			if(e.Button == MouseButtons.Right)
				contextMenuLocation = new Point(e.X, e.Y);


			// Update
			UdpdateCurrItem();
			manager.NotifyDataHasChanged();
		}

		/// <summary>
		/// Called after the seleced control has changed.
		/// </summary>
		protected override void OnSelectedControlChanged(EventArgs e)
		{
			// During Read, the handling is done once at the end of Read instead.
			if(suspendUpdates)
				return;

			MindMapItem si				= this.SelectedItem;

			// The old node is written back before the editor is refilled; otherwise its unsaved
			// text would be lost. Example: edit A, then click B: A receives the editor text, the
			// editor shows B, and currentItem becomes B. Reselecting the same node does nothing.
			if(currentItem != null  &&  currentItem != si)
				UdpdateCurrItem();

			if(si != null  &&  currentItem != si)
				editor.Update(si);

			currentItem 				= si;
		}
		#endregion
		#region Menus
		protected virtual void OnAddItemClick(object sender, EventArgs e)	
		{
			MindMapItem item			= new MindMapItem();
			item.Location				= this.contextMenuLocation;
			// A fixed 50 by 50 node at the last right-click point.
			item.Size					= new System.Drawing.Size(50, 50);
			item.Title					= "New Item";
			
			AddItem(item);
		}

		protected virtual void OnRemoveItemClick(object sender, EventArgs e)	
		{
			// Without a selection, the menu entry does nothing.
			if(SelectedControl == null)
				return;

			RemoveItem((MindMapItem)SelectedControl);
		}

		protected virtual void OnOpenMindMapClick(object sender, EventArgs e)
		{
			UserFileManager.Open();
		}

		protected virtual void OnSaveMindMapClick(object sender, EventArgs e)
		{
			UserFileManager.Save();
		}
		#endregion
		#endregion
	}
}
