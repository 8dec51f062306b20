/*
 * Converts a spreadsheet to text with the OpenOffice Document wrapper. The file is saved through
 * the Csv filter into a temporary .txt file and read back, and the temp file is then deleted,
 * ignoring any delete failure.
 */
#region Using Directives

using System;
using System.Diagnostics;
using System.IO;

#endregion

namespace ValteNex.LateBoundOffice.OpenOffice.Tools
{
	public class Xls2Text
	{
		public string ParseFile(string fileName)
		{
			string tempFileName = FileIO.FileSystem.GetTempFileName(".txt");
			string result = "";

			try
			{
				Document d = Document.Open(fileName);
				d.SaveAs(tempFileName, FilterName.Csv);
				d.Close();
			}
			catch (Exception e)
			{
				Console.WriteLine(e.Message);
				Console.WriteLine(e.StackTrace);
				throw e;
			}

			// Reached only if Open, SaveAs and Close returned without throwing.
			result = ValteNex.IO.File.ReadAllText(tempFileName);

			try
			{
				File.Delete(tempFileName);
			}
			catch (Exception)
			{
			}

			return result;
		}
	}
}
