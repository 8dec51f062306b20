/*
 * Round-trips mind-map documents through files and XML nodes. The first test writes an item tree
 * linked by FirstChild and Neighbour, reads it back, compares every field and writes the read copy
 * again, which must give identical text. The second saves one paragraph into a Node and loads it
 * back under altered, missing and unknown attribute values.
 */
using System;
using System.Drawing;
using System.IO;
using ValteNex.MindMapDocuments;
using ValteNex.Xml;
using Xunit;

namespace ValteNex.Tests
{
	public class DocumentTests
	{
		/// <summary>
		/// A short RTF text whose bold word fett must survive saving and show up in the HTML.
		/// </summary>
		const string Rtf = @"{\rtf1\ansi{\fonttbl{\f0 Arial;}}\pard\f0 Hallo \b fett\b0\par}";

		[Fact]
		public void WriteReadRoundTripOfNestedItems()
		{
			string file = Path.Combine(Path.GetTempPath(), "DocumentTests.mmdoc");
			Item first = new Item();
			first.Title = "Wurzel";
			first.Location = new Point(10, 20);
			first.Size = new Size(100, 50);
			ItemParagraph paragraph = new ItemParagraph();
			paragraph.Text = Rtf;
			paragraph.TextType = TextType.RichText;
			paragraph.ItemParagraphClass = ItemParagraphClass.Hint;
			first.Paragraphs.Add(paragraph);
			Item child = first.CreateChild();
			child.Title = "Kind ä";
			child.CreateChild().Title = "Enkel";
			// A second CreateChild call hangs the new item on the first child's Neighbour chain,
			// not as FirstChild, as the reads below check.
			first.CreateChild().Title = "Zweites Kind";
			first.Neighbour = new Item();
			first.Neighbour.Title = "Zweite Wurzel";
			Document doc = new Document();
			doc.FirstItem = first;
			doc.Write(file);

			Document read = new Document();
			read.Read(file);
			Item r = read.FirstItem;
			Assert.Equal("Wurzel", r.Title);
			Assert.Equal(new Point(10, 20), r.Location);
			Assert.Equal(new Size(100, 50), r.Size);
			ItemParagraph p = (ItemParagraph)Assert.Single(r.Paragraphs);
			Assert.Equal(Rtf, p.Text);
			Assert.Equal(TextType.RichText, p.TextType);
			Assert.Equal(ItemParagraphClass.Hint, p.ItemParagraphClass);
			Assert.Equal("Kind ä", r.FirstChild.Title);
			Assert.Equal("Enkel", r.FirstChild.FirstChild.Title);
			Assert.Equal("Zweites Kind", r.FirstChild.Neighbour.Title);
			Assert.Null(r.FirstChild.Neighbour.FirstChild);
			Assert.Equal("Zweite Wurzel", r.Neighbour.Title);

			string file2 = file + "2";
			read.Write(file2);
			// Identical text shows that writing is deterministic and that reading keeps everything
			// the writer stores.
			Assert.Equal(File.ReadAllText(file), File.ReadAllText(file2));
		}

		[Fact]
		public void ItemParagraphLoadSaveAndHtml()
		{
			Node node = new Node();
			ItemParagraph paragraph = new ItemParagraph();
			paragraph.Text = Rtf;
			paragraph.TextType = TextType.RichText;
			paragraph.ItemParagraphClass = ItemParagraphClass.Warning;
			paragraph.Save(node);
			Assert.Equal("RichText", node["type"]);
			Assert.Equal("Warning", node["class"]);
			Assert.Contains("fett", paragraph.GetHtml(null));

			node["class"] = "code";
			// Lowercase code still loads as Code; with both attributes removed Load falls back to
			// Plain and Text, and an unknown class throws ArgumentException.
			paragraph.Load(node);
			Assert.Equal(ItemParagraphClass.Code, paragraph.ItemParagraphClass);
			node.Remove("type");
			node.Remove("class");
			paragraph.Load(node);
			Assert.Equal(TextType.Plain, paragraph.TextType);
			Assert.Equal(ItemParagraphClass.Text, paragraph.ItemParagraphClass);
			Assert.Throws<Exception>(() => paragraph.GetHtml(null));
			node["class"] = "Unknown";
			Assert.Throws<ArgumentException>(() => paragraph.Load(node));
		}
	}
}
