/*
 * Tests the ValteNex.Text converters: Rtf2Text, both Rtf2Html classes, Html2Text, HtmlPathReader,
 * HtmlImagePathTranslator and both Paragraph classes. One shared RTF sample holds a bold run, an
 * escaped character, a two-item list and a {PICTURE} marker. Each test either removes the marker
 * or replaces it with a PNG picture group. Converters implementing IConverter are driven through
 * Convert, which sets InputString and reads OutputString.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;
using ValteNex.Text;
using ValteNex.Text.Converter;
using Xunit;

namespace ValteNex.Tests
{
	public class TextTests
	{
		/// <summary>
		/// {PICTURE} is not RTF; every test replaces it with nothing or a \pict group before
		/// converting.
		/// </summary>
		const string Rtf = @"{\rtf1\ansi\deff0{\fonttbl{\f0\fswiss Arial;}{\f1\fnil\fcharset2 Symbol;}}
\viewkind4\uc1\pard\f0\fs20 Hello \b bold\b0  & M\'fcller\par
{\pntext\f1\'B7\tab}{\*\pn\pnlvlblt\pnf1\pnindent0{\pntxtb\'B7}}\fi-720\li720 one\par
{\pntext\f1\'B7\tab}two\par
\pard {PICTURE}end\par
}";

		static string Convert(IConverter converter, string input)
		{
			// Settings such as MaxOutputLength must be made on the converter before this call
			// reads OutputString.
			converter.InputString = input;
			return converter.OutputString;
		}

		[Fact]
		public void Rtf2TextPlainSingleLineAndCut()
		{
			string rtf = Rtf.Replace("{PICTURE}", "");
			// Every paragraph, list items included, ends with a blank line (\r\n\r\n).
			Assert.Equal("Hello bold & Müller\r\n\r\none\r\n\r\ntwo\r\n\r\nend\r\n\r\n", Convert(new Rtf2Text(), rtf));
			Rtf2Text converter = new Rtf2Text();
			converter.ConvertToSingleLineText = true;
			// Single-line mode joins paragraphs with " / " and leaves a trailing separator.
			Assert.Equal("Hello bold & Müller / one / two / end / ", Convert(converter, rtf));
			converter.MaxOutputLength = 5;
			// MaxOutputLength 5 cuts the single-line text to its first five characters, "Hello".
			Assert.Equal("Hello", Convert(converter, rtf));
		}

		[Fact]
		public void Rtf2HtmlWritesListsAndPictures()
		{
			MemoryStream png = new MemoryStream();
			new Bitmap(8, 8).Save(png, ImageFormat.Png);
			// \picw8/\pich8 give the pixel size and \picwgoal120/\pichgoal120 a display size of
			// 120 twips.
			StringBuilder hex = new StringBuilder(@"{\pict\pngblip\picw8\pich8\picwgoal120\pichgoal120" + "\r\n");
			foreach (byte b in png.ToArray())
				hex.Append(b.ToString("x2") + (hex.Length % 64 == 0 ? "\r\n" : ""));
			string dir = Path.Combine(Path.GetTempPath(), "TextTests.Rtf2Html");
			Directory.CreateDirectory(dir);

			ValteNex.Text.Converter.Rtf2Html converter = new ValteNex.Text.Converter.Rtf2Html();
			converter.ImageBaseDir = dir;
			string html = Convert(converter, Rtf.Replace("{PICTURE}", hex + "}"));
			// & is escaped to &amp; and the non-ASCII letter becomes a numeric character
			// reference.
			Assert.Contains("<p class=\"par\">Hello <span class=\"boldText\">bold</span> &amp; M&#252;ller</p>", html);
			// Both bulleted paragraphs become li items in one ul.
			Assert.Contains("<ul>\r\n<li class=\"par\">one</li>\r\n\r\n<li class=\"par\">two</li>\r\n</ul>", html);
			// The image name is the text after "<img src=\"./" (12 characters) up to the next
			// quote; the file must exist in ImageBaseDir.
			string image = html.Substring(html.IndexOf("<img src=\"./") + 12).Split('"')[0];
			Assert.True(File.Exists(Path.Combine(dir, image)));
		}

		[Fact]
		public void PicturesKeepTheirSizeWithAndWithoutGoalSize()
		{
			MemoryStream png = new MemoryStream();
			new Bitmap(8, 8).Save(png, ImageFormat.Png);
			string hex = BitConverter.ToString(png.ToArray()).Replace("-", "");
			string dir = Path.Combine(Path.GetTempPath(), "TextTests.Pictures");
			Directory.CreateDirectory(dir);
			// Once with a goal size and once without; both converters must keep the 8x8 pixel size
			// of the saved image.
			foreach (string goal in new string[] { @"\picwgoal120\pichgoal120", "" })
			{
				string rtf = Rtf.Replace("{PICTURE}", @"{\pict\pngblip\picw8\pich8" + goal + "\r\n" + hex + "}");
				ValteNex.Text.Converter.Rtf2Html converter = new ValteNex.Text.Converter.Rtf2Html();
				converter.ImageBaseDir = dir;
				// This Rtf2Html class takes the RTF in its constructor and exposes the result as
				// Html.
				ValteNex.Text.Rtf2Html other = new ValteNex.Text.Rtf2Html(rtf);
				other.ImageBaseDir = dir;
				foreach (string html in new string[] { Convert(converter, rtf), other.Html })
					using (Image image = Image.FromFile(Path.Combine(dir, html.Substring(html.IndexOf("<img src=\"./") + 12).Split('"')[0])))
						Assert.Equal(new Size(8, 8), image.Size);
			}
		}

		[Fact]
		public void ParagraphCopyKeepsItsText()
		{
			ValteNex.Text.Paragraph source = new ValteNex.Text.Paragraph(), copy = new ValteNex.Text.Paragraph();
			source.Text.Append("one");
			source.Copy(copy);
			// Clearing the source after Copy shows whether the copy shares the source's text
			// buffer.
			source.Text.Length = 0;
			Assert.Equal("one", copy.Text.ToString());
			// Same check for the Paragraph of the Converter namespace.
			ValteNex.Text.Converter.Paragraph source2 = new ValteNex.Text.Converter.Paragraph(), copy2 = new ValteNex.Text.Converter.Paragraph();
			source2.Text.Append("two");
			source2.Copy(copy2);
			source2.Text.Length = 0;
			Assert.Equal("two", copy2.Text.ToString());
		}

		[Fact]
		public void Html2TextDropsMarkupAndDecodesEntities()
		{
			string html = "<html><head><title>T</title></head><body><!-- note --><p>Hello <b>bold</b> &amp; M&uuml;ller</p>"
				+ "<ul><li>one</li><li>two</li></ul><script>x()</script></body></html>";
			// Head, comment and script content are dropped, entities are decoded, and list items
			// come out tab-indented.
			Assert.Equal("\r\n\r\nHello bold & Müller\tone\r\n\ttwo\r\n\r\n", Convert(new Html2Text(), html));
			// A body holding only a header element still yields its text, with no surrounding line
			// breaks.
			Assert.Equal("Top", Convert(new Html2Text(), "<html><head><title>T</title></head><body><header>Top</header></body></html>"));
			Html2Text converter = new Html2Text();
			converter.ConvertToSingleLineText = true;
			// Single-line mode turns line breaks and tabs into single spaces.
			Assert.Equal(" Hello bold & Müller one two ", Convert(converter, html));
		}

		[Fact]
		public void HtmlPathReaderFindsNthTag()
		{
			HtmlPathReader reader = new HtmlPathReader("<body><div><p>one</p><P class=\"x\">two</P></div></body>");
			// Without an index the first matching p is returned.
			Assert.Equal("one", reader.GetText("body/div/p"));
			// ":2" picks the second match, here the upper-case P, so tag names match regardless of
			// case; the path may start at div.
			Assert.Equal("two", reader.GetText("div/p:2"));
			// With no third match the result is null.
			Assert.Null(reader.GetText("div/p:3"));
		}

		[Fact]
		public void HtmlImagePathTranslatorTranslatesAndCopies()
		{
			string source = Path.Combine(Path.GetTempPath(), "TextTests.Source"), target = Path.Combine(Path.GetTempPath(), "TextTests.Target");
			Directory.CreateDirectory(Path.Combine(source, "images"));
			Directory.CreateDirectory(target);
			File.WriteAllText(Path.Combine(source, "images/a.png"), "a");
			string html = "<p><img src=\"images/a.png\" /><IMG alt=\"\" src=\"../b.png\" /></p>";

			string absolute = HtmlImagePathTranslator.TranslateToAbsolute(source, html);
			// Relative src values are resolved against source; "../b.png" resolves into the temp
			// folder without a trailing slash, and tag case and other attributes are kept.
			Assert.Equal("<p><img src=\"" + source + "/images/a.png\" /><IMG alt=\"\" src=\"" + Path.GetTempPath().TrimEnd('/') + "/b.png\" /></p>", absolute);
			// Back to relative, images/a.png is restored while b.png stays absolute, since it lies
			// outside source.
			Assert.Equal(html.Replace("../b.png", Path.GetTempPath().TrimEnd('/') + "/b.png"), HtmlImagePathTranslator.TranslateToRelative(source, absolute));

			// Copying returns the HTML unchanged and copies a.png under the same relative path.
			Assert.Equal(html, HtmlImagePathTranslator.CopyReferencedImages(source, target, html));
			Assert.Equal("a", File.ReadAllText(Path.Combine(target, "images/a.png")));
			// b.png does not exist, and no copy of it appears in the temp folder.
			Assert.False(File.Exists(Path.Combine(Path.GetTempPath(), "b.png")));
			// A missing source folder throws a plain Exception.
			Assert.Throws<Exception>(() => HtmlImagePathTranslator.CopyReferencedImages(Path.Combine(source, "none"), target, html));
		}
	}
}
