#region Using Directives

using System;

#endregion

namespace ValteNex.LateBoundOffice.OpenOffice.Tools
{
	public static class PathConverter
	{
		public static string Convert(string fileName)
		{
			fileName = fileName.Replace("\\","/");
			return "file:///" + fileName;
		}
	}
}
