/*
 * Converts a tree of Item objects to and from an XML file. Write builds a document node holding an
 * items node, saves the first item into the node under items, and walks the tree recursively with
 * CreateNodes. Each item's neighbours become sibling nodes, and its children go into an extra
 * child node. Read replaces the current tree with a fresh root Item and hands the nodes under the
 * items container to Parse, which mirrors that walk in reverse. Clear and the FirstItem setter
 * both clear the existing root before it is dropped.
 */
using System;
using System.IO;
using System.Xml;
using ValteNex.Xml;

namespace ValteNex.MindMapDocuments
{
	public class Document
	{
		public static string ItemNodeName					= "item";
		public static string ItemNodesContainerPath			= "/document/items";
		private Item		 firstItem							= null;

		public Item FirstItem
		{
			get
			{
				return firstItem;
			}
			set
			{
				// Clearing first runs Clear on the old root before the reference is replaced.
				this.Clear();
				this.firstItem = value;
			}
		}

		public Document()
		{			
		}

		public void Write(string url)
		{
			// Creates a new Xml Document and the Nodes to be stored in it
			ValteNex.Xml.XmlDocument	document	= new ValteNex.Xml.XmlDocument();
			Node			root		= new Node();
			Node			itemsNode	= new Node();
			// Left unnamed because CreateNodes saves the first item straight into it, and
			// Item.Save renames it to item.
			Node			itemNodesContainerNode					= new Node();
			
			// Linking Nodes together
			root.Name											= "document";
			itemsNode.Name										= "items";
			
			itemsNode.AddChild(itemNodesContainerNode);
			root.AddChild(itemsNode);

			// Adds root to the document and create item nodes from current firstItem
			document.Root										= root;
			if (firstItem != null) CreateNodes(itemNodesContainerNode, firstItem);
			document.Debug();

			// Creates a XmlDocumentWriter and writes it to the url
			XmlDocumentWriter	writer		= new XmlDocumentWriter();
			writer.Write(url, document);
		}
		
		/// <summary>
		/// Recursive helper function for Write(), which goes through all Item 
		/// objects in a tree structure and creates Xml Nodes from them.
		/// </summary>
		/// <param name="readIntoThis">Node to put the currDocItem into</param>
		/// <param name="currDocItem"></param>
		private void CreateNodes(Node readIntoThis, Item currDocItem)
		{
			// Null until the first item. That item reuses readIntoThis, and each later neighbour
			// gets a new Node linked after the previous one.
			Node localRootNode										= null;
			Node	itemsChildren									= null;

			while(currDocItem != null)
			{
				if (localRootNode == null)
				{
					localRootNode									= readIntoThis;
				}
				else
				{
					localRootNode.Neighbour							= new Node();
					localRootNode								= localRootNode.Neighbour;
				}

				currDocItem.Save(localRootNode);
				
				if (currDocItem.FirstChild != null)
				{					
					// The child list goes in a separate node, appended after the title and
					// paragraph nodes that Save wrote; Parse later skips those by name.
					itemsChildren									= new Node();
					localRootNode.AddChild(itemsChildren);
					CreateNodes(itemsChildren, currDocItem.FirstChild);
				}
				currDocItem											= currDocItem.Neighbour;
			}
		}

		public void Read(string url)
		{
			ValteNex.Xml.XmlDocument document							= null;
			Node		itemsContainer								= null;

			// Even if the file has no items container, firstItem ends up as an empty Item rather
			// than null.
			Clear();
			firstItem												= new Item();

			document												= new ValteNex.Xml.XmlDocument();

			document.Read(url);

			itemsContainer											= document.Root.GetElement(ItemNodesContainerPath);

			if (itemsContainer != null) Parse(itemsContainer.FirstChild, firstItem);

			document												= null;
		}

		public void Clear()
		{
			if (firstItem != null)
			{						
				firstItem.Clear();
				firstItem											= null;
			}
		}

		private void Parse(Node currXmlNode, Item readIntoThis)
		{
			Item		currDocItem									= null;

			while (currXmlNode != null)
			{
				if (currXmlNode.Name == ItemNodeName)
				{
					if (currDocItem == null)
					{
						currDocItem								= readIntoThis;
					}
					else
					{
						currDocItem.Neighbour					= new Item();
						currDocItem							= currDocItem.Neighbour;
					}
					currDocItem.Load(currXmlNode);

					if (currXmlNode.FirstChild != null)
					{
						// A placeholder child is created before it is known whether the child
						// nodes hold any item; the recursive call removes it again if none is
						// found.
						currDocItem.AddChild(new Item());
						Parse(currXmlNode.FirstChild, currDocItem.FirstChild);
					}
				}
				currXmlNode											= currXmlNode.Neighbour;
			}

			// The root item is kept even when no item node was found, so FirstItem is not null
			// after Read.
			if (currDocItem == null && readIntoThis != firstItem)
			{
				readIntoThis.Parent.RemoveChild(readIntoThis);
				readIntoThis										= null;
			}
		}
		
		public void Debug()
		{
			Debug(firstItem);
		}

		/// <summary>
		/// Prints in pre-order: the item, then its whole subtree through FirstChild, then its later
		/// siblings through Neighbour.
		/// </summary>
		public void Debug(Item item)
		{
			if (item == null) return;

			Console.WriteLine(item.Id + " " + item.Path + " (" + item.Paragraphs.Count + " paragraphs)");
			Debug(item.FirstChild);
			Debug(item.Neighbour);
		}
	}
}
