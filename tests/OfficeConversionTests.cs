/*
 * Converts spreadsheets and documents to text through the LateBoundOffice Excel, Word and
 * OpenOffice tool classes. Each test writes a small input to the temp folder and compares the
 * output after normalising line endings. Failures are checked by the start of the exception
 * message.
 */
using System;
using System.IO;
using Xunit;

namespace ValteNex.Tests
{
	/// <summary>Document and spreadsheet -> text through the Word, Excel and OpenOffice stand-ins of stubs/ (found in bin/).</summary>
	public class OfficeConversionTests
	{
		[Fact]
		public void ExcelWorkbookToTabSeparatedText()
		{
			string input = Path.Combine(Path.GetTempPath(), "OfficeConversionTests.xls");
			// Semicolon-separated cells in; the output joins the same cells with tabs.
			File.WriteAllText(input, "Name;City\nAnna;\nBert;Berlin\n");
			string text = new LateBoundOffice.MsExcel.Tools.Xls2Text().ParseFile(input);
			Assert.Equal("Name\tCity\nAnna\t\nBert\tBerlin\n", text.Replace("\r\n", "\n"));
		}

		[Fact]
		public void WordDocumentThatFailsToOpenGivesWordsError()
		{
			string input = Path.Combine(Path.GetTempPath(), "OfficeConversionTests.missing.doc");
			Exception e = Assert.ThrowsAny<Exception>(() => new LateBoundOffice.MsWord.Tools.Doc2Text().ParseFile(input));
			// GetBaseException unwraps to the innermost exception, which carries Word's message.
			Assert.StartsWith("Word could not find the file", e.GetBaseException().Message);
		}

		[Fact]
		public void OpenOfficeSpreadsheetToCsv()
		{
			// The space checks that PathConverter's file URL opens again.
			string input = Path.Combine(Path.GetTempPath(), "Office Conversion Tests.ods");
			File.WriteAllText(input, "Name\tCity\nAnna\t\nBert, jr.\tBerlin\n");
			var xls2Text = new LateBoundOffice.OpenOffice.Tools.Xls2Text();
			// The comma inside "Bert, jr." makes that cell quoted in the CSV.
			Assert.Equal("Name,City\nAnna,\n\"Bert, jr.\",Berlin\n", xls2Text.ParseFile(input).Replace("\r\n", "\n"));
			// A missing file throws a plain Exception, not a subtype.
			Exception e = Assert.Throws<Exception>(() => xls2Text.ParseFile(input + ".missing"));
			Assert.StartsWith("File does not exist", e.Message);
		}
	}
}
