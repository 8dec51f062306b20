/*
 * Builds a Node tree from an XML source by streaming it through XmlTextReader and replaying each
 * element start, element end and text event onto a cursor node. StartElement attaches a new node
 * under the cursor and moves the cursor down, EndElement moves it back to the parent, and text or
 * CDATA is appended to the cursor's text. The first element becomes the root. The source location
 * is kept so that ReRead can load it again.
 */
using System;
using System.IO;
using System.Xml;
using System.Collections;

namespace ValteNex.Xml
{
	/// <summary>
	/// Summary description for XmlDocument.
	/// </summary>
	public class XmlDocument
	{
		private Node root;
		private Node currNode;

		string lastUrl = null;

		public XmlDocument()
		{
		}

		public Node Root 
		{ 
			get
			{
				return root;
			}

			set
			{
				Clear();
				root = value;
			}
		}

		public string Url 
		{
			get 
			{
				return lastUrl;
			}
		}

		public void Clear()
		{
			if ( root != null )
			{
				root.Clear();
				root = null;
			}
			currNode = null;
		}

		public void Read( string url )
		{
			lastUrl = url;
			root = null;
			currNode = null;
			XmlTextReader reader = null;
			try
			{
				reader = new XmlTextReader( url );
				// With no resolver, external DTDs and entities are not fetched while reading.
				reader.XmlResolver = null;

				string ns;
				string tag;
				Hashtable attribs = new Hashtable();

				while ( reader.Read() )
				{
					attribs.Clear();
					ns = reader.NamespaceURI;
					tag = reader.Name;

					switch ( reader.NodeType )
					{
						case XmlNodeType.Element:
							// This is captured before the attribute loop, because MoveToAttribute
							// repositions the reader onto an attribute node.
							bool isEmpty = reader.IsEmptyElement;
							if ( reader.HasAttributes )
							{
								for ( int i = 0; i < reader.AttributeCount; ++i ) {
									reader.MoveToAttribute( i );
									attribs.Add( reader.Name, reader.Value );
								}
							}
							StartElement( ns, tag, ( ( attribs.Count > 0 ) ? attribs : null ) );
							// A self-closing element such as <a/> produces no EndElement node, so
							// the cursor is moved back here.
							if ( isEmpty ) EndElement();
							break;
						case XmlNodeType.Text:
							TextData( reader.Value );
							break;
						case XmlNodeType.CDATA:
							CharacterData( reader.Value );
							break;
						case XmlNodeType.EndElement:
							EndElement();
							break;
						case XmlNodeType.Attribute:
							break;
						default:
							break;
					}
				}

				reader.Close();
				reader = null;
			}
			catch( Exception e ) {
				if ( reader != null ) reader.Close();
				throw new Exception( "Failed to Read: '" + url + "'\r\n" + e.Message );
			}
			currNode = null;
		}

		public void ReRead()
		{
			if ( lastUrl == null ) throw new Exception( "Cant ReRead because i've never Read before" );
			Clear();
			Read( lastUrl );
		}

		protected void StartElement( string namespaceUri, string name, Hashtable attribs ) {
			Node child = CreateNode();
			child.Name = name;
			child.TextData = "";

			if ( attribs != null )
			{
				// The id comes from the first of id, ID and Id that is present, and that attribute
				// is still copied below as an ordinary entry.
				if ( attribs.ContainsKey( "id" ) ) child.Id = attribs["id"];
				else if ( attribs.ContainsKey( "ID" ) ) child.Id = attribs["ID"];
				else if ( attribs.ContainsKey( "Id" ) ) child.Id = attribs["Id"];
				foreach ( object key in attribs.Keys )
				{
					child.Add( key, attribs[key] );
				}
			}
			if ( currNode == null ) root = child;
			else currNode.AddChild( child );
			currNode = child;
		}

		protected void EndElement() {
			currNode = currNode.Parent;
		}

		protected void TextData( string data ) {
			// Text and CDATA both append, so text that is split around child elements is joined
			// into one string.
			currNode.TextData += data;
		}

		protected void CharacterData( string data ) {
			currNode.TextData += data;
		}

		protected virtual Node CreateNode()
		{
			return new Node();
		}

		public void Debug()
		{
			Debug( root );
		}

		public void Debug( Node node )
		{
			if ( node == null ) return;
			Console.WriteLine( node.Path );
			Debug( node.FirstChild );
			Debug( node.Neighbour );
		}
	}
}
