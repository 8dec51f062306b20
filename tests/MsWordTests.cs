/*
 * Checks MindMapDocument2MsWord and the LateBoundOffice Word tools, reading back the text files
 * their documents are saved as. Tests build maps with WriteMap, run Main and compare the saved
 * lines. The missing-Word message is checked by launching a copy of the program under mono in a
 * folder without the Word library. Doc2Text parses a hand-written document, and MailMerge takes a
 * DataTable for three data-source types. All files go to one temp folder shared by these tests.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using MailMergeDataSourceType = ValteNex.LateBoundOffice.MsWord.MailMergeDataSourceType;
using ValteNex.LateBoundOffice.MsWord.Tools;
using ValteNex.MindMapDocuments;
using Xunit;

namespace ValteNex.Tests
{
	/// <summary>MindMapDocument2MsWord and the Word tools of 003 through the Word stand-in of stubs/ (found in bin/).
	/// Word's Application.Instance is static: tests that use it share the collection "Word".</summary>
	[Collection("Word")]
	public class MsWordTests
	{
		/// <summary>
		/// Shared folder, created on demand and never cleared here.
		/// </summary>
		static readonly string Dir = Path.Combine(Path.GetTempPath(), "MsWordTests");

		static string WriteMap(string name, Item root)
		{
			Directory.CreateDirectory(Dir);
			var document = new Document();
			document.FirstItem = root;
			string map = Path.Combine(Dir, name);
			document.Write(map);
			return map;
		}

		[Fact]
		public void ExportWritesIndexHeadingsClassStylesAndMarks()
		{
			var root = new Item { Title = "Root" };
			// Bold, italic and underline runs are followed by two list items indented with
			// \fi-200\li200; \pard ends the list before "after".
			root.Paragraphs.Add(HtmlExportTests.Rtf(@"Plain \b bold\b0  \i italic\i0  \ul under\ulnone\par
{\pntext\f1\'B7\tab}{\*\pn\pnlvlblt\pnf1{\pntxtb\'B7}}\fi-200\li200 one\par
{\pntext\f1\'B7\tab}two\par
\pard after", ItemParagraphClass.Text));
			var child = new Item { Title = "Child" };
			child.Paragraphs.Add(HtmlExportTests.Rtf("int x = 1;", ItemParagraphClass.Code));
			root.AddChild(child);
			string map = WriteMap("map.mmdoc", root), doc = Path.Combine(Dir, "map.doc"), template = Path.Combine(Dir, "map.dot");
			// An empty template file is enough for Main to pass its template check.
			File.WriteAllText(template, "");

			// Three arguments: map, output document and template. The expected lines give index
			// entries first, then each item's heading and paragraphs, with empty styled lines
			// between.
			Assert.Equal(0, MindMapDocument2MsWord.MainClass.Main(new[] { map, doc, template }));

			// bulleted index (tab a level), HeadingN by level, paragraphs in their class's style, list ends at \pard
			Assert.Equal(new[] { "# Word stand-in document", "[Text, bullet] Root", "[Text, bullet] \tChild", "[Text, bullet] ",
				"[Heading1] Root", "[Text] Plain <b>bold</b> <i>italic</i> <u>under</u>", "[Text, bullet] one", "[Text, bullet] two",
				"[Text] after", "[Text] ", "[Text] ", "[Heading2] Child", "[Code] int x = 1;", "[Code] ", "[Text] " }, File.ReadAllLines(doc));
		}

		[Fact]
		public void UsageMissingInputAndNoWord()
		{
			// A single argument is a wrong count and returns 1.
			Assert.Equal(1, MindMapDocument2MsWord.MainClass.Main(new[] { "in.mmdoc" }));
			// the failure waits for ENTER: stdin at its end returns at once
			Console.SetIn(new StringReader(""));
			// The map does not exist, so the export fails with 2.
			Assert.Equal(2, MindMapDocument2MsWord.MainClass.Main(new[] { Path.Combine(Dir, "missing.mmdoc"), Path.Combine(Dir, "missing.doc") }));

			// the program without the stand-in beside it
			string map = WriteMap("one.mmdoc", new Item { Title = "One" }), noWord = Path.Combine(Dir, "noWord");
			string bin = AppDomain.CurrentDomain.BaseDirectory, exe = Path.Combine(noWord, "MindMapDocument2MsWord.exe");
			Directory.CreateDirectory(noWord);
			// Only the ValteNex libraries and the program are copied, so the Word library next to
			// the test binaries is absent in noWord.
			foreach (string file in Directory.GetFiles(bin, "ValteNex*.dll").Concat(new[] { Path.Combine(bin, "MindMapDocument2MsWord.exe") }))
				File.Copy(file, Path.Combine(noWord, Path.GetFileName(file)), true);
			// Paths are quoted since they may contain spaces; stdin is redirected and closed below
			// so the program's wait for ENTER ends at once.
			var process = Process.Start(new ProcessStartInfo("mono", "\"" + exe + "\" \"" + map + "\" \"" + map + ".doc\"")
				{ UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true });
			process.StandardInput.Close();
			// Reading all output before WaitForExit keeps the child from blocking on a full output
			// pipe.
			string output = process.StandardOutput.ReadToEnd();
			process.WaitForExit();
			Assert.Equal(2, process.ExitCode);
			Assert.Contains("Cant find a Microsoft Word Installation", output);
		}

		[Fact]
		public void Doc2TextGivesTheDocumentsText()
		{
			Directory.CreateDirectory(Dir);
			string doc = Path.Combine(Dir, "text.doc");
			// Lines use the "[Style] text" form with HTML-like marks, after a header line.
			File.WriteAllLines(doc, new[] { "# Word stand-in document", "[Heading1] Title", "[Text, bullet] <b>bold</b> and &lt;plain>", "[Text] ", "[Text] line<br>break" });

			// Tags are dropped, &lt; is decoded, <br> splits a line and each paragraph ends with a
			// newline; the header line adds nothing, and \r\n is normalised before comparing.
			Assert.Equal("Title\nbold and <plain>\n\nline\nbreak\n", new Doc2Text().ParseFile(doc).Replace("\r\n", "\n"));
			// A missing file makes ParseFile throw.
			Assert.ThrowsAny<Exception>(() => new Doc2Text().ParseFile(doc + ".missing"));
		}

		/// <summary>A command whose reader reads a DataTable.</summary>
		class TableCommand : IDbCommand
		{
			/// <summary>
			/// DataTable.CreateDataReader returns a new reader on each call, so the table can be
			/// read once for every MailMerge below.
			/// </summary>
			readonly DataTable table;
			public TableCommand(DataTable table) { this.table = table; }
			public IDataReader ExecuteReader() => table.CreateDataReader();
			public IDataReader ExecuteReader(CommandBehavior behavior) => ExecuteReader();
			public IDbConnection Connection { get; set; }
			public string CommandText { get; set; }
			public int CommandTimeout { get; set; }
			public CommandType CommandType { get; set; }
			public IDbTransaction Transaction { get; set; }
			public UpdateRowSource UpdatedRowSource { get; set; }
			/// <summary>
			/// Any use of these members throws NotSupportedException and fails the test.
			/// </summary>
			public IDataParameterCollection Parameters => throw new NotSupportedException();
			public IDbDataParameter CreateParameter() => throw new NotSupportedException();
			public int ExecuteNonQuery() => throw new NotSupportedException();
			public object ExecuteScalar() => throw new NotSupportedException();
			public void Cancel() { }
			public void Prepare() { }
			public void Dispose() { }
		}

		[Fact]
		public void MailMergeOpensCsvAccessAndWordDataSources()
		{
			Directory.CreateDirectory(Dir);
			var table = new DataTable();
			table.Columns.Add("Name");
			table.Columns.Add("City");
			// A null City and a name containing a comma check empty fields and CSV quoting.
			table.Rows.Add("Anna", DBNull.Value);
			table.Rows.Add("Bert, jr.", "Berlin");
			string mdb = Path.Combine(Dir, "merge.mdb"), saved = Path.Combine(Dir, "merge.doc");
			File.WriteAllText(mdb, "");
			// The Data Source in this string and CommandText are what the Access source type
			// reports back below.
			var command = new TableCommand(table) { CommandText = "SELECT Name, City FROM People", Connection = new Data.Connection("Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + mdb) };
			// Application.Instance is static, so this test shares it with others in the "Word"
			// collection; it ends with Quit.
			var word = LateBoundOffice.MsWord.Application.Instance;
			var doc = word.Documents.Add();
			// name, query and field names of the data source, as the saved document lists them
			string[] DataSource()
			{
				// Each call saves the document and reads back its data-source line; the regex
				// groups give name, query and fields.
				doc.SaveAs(saved);
				Match m = Regex.Match(File.ReadAllText(saved), "# mail merge data source: (.*); query: (.*); fields: (.*)");
				return new[] { m.Groups[1].Value, m.Groups[2].Value, m.Groups[3].Value };
			}

			// The default type writes the table to a CSV file; the query is empty and the fields
			// are the comma-joined header.
			doc.MailMerge(command);
			string[] csv = DataSource();
			Assert.Equal(new[] { "", "Name,City" }, csv.Skip(1));
			// DBNull becomes an empty field, and "Bert, jr." is quoted because of its comma.
			Assert.Equal(new[] { "Name,City", "Anna,", "\"Bert, jr.\",Berlin" }, File.ReadAllLines(csv[0]));

			// Access: the source is the .mdb from the connection string, the query is the command
			// text, and no fields are listed.
			doc.MailMerge(command, MailMergeDataSourceType.AccessDatabase);
			Assert.Equal(new[] { mdb, "SELECT Name, City FROM People", "" }, DataSource());

			// Word document: after its first line, rows are tab-separated Normal paragraphs, and
			// the fields are tab-joined.
			doc.MailMerge(command, MailMergeDataSourceType.WordDoc);
			string[] wordSource = DataSource();
			Assert.Equal(new[] { "[Normal] Name\tCity", "[Normal] Anna\t", "[Normal] Bert, jr.\tBerlin" }, File.ReadAllLines(wordSource[0]).Skip(1));
			Assert.Equal("Name\tCity", wordSource[2]);
			word.Quit();
		}
	}
}
