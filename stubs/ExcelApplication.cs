// Stand-in for Microsoft Excel (ProgID "Excel.Application"), which cannot run here. It answers only the
// late-bound calls of ValteNex.LateBoundOffice.MsExcel: Workbooks.Open/Count/Item, Workbook.Name/SaveAs/Close
// and Application.Quit. A workbook is a plain text file, one row a line, cells separated by tabs or
// semicolons; SaveAs writes the rows tab-separated (Excel's text format).
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace OfficeStandIns.Excel
{
	[ProgId("Excel.Application")]
	public class ExcelApplication
	{
		private readonly ExcelWorkbooks workbooks = new ExcelWorkbooks();

		public ExcelWorkbooks Workbooks { get { return workbooks; } }

		public void Quit() { workbooks.Items.Clear(); }
	}

	public class ExcelWorkbooks
	{
		internal readonly List<ExcelWorkbook> Items = new List<ExcelWorkbook>();

		public int Count { get { return Items.Count; } }

		// Excel counts from 1.
		public ExcelWorkbook this[int index] { get { return Items[index - 1]; } }

		public ExcelWorkbook Open(object fileName)
		{
			ExcelWorkbook workbook = new ExcelWorkbook(this, fileName.ToString());
			Items.Add(workbook);
			return workbook;
		}
	}

	public class ExcelWorkbook
	{
		private const int xlNormal = -4143, xlText = -4158;
		private readonly ExcelWorkbooks owner;
		private readonly List<string[]> rows = new List<string[]>();
		private string path;

		internal ExcelWorkbook(ExcelWorkbooks owner, string path)
		{
			string[] lines = File.ReadAllLines(path, Encoding.Default);
			char separator = string.Join("\n", lines).IndexOf('\t') >= 0 ? '\t' : ';';
			foreach (string line in lines)
				rows.Add(line.Split(separator));
			this.owner = owner;
			this.path = Path.GetFullPath(path);
		}

		public string Name { get { return Path.GetFileName(path); } }

		public void SaveAs(object fileName, object fileFormat, object password = null, object writeResPassword = null,
			object readOnlyRecommended = null, object createBackup = null)
		{
			int format = Convert.ToInt32(fileFormat);
			if (format != xlNormal && format != xlText)
				throw new ArgumentException("The Excel stand-in writes xlNormal and xlText only, not " + format);
			List<string> lines = rows.ConvertAll(row => string.Join("\t", row));
			File.WriteAllLines(fileName.ToString(), lines.ToArray(), Encoding.Default);
			path = Path.GetFullPath(fileName.ToString());
		}

		public void Close(object saveChanges = null) { owner.Items.Remove(this); }
	}
}
