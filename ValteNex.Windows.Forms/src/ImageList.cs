/*
 * Wraps a Windows Forms image list and fills it from files named relative to a base directory.
 */
using System;

namespace ValteNex.Windows.Forms
{
	public class ImageList
	{
		private System.Windows.Forms.ImageList list;
		private string[] filenames;
		private string basedir = "";

		public ImageList()
		{
			list = new System.Windows.Forms.ImageList();
		}

		public System.Windows.Forms.ImageList List
		{
			get{ return list; }
		}

		public string BaseDir
		{
			get{ return basedir; }
			set{
				basedir = value;
				// A separator is added when it is missing: "icons" becomes "icons/".
				if(!(basedir.EndsWith(@"\") || basedir.EndsWith(@"/")))
					basedir += @"/";
			}
		}

		public string[] FileNames
		{
			get{ return filenames; }
			set{
				// Each assignment reloads the whole list from disk using the BaseDir in force at
				// that moment, so set BaseDir first: "a.png" under "icons/" loads "icons/a.png".
				filenames = value;
				list.Images.Clear();
			
				foreach(string file in filenames)
				{
					list.Images.Add(
						System.Drawing.Image.FromFile(basedir + file));
				}
			}
		}
	}
}
