#region Using Directives

using System;

#endregion

namespace ValteNex.LateBoundOffice.OpenOffice.Tools
{
	public static class PathConverter
	{
		public static string Convert(string fileName)
		{
			// An absolute, escaped URL: file:///C:/a%20b.xls on Windows, file:///tmp/a%20b.xls on Unix.
			return new Uri(System.IO.Path.GetFullPath(fileName)).AbsoluteUri;
		}
	}
}
