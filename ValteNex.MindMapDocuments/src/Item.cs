/*
 * Holds one mind map node: a title, an ordered list of ItemParagraph objects, a location and a
 * size, while the tree links and the name come from the NestedHashtable base. Typed Parent,
 * Neighbour and FirstChild properties cast the base links to Item. Load and Save map these fields
 * to an XML node with location and size attributes plus title and paragraph child nodes. Nested
 * items are not read or written here; Document walks them.
 */
using System;
using System.Collections;
using ValteNex.Collections;
using System.Drawing;
using ValteNex.Xml;

namespace ValteNex.MindMapDocuments
{
	public class Item : NestedHashtable<Item>
	{
		private string					title			= null;
		/// <summary>
		/// Must hold only ItemParagraph objects, since Save casts each entry.
		/// </summary>
		private ArrayList				paragraphs		= null;
		private Point					location		= Point.Empty;
		private Size					size			= Size.Empty;
				
		public Item()
		{
			paragraphs	= new ArrayList();
		}

		#region Properties

		public string Title
		{
			get
			{
				return title;
			}
			set
			{
				title	= value;
			}
		}

		public IList Paragraphs
		{
			get
			{
				return paragraphs;
			}
			set
			{
				// Copies the entries into the existing list, so callers holding the old list
				// reference see the new contents.
				paragraphs.Clear();
				foreach(object paragraph in value)
				{
					paragraphs.Add(paragraph);
				}
			}
		}
		
		public Point Location
		{
			get
			{
				return location;
			}
			set
			{
				location	= value;
			}
		}

		public Size Size
		{
			get
			{
				return size;
			}
			set
			{
				size	= value;
			}
		}

		/// <summary>
		/// Hides the base member with a typed view; the cast assumes every node in the tree is an
		/// Item.
		/// </summary>
		public new Item Parent
		{
			get
			{
				return (Item)base.GetParent();
			}
			set
			{
				base.SetParent(value);
			}
		}

		public new Item Neighbour
		{
			get
			{
				return (Item)base.GetNeighbour();
			}
			set
			{
				base.SetNeighbour(value);
			}
		}

		public new Item FirstChild
		{
			get
			{
				return (Item)base.GetFirstChild();
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// Loads the_item from given xml node
		/// </summary>
		/// <param name="loadFrom">The xml node to load the_item from</param>
		public void		Load			(Node loadFrom)
		{
			this.Name							= loadFrom.Name;
			paragraphs.Clear();

			// A missing attribute leaves the current location or size unchanged, whereas
			// paragraphs above are always cleared.
			if (loadFrom.Contains("location"))	this.location = ValteNex.Drawing.Point.Parse(loadFrom["location"].ToString(), Point.Empty);
			if (loadFrom.Contains("size"))		this.size = ValteNex.Drawing.Size.Parse(loadFrom["size"].ToString(), Size.Empty);

			// Children other than title and paragraph, including nested item containers, are
			// ignored here.
			for(Node currChild = loadFrom.FirstChild; currChild != null; currChild = currChild.Neighbour)
			{
				switch(currChild.Name)
				{
					case "title":
						// If several title nodes exist, the last one read wins.
						title							= currChild.TextData;
						break;
					case "paragraph":
						ItemParagraph paragraph			= new ItemParagraph();
						paragraph.Load(currChild);
						paragraphs.Add(paragraph);
						break;
				}
			}
		}
		
		/// <summary>
		/// Saves the_item into given xml node.
		/// If saveInto already contains the_item, its attributes will be updated with the current the_item data.
		/// Existing child items will NOT get updated with the_item children nodes, 
		/// these have to be updated manually by executing this function for each child manually.
		/// </summary>
		/// <param name="saveInto">The xml node to save the_item into</param>
		public void		Save			(Node saveInto)
		{
			Node theTitleNode;
			Node theParagraphNode;
			ItemParagraph theParagraph;

			saveInto.Name						= "item";
			// Attributes are removed first so Add always starts from an absent key, letting the
			// same node be saved into again.
			if (saveInto.Contains("location"))	saveInto.Remove("location");
			saveInto.Add("location", ValteNex.Drawing.Point.ToString(location));
			if (saveInto.Contains("size"))		saveInto.Remove("size");
			saveInto.Add("size", ValteNex.Drawing.Size.ToString(size));

			// The title node is reused when present, so repeated saves keep its position among the
			// children.
			theTitleNode						= saveInto.GetChild("title");
			if (theTitleNode == null)
			{
				theTitleNode					= new Node();
				theTitleNode.Name				= "title";
				saveInto.AddChild(theTitleNode);
			}
			theTitleNode.TextData				= title;

			// All existing paragraph nodes are removed one by one, then the current list is
			// appended in order; a list of two replaces any earlier three.
			theParagraphNode					= saveInto.GetChild("paragraph");
			while (theParagraphNode != null)
			{
				saveInto.RemoveChild(theParagraphNode);
				theParagraphNode				= saveInto.GetChild("paragraph");
			}

			foreach(object paragraph in paragraphs)
			{
				theParagraph					= (ItemParagraph)paragraph;
				theParagraphNode				= new Node();
				theParagraph.Save(theParagraphNode);
				saveInto.AddChild(theParagraphNode);
			}
		}

		/// <summary>
		/// Returns the new child already linked under this item through AddChild.
		/// </summary>
		public virtual Item CreateChild()
		{
			Item childitem = new Item();
			AddChild(childitem);

			return childitem;
		}

		public virtual Item GetChild(string name)
		{
			return (Item)base.FindChildByName(name);
		}

		public virtual Item GetChildById(object id)
		{
			return (Item)base.FindChildById(id);
		}		
		#endregion
	}
}
