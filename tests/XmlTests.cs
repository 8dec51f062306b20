/*
 * Writes a small Node tree with XmlDocumentWriter and reads it back with XmlDocument. It checks
 * attribute and text escaping, Id, sibling and parent links, and path lookup. It then reads
 * hand-written XML containing a CDATA section.
 */
using System.IO;
using ValteNex.Xml;
using Xunit;

namespace ValteNex.Tests
{
	public class XmlTests
	{
		[Fact]
		public void WriteThenReadKeepsAttributesTextAndPaths()
		{
			string file = Path.Combine(Path.GetTempPath(), "XmlTests.xml");
			Node root = new Node("config"), first = new Node("entry"), second = new Node("entry");
			// An attribute value with &, quotes and angle brackets must survive the round trip
			// unchanged.
			root.Add("title", "Tom & \"Jerry\" <1>");
			first.Add("id", "e1");
			first.TextData = "Grüße <b>&</b>";
			second.TextData = "zwei";
			root.AddChild(first);
			root.AddChild(second);
			new XmlDocumentWriter().Write(file, root);

			XmlDocument doc = new XmlDocument();
			doc.Read(file);
			Assert.Equal("Tom & \"Jerry\" <1>", doc.Root["title"]);
			Node entry = doc.Root.GetElement("/config/entry");
			// Id returns the "id" attribute value.
			Assert.Equal("e1", entry.Id);
			Assert.Equal("Grüße <b>&</b>", entry.TextData);
			// Next is the following sibling entry.
			Assert.Equal("zwei", entry.Next.TextData);
			Assert.Null(doc.Root.GetElement("/config/missing"));

			File.WriteAllText(file, "<r><a/><b>x<![CDATA[<y>]]>z</b></r>");
			doc.Read(file);
			// CDATA content is joined with the surrounding text, without its markers.
			Assert.Equal("x<y>z", doc.Root.GetElement("/r/b").TextData);
			Assert.Same(doc.Root, doc.Root.GetElement("/r/b").Parent);
		}
	}
}
