/*
 * Builds small mind-map documents in code and runs them through MindMapDocument2Html. The tests
 * check the generated page's inlined stylesheet, linked index, heading levels, paragraph classes
 * and extracted images. They also check that titles and text containing braces are written
 * literally. Rtf and WriteMap are internal so the dialog and Word tests reuse the same map. Main
 * is checked for its exit codes: 0 on success, 1 on a wrong argument count and 2 when writing
 * fails.
 */
using System;
using System.Drawing;
using System.IO;
using System.Text.RegularExpressions;
using ValteNex.MindMapDocuments;
using Xunit;

namespace ValteNex.Tests
{
	public class HtmlExportTests
	{
		/// <summary>A RichText paragraph of the given class; font 1 is Symbol, for bullets.</summary>
		internal static ItemParagraph Rtf(string body, ItemParagraphClass paragraphClass)
		{
			var paragraph = new ItemParagraph();
			// The body follows \pard\f0 and is closed with \par, so each call yields one RTF
			// paragraph in Arial unless body switches fonts itself.
			paragraph.Text = @"{\rtf1\ansi{\fonttbl{\f0 Arial;}{\f1\fcharset2 Symbol;}}\pard\f0 " + body + @"\par}";
			// Marked as RichText to match the RTF now held in Text.
			paragraph.TextType = TextType.RichText;
			paragraph.ItemParagraphClass = paragraphClass;
			return paragraph;
		}

		/// <summary>Writes dir/map.mmdoc: Root (bold text, a hint with a picture) with a Child (code), then Second.</summary>
		internal static string WriteMap(string dir)
		{
			Directory.CreateDirectory(dir);
			// A 2x2 PNG is encoded in memory so its bytes can be embedded as hex in the picture
			// group below.
			var png = new MemoryStream();
			new Bitmap(2, 2).Save(png, System.Drawing.Imaging.ImageFormat.Png);
			var root = new Item { Title = "Root" };
			root.Paragraphs.Add(Rtf(@"Plain and \b bold\b0  text.", ItemParagraphClass.Text));
			// BitConverter gives dash-separated hex pairs; removing the dashes leaves the
			// continuous hex a \pict group holds, and \picwgoal720/\pichgoal720 set a display size
			// of 720 twips each way.
			root.Paragraphs.Add(Rtf(@"See {\pict\pngblip\picwgoal720\pichgoal720 " + BitConverter.ToString(png.ToArray()).Replace("-", "") + "}", ItemParagraphClass.Hint));
			var child = new Item { Title = "Child" };
			child.Paragraphs.Add(Rtf(@"a\tab b", ItemParagraphClass.Code));
			// Child becomes a sub-item of Root while Second is Root's Neighbour, so the export
			// shows Child one level down (h2) and Second at Root's level (h1).
			root.AddChild(child);
			root.Neighbour = new Item { Title = "Second" };
			var document = new Document();
			document.FirstItem = root;
			string map = Path.Combine(dir, "map.mmdoc");
			document.Write(map);
			return map;
		}

		[Fact]
		public void WritesIndexHeadingsParagraphClassesAndImages()
		{
			string dir = Path.Combine(Path.GetTempPath(), "HtmlExportTests");
			// Deleting first means the single-image assertion counts only this run's output.
			if (Directory.Exists(dir)) Directory.Delete(dir, true);
			string map = WriteMap(dir), html = Path.Combine(dir, "map.html"), css = Path.Combine(dir, "map.css"), images = Path.Combine(dir, "images");
			File.WriteAllText(css, "h2 { color: red; }");
			Directory.CreateDirectory(images);

			// Four arguments: map, output page, stylesheet and image folder.
			Assert.Equal(0, MindMapDocument2Html.MainClass.Main(new[] { map, html, css, images }));

			string page = File.ReadAllText(html);
			// The stylesheet's content is inlined in a style element rather than linked.
			Assert.Contains("<style type=\"text/css\">h2 { color: red; }</style>", page);
			// index links lead to the headings, the child's list nested in its parent's
			Assert.Matches(new Regex("<a href=\"#item(\\d+)\">Root</a>\\s*<ul>\\s*<li>\\s*<a href=\"#item(\\d+)\">Child</a>.*"
				+ "<h1><a name=\"item\\1\"></a>Root</h1>.*<h2><a name=\"item\\2\"></a>Child</h2>.*<h1><a name=\"item\\d+\"></a>Second</h1>", RegexOptions.Singleline), page);
			// Bold RTF text becomes a boldText span, inside a div named after the paragraph class.
			Assert.Contains("<div class=\"Text\"><p>Plain and <span class=\"boldText\">bold</span> text.</p></div>", page);
			// The tab in the Code paragraph comes out as four non-breaking spaces.
			Assert.Contains("<div class=\"Code\"><p>a&nbsp;&nbsp;&nbsp;&nbsp;b</p></div>", page);
			Assert.Contains("<div class=\"Hint\"><p>See <img src=", page);
			// The picture is written as one file into the image folder given on the command line.
			Assert.Single(Directory.GetFiles(images));
		}

		[Fact]
		public void TitlesAndParagraphsWithBracesComeOutUnchanged()
		{
			string dir = Path.Combine(Path.GetTempPath(), "HtmlExportTests-braces");
			// This folder is not cleared first; the map and both pages are overwritten on each
			// run.
			Directory.CreateDirectory(dir);
			// A title that looks like {Name} fields must appear unchanged both in its index link
			// and in its heading.
			var root = new Item { Title = "{Title} and {InputFile}" };
			// \{ and \} are RTF escapes for literal braces; the < and > must come out as &lt; and
			// &gt;.
			root.Paragraphs.Add(Rtf(@"if (a) \{ b(); \} <h\{++val:Level\}>", ItemParagraphClass.Code));
			root.Paragraphs.Add(Rtf(@"\{Title\} in \{ItemParagraphClass\}", ItemParagraphClass.Text));
			var document = new Document();
			document.FirstItem = root;
			string map = Path.Combine(dir, "map.mmdoc"), html = Path.Combine(dir, "map.html"), older = Path.Combine(dir, "older.html");
			document.Write(map);

			// Only two arguments, with no stylesheet or image folder.
			Assert.Equal(0, MindMapDocument2Html.MainClass.Main(new[] { map, html }));
			// 012's own older writer too
			new MindMapDocument2Html.FileWriter { InputFile = map, OutputFile = older }.Write();

			foreach (string page in new[] { File.ReadAllText(html), File.ReadAllText(older) })
			{
				Assert.Contains("\">{Title} and {InputFile}</a>", page);
				Assert.Contains("</a>{Title} and {InputFile}</h1>", page);
				Assert.Contains("if (a) { b(); } &lt;h{++val:Level}&gt;", page);
				Assert.Contains("{Title} in {ItemParagraphClass}", page);
			}
		}

		[Fact]
		public void UsageOnWrongArgumentCountAndFailedWrite()
		{
			// An empty argument list returns 1 before any file is touched.
			Assert.Equal(1, MindMapDocument2Html.MainClass.Main(new string[0]));
			// the failure waits for ENTER: stdin at its end returns at once
			Console.SetIn(new StringReader(""));
			// No shown code creates this path, so reading the map fails and Main returns 2.
			string missing = Path.Combine(Path.GetTempPath(), "HtmlExportTests-missing.mmdoc");
			Assert.Equal(2, MindMapDocument2Html.MainClass.Main(new[] { missing, missing + ".html" }));
		}
	}
}
