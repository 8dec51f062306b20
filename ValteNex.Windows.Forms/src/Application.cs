/*
 * Works out the running executable's file name and a set of folders laid out relative to its
 * startup directory: a res folder in the parent directory, with apps/<name without extension> and
 * icons under it, and a doc folder. Each folder path is built on first read and cached in a static
 * field.
 */
using System;
using System.IO;

namespace ValteNex.Windows.Forms
{
	public class Application
	{
		public static string ExeName
		{
			get
			{
				// Strips the startup directory and its trailing separator; for StartupPath
				// C:\app\bin and ExecutablePath C:\app\bin\tool.exe this yields tool.exe.
				return System.Windows.Forms.Application.ExecutablePath.Substring(System.Windows.Forms.Application.StartupPath.Length + 1);
			}
		}

		public static string ExeNameNoExtension
		{
			get
			{
				return ExeName.Substring(0, ExeName.LastIndexOf('.'));
			}
		}

		private static string resourcesPath = null;

		public static string ResourcesPath
		{
			get
			{
				if (resourcesPath == null) 
				{
					resourcesPath = System.Windows.Forms.Application.StartupPath;
					resourcesPath = Path.Combine(resourcesPath, "..");
					resourcesPath = Path.Combine(resourcesPath, "res");
				}
				return resourcesPath;
			}
		}

		private static string ownResourcesPath = null;

		public static string OwnResourcesPath
		{
			get
			{
				if (ownResourcesPath == null) 
				{
					ownResourcesPath = ResourcesPath;
					ownResourcesPath = Path.Combine(ownResourcesPath, "apps");
					ownResourcesPath = Path.Combine(ownResourcesPath, ExeNameNoExtension);
				}
				return ownResourcesPath;
			}
		}

		private static string iconsPath = null;

		public static string IconsPath
		{
			get
			{
				if (iconsPath == null) 
				{
					// Reading the property fills the resourcesPath field that the next line reads.
					iconsPath = ResourcesPath;
					iconsPath = Path.Combine(resourcesPath, "icons");
				}
				return iconsPath;
			}
		}

		// Lazy.
		private static string documentsPath = null;

		public static string DocumentsPath
		{
			get
			{
				if (documentsPath == null) 
				{
					documentsPath = System.Windows.Forms.Application.StartupPath;
					documentsPath = Path.Combine(documentsPath, "../doc");
				}
				return documentsPath;
			}
		}
	}
}
