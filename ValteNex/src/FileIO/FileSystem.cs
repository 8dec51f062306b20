using System;
using System.IO;

namespace ValteNex.FileIO{
	/// <summary>
	/// Gives some functions that access the FileSystem functionality of Windows.
	/// </summary>
	public class FileSystem{
		/// <summary>
		/// Default extension for temporary files (.tmp)
		/// </summary>
		public static string DefaultTempFileExtension = ".tmp";

		/// <summary>
		/// Returns a non-existent filename in the temporary directory. The filename consists of
		/// a random number between 0 and Integer.MaxValue, followed by DefaultTempFileExtension
		/// or the extension passed.
		/// </summary>
		/// <returns></returns>
		public static string GetTempFileName(string extension){
			return GetTempFileName(Path.GetTempPath(), extension);
		}

		/// <summary>
		/// Returns a non-existent filename in the specific directory. The filename consists of
		/// a random number between 0 and Integer.MaxValue, followed by DefaultTempFileExtension
		/// or the extension passed.
		/// </summary>
		/// <returns></returns>
		public static string GetTempFileName(string directory, string extension){
			// A missing directory throws instead of returning a path that can't be created.
			if(!Directory.Exists(directory)) throw new Exception("Directory does not exist: " + directory);
			if(extension == null) extension = DefaultTempFileExtension;
			// A leading dot is added when missing, so "txt" and ".txt" give the same result.
			if(!extension.StartsWith(".")) extension = "." + extension;
			string s;
			// This loops until a name is unused. The check doesn't create the file, so another
			// process can take the name before it is used.
			do{
				s = Path.Combine(directory, Int.GetRandomNumber(0, int.MaxValue) + extension);
			}while(File.Exists(s));
			return s;
		}
	}
}	
