/*
 * Serializes a Node tree back to a file as an XML declaration naming the encoding, then each node
 * recursively as an indented element, with its entries as escaped attributes and its text as a
 * CDATA section. The file is overwritten, and the writer field is only open during a single Write
 * call.
 */
using System;
using System.IO;
using System.Text;

namespace ValteNex.Xml
{
	/// <summary>
	/// Summary description for XmlDocumentWriter.
	/// </summary>
	public class XmlDocumentWriter
	{
		private StreamWriter writer = null;
		private Encoding encoding = Encoding.Default;

		public XmlDocumentWriter()
		{
		}

		public void Write( XmlDocument doc )
		{
			if ( doc.Url == null ) throw new Exception( "Document does not provide Url, you might want to use Write(url, doc)" );
			Write( doc.Url, doc.Root );
		}

		public void Write( string url, XmlDocument doc )
		{
			Write( url, doc.Root );
		}

		public void Write( string url, Node rootNode )
		{
			writer = new StreamWriter( url, false, encoding );

			try
			{
				writer.WriteLine( "<?xml version=\"1.0\" encoding=\"" + encoding.BodyName + "\"?>" ); 
				this.Append( rootNode, "" );
			}
			finally
			{
				writer.Close();
			}
		}

		private void Append( Node node, string inset )
		{
			writer.WriteLine();
			writer.Write( inset );
			writer.Write( "<" + node.Name );
			string value;
			// Keys are cast to string, so a node with a non-string key fails here.
			foreach ( string key in node.Keys )
			{
				writer.Write( " " + key + "=\"" + System.Security.SecurityElement.Escape( node[key].ToString() ) + "\"" );
			}

			writer.Write( ">" );
			
			if ( node.FirstChild != null )
			{
				this.Append( node.FirstChild, inset + "\t" );
				writer.WriteLine();
				writer.Write( inset );
			}
			
			value = node.TextData;
			if ( value != null && value.Length > 0 )
			{
				writer.Write( "<![CDATA[" );
				writer.Write( value );
				writer.Write( "]]>" );
			}

			writer.Write( "</" + node.Name + ">" );
			// Siblings are written at the same indentation through recursion, so a long sibling
			// list deepens the call stack just as nesting does.
			if ( node.Neighbour != null ) this.Append( node.Neighbour, inset );
		}
	}
}
