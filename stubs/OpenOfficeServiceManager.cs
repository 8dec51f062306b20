// Stand-in for the OpenOffice automation bridge (ProgID "com.sun.star.ServiceManager"), which cannot run
// here. It answers only the late-bound calls of ValteNex.LateBoundOffice.OpenOffice.Document: createInstance
// of the Desktop, Bridge_GetStruct of a PropertyValue, loadComponentFromURL, storeAsURL, storeToURL with a
// FilterName property, and close. A document is a plain text file, one row a line, cells separated by tabs
// or semicolons; the CSV filter writes the rows comma-separated, the others tab-separated.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace OfficeStandIns.OpenOffice
{
	[ProgId("com.sun.star.ServiceManager")]
	public class OpenOfficeServiceManager
	{
		public object createInstance(string serviceName)
		{
			if (serviceName != "com.sun.star.frame.Desktop")
				throw new ArgumentException("The OpenOffice stand-in has no service " + serviceName);
			return new OpenOfficeDesktop();
		}

		public object Bridge_GetStruct(string structName)
		{
			if (structName != "com.sun.star.beans.PropertyValue")
				throw new ArgumentException("The OpenOffice stand-in has no struct " + structName);
			return new OpenOfficePropertyValue();
		}
	}

	public class OpenOfficePropertyValue
	{
		public string Name { get; set; }
		public object Value { get; set; }
	}

	public class OpenOfficeDesktop
	{
		public object loadComponentFromURL(string url, string targetFrameName, int searchFlags, object[] arguments)
		{
			return new OpenOfficeDocument(url.StartsWith("private:factory/") ? new string[0]
				: File.ReadAllLines(new Uri(url).LocalPath, Encoding.Default));
		}
	}

	public class OpenOfficeDocument
	{
		private readonly List<string[]> rows = new List<string[]>();
		private bool closed;

		internal OpenOfficeDocument(string[] lines)
		{
			char separator = string.Join("\n", lines).IndexOf('\t') >= 0 ? '\t' : ';';
			foreach (string line in lines)
				rows.Add(line.Split(separator));
		}

		public void storeAsURL(string url, object[] arguments) { storeToURL(url, arguments); }

		public void storeToURL(string url, object[] arguments)
		{
			if (closed)
				throw new InvalidOperationException("The document is closed");
			string filter = "";
			foreach (OpenOfficePropertyValue argument in arguments)
				if (argument.Name == "FilterName")
					filter = (string)argument.Value;
			if (filter != "" && filter != "Text" && filter != "Text - txt - csv (StarCalc)")
				throw new IOException("The OpenOffice stand-in has no filter " + filter);
			List<string> lines = new List<string>();
			foreach (string[] row in rows)
				lines.Add(filter == "Text - txt - csv (StarCalc)" ? string.Join(",", Array.ConvertAll(row, CsvCell)) : string.Join("\t", row));
			File.WriteAllLines(new Uri(url).LocalPath, lines.ToArray(), Encoding.Default);
		}

		public void close(bool deliverOwnership) { closed = true; }

		private static string CsvCell(string cell)
		{
			return cell.IndexOfAny(new[] { ',', '"' }) < 0 ? cell : "\"" + cell.Replace("\"", "\"\"") + "\"";
		}
	}
}
