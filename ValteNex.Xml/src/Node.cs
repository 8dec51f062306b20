/*
 * A tree node that adds accumulated text content to the nested hashtable it extends, and
 * re-exposes the base parent, sibling and child links and lookups typed as Node by casting the
 * base results.
 */
using ValteNex.Collections;

namespace ValteNex.Xml
{
	/// <summary>
	/// Summary description for Node.
	/// </summary>
	public class Node : NestedHashtable<Node>
	{
		public Node() { }

		public Node( string name )
		{
			this.Name = name;
		}

		private string textData;
		public string TextData { 
			get
			{
				return textData;
			}
			set
			{
				this.textData = value;
			} 
		}

		public new Node Parent {
			get
			{
				return (Node)base.GetParent();
			}
			set
			{
				base.SetParent( value );
			} 
		}

		public new Node Neighbour {
			get
			{
				return (Node)base.GetNeighbour();
			}
			set
			{
				base.SetNeighbour( value );
			}
		}

		public new Node FirstChild {
			get
			{
				return (Node)base.GetFirstChild();
			} 
		}

		public new Node LastChild {
			get
			{
				return (Node)base.GetLastChild();
			}
		}

		/// <summary>
		/// Creates an empty, unnamed node and attaches it under this one, returning it so the
		/// caller can fill in its name and data.
		/// </summary>
		public virtual Node CreateChild()
		{
			Node newChild = new Node();
			this.AddChild( newChild );

			return newChild;
		}

		public virtual Node GetChild( string name )
		{
			return (Node)FindChildByName( name );
		}

		public virtual Node GetChildById( object id )
		{
			return (Node)FindChildById( id );
		}

		public virtual Node GetElement( string path ) {
			return (Node)FindElement( "path", path );
		}
	}
}
