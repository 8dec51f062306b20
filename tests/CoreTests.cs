/*
 * Exercises the ValteNex core helpers with xUnit: template filling, fail-value parsing, text forms
 * of drawing structs, string encryption and MD5, the linked node tree, grouped lists, geometry, a
 * buffered reader and path helpers. Each test builds its input inline, and two of them write small
 * files into the temp folder. Inside namespace ValteNex.Tests, unqualified Double, Int, DateTime
 * and Boolean resolve to types of the enclosing namespaces before those from using System, so
 * System types are written out in full.
 */
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Threading;
using ValteNex.Collections;
using ValteNex.Geometry;
using ValteNex.Reflection;
using ValteNex.Security.Cryptography;
using Xunit;
using Node = ValteNex.Xml.Node;

namespace ValteNex.Tests
{
	public class CoreTests
	{
		[Fact]
		public void TemplateParseFillsFormatsFilesAndUnsetPlaceholders()
		{
			string css = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "CoreTests.css");
			File.WriteAllText(css, "p{}");
			ObjectPropertyReader data = new ObjectPropertyReader(new { Level = 1, Title = "T", StyleFile = css });
			// {++val:Level} yields 2 both times, so the increment is not written back to Level;
			// {StyleFile} is filled first and {=file(...)} then inserts that file's text p{}.
			Assert.Equal("<h2>T</h2><style>p{}</style>", Template.Parse("<h{++val:Level}>{Title}</h{++val:Level}><style>{=file({StyleFile})}</style>", data));
			// The third argument decides unknown placeholders: false keeps {Missing} as written,
			// true removes it.
			Assert.Equal("a{Missing}b", Template.Parse("a{Missing}b", data, false));
			Assert.Equal("ab", Template.Parse("a{Missing}b", data, true));
		}

		[Fact]
		public void ParsingGivesFailValues()
		{
			Assert.Equal(-1, Double.Parse("x", -1));
			// Extract takes the first number inside surrounding text and falls back when there is
			// none; from 12.50 only the integer part 12 comes back.
			Assert.Equal(3, Double.Extract("Level 3"));
			Assert.Equal(7, Int.Parse("abc", 7));
			Assert.Equal(2, Int.Extract("p(2)", 1));
			Assert.Equal(1, Int.Extract("none", 1));
			Assert.Equal(12, Int.Extract("Price 12.50 EUR", 0));

			CultureInfo culture = Thread.CurrentThread.CurrentCulture;
			// Date parsing follows the thread culture, and the finally block restores the old
			// culture for later tests.
			Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
			try {
				System.DateTime fail = new System.DateTime(2000, 1, 1);
				Assert.Equal(new System.DateTime(2024, 12, 31), DateTime.Parse("311224", fail));
				Assert.Equal(fail, DateTime.Parse("32x", fail));
				Assert.Equal(fail, DateTime.Parse((object)null, fail));
				Assert.Equal("14:30", DateTime.ToTimeString(DateTime.ParseTime("1430", fail)));
				Assert.Equal("14:30", DateTime.ToTimeString("1430", "none"));
				Assert.Equal("", DateTime.ToString(System.DateTime.MinValue));
			} finally {
				Thread.CurrentThread.CurrentCulture = culture;
			}

			Assert.True(Boolean.Parse("Ja"));
			// Blank input gives the second argument and an unknown word the third, while a
			// recognised nein overrides both; IsBool only tells whether the word is recognised.
			Assert.True(Boolean.Parse(" ", true, false));
			Assert.False(Boolean.Parse("nein", true, true));
			Assert.True(Boolean.Parse("maybe", false, true));
			Assert.True(Boolean.IsBool("Nein"));
			Assert.False(Boolean.IsBool("maybe"));
			Assert.False(Boolean.IsBool(null));
		}

		[Fact]
		public void DrawingParseAndToString()
		{
			// Points parse with a semicolon but print with a comma; sizes use x, and rectangles
			// combine both as x,y,widthxheight.
			Assert.Equal(new System.Drawing.Point(-3, 4), ValteNex.Drawing.Point.Parse("-3;4"));
			Assert.Equal("-3,4", ValteNex.Drawing.Point.ToString(new System.Drawing.Point(-3, 4)));
			Assert.Equal(new System.Drawing.Size(10, 20), ValteNex.Drawing.Size.Parse("10x20"));
			Assert.Equal("10x20", ValteNex.Drawing.Size.ToString(new System.Drawing.Size(10, 20)));
			System.Drawing.Rectangle r = new System.Drawing.Rectangle(1, 2, 30, 40);
			Assert.Equal("1,2,30x40", ValteNex.Drawing.Rectangle.ToString(r));
			Assert.Equal(r, ValteNex.Drawing.Rectangle.Parse("1,2,30x40"));
			Assert.Equal(new System.Drawing.Point(9, 9), ValteNex.Drawing.Point.Parse("9", new System.Drawing.Point(9, 9)));
			Assert.Equal(System.Drawing.Size.Empty, ValteNex.Drawing.Size.Parse("ax b", System.Drawing.Size.Empty));
			Assert.Equal(r, ValteNex.Drawing.Rectangle.Parse("1,2,30", r));
		}

