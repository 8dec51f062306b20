using System;
using System.IO;

using ValteNex.IO;

namespace ValteNex.Text {

	public class HtmlImagePathTranslator {

		public static string TranslateToAbsolute(string currenWorkingDir, string html) {
			int index = 0;
			int tagStart = 0;

			if (html == null)
				return null;

			while (true) {
				tagStart = html.IndexOf("<img", index, StringComparison.InvariantCultureIgnoreCase);
				if (tagStart == -1) return html;

				tagStart = html.IndexOf("src=\"", tagStart, StringComparison.InvariantCultureIgnoreCase);
				if (tagStart == -1) return html;
				tagStart += 5;

				index = html.IndexOf("\"", tagStart, StringComparison.InvariantCultureIgnoreCase);
				if (index == -1) return html;
				if ((index - tagStart) == 0) return html;

				string tag = html.Substring(tagStart, index - tagStart);

				//create absolute
				if (!ValteNex.IO.Path.IsAbsolute(tag)) {
					string path = ValteNex.IO.Path.Combine(currenWorkingDir, tag);
					html = html.Substring(0, tagStart) + path + html.Substring(index);
				}

				index = tagStart;
			}
		}


		/// <summary>Translate from absolute to relative path, i.e. 'c:\temp\images\image2.jpg' to 'images/image2.jpg' if c:\temp was the current working dir</summary>
		public static string TranslateToRelative(string currenWorkingDir, string html) {
			int index = 0;
			int tagStart = 0;

			if (html == null)
				return null;
		
			currenWorkingDir = ValteNex.IO.Path.ConvertToLocalNotation(currenWorkingDir);

			while (true) {
				tagStart = html.IndexOf("<img", index, StringComparison.InvariantCultureIgnoreCase);
				if (tagStart == -1) return html;

				tagStart = html.IndexOf("src=\"", tagStart, StringComparison.InvariantCultureIgnoreCase);
				if (tagStart == -1) return html;
				tagStart += 5;

				index = html.IndexOf("\"", tagStart, StringComparison.InvariantCultureIgnoreCase);
				if (index == -1) return html;
				if ((index - tagStart) == 0) return html;

				string tag = html.Substring(tagStart, index - tagStart);
				string newTag=null;

				tag = ValteNex.IO.Path.ConvertToLocalNotation(tag);

				if (tag.StartsWith(currenWorkingDir)) {
					newTag = tag.Substring(currenWorkingDir.Length);
					if (newTag.StartsWith("/") || newTag.StartsWith("\\"))
						newTag = newTag.Substring(1);
				} else {
					newTag = tag;
				}

				newTag = newTag.Replace('\\', '/');
				html = html.Substring(0, tagStart) + newTag + html.Substring(index);

				index = tagStart;
			}
		}

		/// <summary>Evaluate every image tag ('&lt;img src="document://32443/image1.jpg") and copy the corresponding image
		/// from the current directory to a new document directory ("./document/image1.jpg")</summary>
		public static string CopyReferencedImages(string documentBaseDir, string copyToDir, string html) {
			int index = 0;
			int tagStart = 0;

			if (html == null)
				return null;

			documentBaseDir = ValteNex.IO.Path.ConvertToLocalNotation(documentBaseDir);
			if (!Directory.Exists(documentBaseDir))
				throw new Exception("Document base dir does not exist");

			copyToDir = ValteNex.IO.Path.ConvertToLocalNotation(copyToDir);
			if (!Directory.Exists(copyToDir))
				throw new Exception("Copy to dir does not exist");


			while (true) {
				//evaluate the next src attribute
				tagStart = html.IndexOf("<img", index, StringComparison.InvariantCultureIgnoreCase);
				if (tagStart == -1) return html;

				tagStart = html.IndexOf("src=\"", tagStart, StringComparison.InvariantCultureIgnoreCase);
				if (tagStart == -1) return html;
				tagStart += 5;

				index = html.IndexOf("\"", tagStart, StringComparison.InvariantCultureIgnoreCase);
				if (index == -1) return html;
				if ((index - tagStart) == 0) return html;

				//index for evaluation of the next tag
				//tag contains the name of the image ('image1.jpg') and becomes the path to copy from ('c:\document1\image1.jpg')
				//newTag is the path the image is copied to ('c:\document2\image1.jpg')
				string tag = html.Substring(tagStart, index - tagStart);
				string newTag = null;

				//absolute images are copied by file name only, relative ones keep their sub directory
				if (ValteNex.IO.Path.IsAbsolute(tag)) {
					tag = ValteNex.IO.Path.ConvertToLocalNotation(tag);
					newTag = ValteNex.IO.Path.Combine(copyToDir, System.IO.Path.GetFileName(tag));

				} else {

					newTag = ValteNex.IO.Path.Combine(copyToDir, tag);
					string sourcePath = ValteNex.IO.Path.Combine(documentBaseDir, tag);

					//relative images must stay inside the document and copy to directories
					if (!IsInsideDirectory(copyToDir, newTag) || !IsInsideDirectory(documentBaseDir, sourcePath))
						continue;

					//create image directory if it does not exist
					string imageDir = System.IO.Path.GetDirectoryName(tag);
					imageDir = ValteNex.IO.Path.Combine(copyToDir, imageDir);
					if (!Directory.Exists(imageDir)) 
						Directory.CreateDirectory(imageDir);
				
					tag = sourcePath;
				}

				Console.WriteLine("Copy from '"+tag+"' to '"+newTag+"'");
				if (System.IO.File.Exists(tag) && !System.IO.File.Exists(newTag)) {
					System.IO.File.Copy(tag, newTag);
				}

			}
		}

		private static bool IsInsideDirectory(string baseDir, string path) {
			string root = System.IO.Path.GetFullPath(baseDir);
			if (!root.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()))
				root += System.IO.Path.DirectorySeparatorChar;
			string full = System.IO.Path.GetFullPath(path);
			return full.StartsWith(root, StringComparison.OrdinalIgnoreCase);
		}
	}
}
