// Example of ValteNex.LateBoundOffice: runs one of its conversions on the file given on the command line
// and prints the text that comes back. Word, Excel and OpenOffice are the stand-ins of stubs/ here.
using System;
using System.Data;
using ValteNex.LateBoundOffice.MsWord;

namespace OfficeConversions
{
	internal static class Program
	{
		private static int Main(string[] args)
		{
			if (args.Length != (args.Length > 0 && args[0] == "mailmerge" ? 4 : 2))
			{
				Console.Error.WriteLine("Usage: OfficeConversions.exe doc|xls|ods <InputFile>");
				Console.Error.WriteLine("       OfficeConversions.exe mailmerge <WordFile> <ConnectionString> <Query>");
				return 1;
			}
			try
			{
				switch (args[0])
				{
					case "doc": Console.Write(new ValteNex.LateBoundOffice.MsWord.Tools.Doc2Text().ParseFile(args[1])); break;
					case "xls": Console.Write(new ValteNex.LateBoundOffice.MsExcel.Tools.Xls2Text().ParseFile(args[1])); break;
					case "ods": Console.Write(new ValteNex.LateBoundOffice.OpenOffice.Tools.Xls2Text().ParseFile(args[1])); break;
					case "mailmerge": Console.Write(MailMerge(args[1], args[2], args[3])); break;
					default: Console.Error.WriteLine("Unknown conversion: " + args[0]); return 1;
				}
				return 0;
			}
			catch (Exception e)
			{
				Console.Error.WriteLine(e.GetBaseException().Message);
				return 2;
			}
		}

		// Opens the Word document, gives it the query's rows as mail merge data source and returns the
		// document saved in Word's own format (the stand-in writes it as text, naming the data source).
		private static string MailMerge(string wordFile, string connectionString, string query)
		{
			ValteNex.Data.Connection connection = new ValteNex.Data.Connection(connectionString);
			connection.Open();
			IDbCommand command = connection.CreateCommand();
			command.CommandText = query;
			string savedFile = ValteNex.FileIO.FileSystem.GetTempFileName(".doc");
			Application word = Application.Instance;
			Document document = word.Documents.Open(wordFile);
			document.MailMerge(command);
			document.SaveAs(savedFile);
			document.Close();
			word.Quit();
			connection.Close();
			string text = ValteNex.IO.File.ReadAllText(savedFile);
			System.IO.File.Delete(savedFile);
			return text;
		}
	}
}