		[Fact]
		public void StringCryptorRoundTrips()
		{
			string s = "Pässwort 1!";
			foreach (StringCryptor.CryptClass c in new StringCryptor.CryptClass[] { StringCryptor.CryptClass.Base64, StringCryptor.CryptClass.ElevenCharsPerChar, StringCryptor.CryptClass.TwentyThreeCharsPerChar })
				Assert.Equal(s, StringCryptor.Decrypt(StringCryptor.Encrypt(s, c), c));
			string eleven = StringCryptor.Encrypt(s, StringCryptor.CryptClass.ElevenCharsPerChar);
			Assert.Equal(11 * s.Length, eleven.Length);
			Assert.Equal(eleven, StringCryptor.Encrypt(s, StringCryptor.CryptClass.ElevenCharsPerChar));
			Assert.Equal(23 * s.Length, StringCryptor.Encrypt(s, StringCryptor.CryptClass.TwentyThreeCharsPerChar).Length);
			// Hex writes four digits per character, A as 0041 and newline as 000a; this padding
			// keeps 00010001 apart from 0011, which would both read 11 without it.
			Assert.Equal("0041000a", StringCryptor.Encrypt("A\n", StringCryptor.CryptClass.Hex));
			Assert.NotEqual(StringCryptor.Encrypt("\u0001\u0001", StringCryptor.CryptClass.Hex), StringCryptor.Encrypt("\u0011", StringCryptor.CryptClass.Hex));
			string md5 = StringCryptor.Encrypt("abc", StringCryptor.CryptClass.MD5);
			// MD5 returns the 16 digest bytes as characters, so their codes as two-digit hex equal
			// the MD5Hex form, the well-known MD5 of abc.
			Assert.Equal("900150983cd24fb0d6963f7d28e17f72", string.Concat(System.Array.ConvertAll(md5.ToCharArray(), ch => ((int)ch).ToString("x2"))));
			Assert.Equal("900150983cd24fb0d6963f7d28e17f72", StringCryptor.Encrypt("abc", StringCryptor.CryptClass.MD5Hex));
			Assert.Equal("kAFQmDzST7DWlj99KOF/cg==", StringCryptor.Encrypt("abc", StringCryptor.CryptClass.MD5Base64));
			string file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "CoreTests.md5");
			File.WriteAllText(file, "abc");
			using (new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.Read))
				Assert.Equal("900150983cd24fb0d6963f7d28e17f72", MD5Hash.Compute(file));
			// A hash cannot be decoded, so Decrypt gives null; Assert.Throws accepts only exactly
			// System.Exception for the undefined class number, not a subclass.
			Assert.Null(StringCryptor.Decrypt("x", StringCryptor.CryptClass.MD5Base64));
			Assert.Throws<Exception>(() => StringCryptor.Encrypt(s, (StringCryptor.CryptClass)99));
		}

		[Fact]
		public void NestedHashtableLinksPathsAndLookups()
		{
			Node root = new Node("root"), a = new Node("a"), b = new Node("b"), c = new Node("c"), a1 = new Node("a1");
			root.AddChild(a); root.AddChild(b); root.AddChild(c); a.AddChild(a1);
			Assert.Equal("/root/a/a1", a1.Path);
			Assert.Equal(2, a1.Level);
			Assert.Same(b, a.Next);
			Assert.Same(a, b.Previous);
			Assert.Null(a.Previous);
			// GetElement accepts an absolute path starting at the root's own name or one relative
			// to the node, and gives null for a missing step.
			Assert.Same(a1, root.GetElement("/root/a/a1"));
			Assert.Same(a1, root.GetElement("a/a1"));
			Assert.Null(root.GetElement("/root/x"));

			// Removing relinks the neighbours, so c's Previous jumps from b to a; removing a node
			// that is no longer a child throws.
			root.RemoveChild(b);
			Assert.Same(a, c.Previous);
			root.RemoveChild(c);
			Assert.Same(a, root.LastChild);
			Assert.Throws<Exception>(() => root.RemoveChild(c));
			Node other = new Node("other");
			other.AddChild(b);
			Assert.Same(other, b.Parent);
			Assert.Null(b.Next);
			Assert.Null(a1.GetElement("x"));

			Node d = new Node("d"), e = new Node("e");
			// Setting a sibling link inserts the node into a's parent: d lands after a as last
			// child, e before a as first child, each with a path under root.
			a.Next = d;
			Assert.Same(d, root.LastChild);
			Assert.Equal("/root/d", d.Path);
			a.Previous = e;
			Assert.Same(e, root.FirstChild);
			Assert.Same(a, e.Next);
			Assert.Same(root, a.Parent);
			Assert.Equal("/root/e", e.Path);

			Node p = new Node("p"), x = new Node("x"), y = new Node("y"), z = new Node("z");
			p.AddChild(x); p.AddChild(y); p.AddChild(z);
			x.Clear();
			Assert.Same(y, p.FirstChild);
			Assert.Same(z, y.Next);
			Assert.Null(x.Parent);
		}

		[Fact]
		public void GroupedArrayListKeepsValuesPerKey()
		{
			GroupedArrayList list = new GroupedArrayList();
			list.Add("a", 1); list.Add("a", 2); list.Add("b", 2);
			Assert.Equal(2, ((System.Collections.ArrayList)list["a"]).Count);
			Assert.True(list.Contains("a", 2));
			Assert.Equal(new object[] { "a", "b" }, Sorted(list.GetKeys(2)));
			// Removing the pair a,1 drops 1 from the list entirely, as only a held it; key a stays
			// because it still holds 2.
			list.Remove("a", 1);
			Assert.False(list.Contains("a", 1));
			Assert.False(list.ContainsValue(1));
			Assert.True(list.ContainsKey("a"));
		}

		static object[] Sorted(System.Collections.ArrayList l)
		{
			l.Sort();
			return l.ToArray();
		}

		[Fact]
		public void GeometryIntersectionAndDistance()
		{
			Point o = new Point(0, 0), x = new Point(4, 0), y = new Point(0, 4), xy = new Point(4, 4);
			// The diagonals cross at (2,2); segments sharing only the end point x count as
			// crossing, parallel sides do not, and o to (1,1) stops short.
			Assert.True(Geometry.Geometry.SegmentsIntersect(o, xy, x, y));
			Assert.True(Geometry.Geometry.SegmentsIntersect(o, x, x, xy));
			Assert.False(Geometry.Geometry.SegmentsIntersect(o, x, y, xy));
			Assert.False(Geometry.Geometry.SegmentsIntersect(o, new Point(1, 1), x, y));
			Assert.Equal(5, Geometry.Geometry.PointDistance(o, new Point(3, 4)));
			// (8,2) lies 2 from the infinite line; held to the segment the nearest point is its
			// end (4,0), giving the root of 4*4 + 2*2 = 20.
			Assert.Equal(2, Geometry.Geometry.LinePointDistance(o, x, new Point(8, 2), false));
			Assert.Equal(System.Math.Sqrt(20), Geometry.Geometry.LinePointDistance(o, x, new Point(8, 2), true));
			Point[] square = { o, x, xy, y, o };
			Assert.True(Geometry.Geometry.PointIsInPolygon(square, new Point(1, 2)));
			Assert.False(Geometry.Geometry.PointIsInPolygon(square, new Point(5, 2)));
			Assert.True(Geometry.Geometry.PointIsInPolygon(new Point[] { o, x, y }, new Point(1, 2)));
		}

		[Fact]
		public void BufferedTextReaderPreviewsUnreadInput()
		{
			IO.BufferedTextReader reader = new IO.BufferedTextReader(new StringReader("abc"), 8);
			// PreviewBuffer shows the buffered text without consuming it, so Read still returns a.
			Assert.Equal("abc", reader.PreviewBuffer());
			Assert.Equal('a', (char)reader.Read());
		}

		[Fact]
		public void IOPathFoldersCombineAndParse()
		{
			string bin = System.IO.Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
			string top = System.IO.Path.GetDirectoryName(bin);
			string exe = System.IO.Path.GetFileNameWithoutExtension(Assembly.GetEntryAssembly().Location);
			Assert.Equal(bin, IO.Path.StartupPath);
			Assert.Equal(System.IO.Path.Combine(top, "res/icons"), IO.Path.IconsPath);
			Assert.Equal(System.IO.Path.Combine(top, "res/apps/" + exe), IO.Path.OwnResourcesPath);
			Assert.Equal(System.IO.Path.Combine(top, "doc/" + exe), IO.Path.DocumentsPath);
			Assert.Equal(IO.Path.IconsPath + "/x.png", IO.Path.Parse("{Path.IconsPath}/x.png{Other}", true));
			Assert.Equal("{Other}", IO.Path.Parse("{Other}", false));

			// Combine resolves . and .. and uses the given separator: /a/b/ plus ../c/./d steps
			// back to /a, giving /a/c/d; a rooted second part replaces the first.
			Assert.Equal("/a/c/d", IO.Path.Combine("/a/b/", "../c/./d", '/'));
			Assert.Equal(@"C:\a\b\c", IO.Path.Combine(@"C:\a", "b/c", '\\'));
			Assert.Equal("/x", IO.Path.Combine("/a", "/x", '/'));
			Assert.Equal("../../x", IO.Path.Combine("a", "../../x", '/'));
			Assert.True(IO.Path.IsAbsolute(@"C:\x"));
			Assert.False(IO.Path.IsAbsolute("x/y"));
			Assert.Equal("/tmp/x", IO.Path.ConvertToLocalNotation("file:///tmp/x"));
		}
	}
}
