#region Using Directives

using System;
using System.Reflection;

using ValteNex.LateBoundOffice.OpenOffice.Tools;
using System.IO;

#endregion

namespace ValteNex.LateBoundOffice.OpenOffice
{
	public enum FilterName
	{
		Text = 0,
		Csv = 1
  };

	public class Document : LateBoundObject
	{
		private object component;
		private Document(object component)
		{
			this.component = component;
		}
		internal object XComponent
		{
			get
			{
				return this.component;
			}
		}
		/// <summary>
		/// Null file name opens a new blank Writer document.
		/// </summary>
		public static Document Open()
		{
			return Open(null);
		}
		public static Document Open(string fileName)
		{
			if (fileName == null)
			{
				// Factory URL that asks the office suite for an empty text document.
				fileName = "private:factory/swriter";
			}
			else
			{
				if (!File.Exists(fileName))
					throw new Exception("File does not exist: '" + fileName + "'");
				// The suite takes file URLs rather than Windows paths.
				fileName = PathConverter.Convert(fileName);
			}

			// The true argument makes a missing ProgID throw instead of returning null.
			System.Type serviceManagerType = System.Type.GetTypeFromProgID("com.sun.star.ServiceManager", true);
			object serviceManager = Activator.CreateInstance(serviceManagerType);
			object desktop = InvokeMember(serviceManager, "createinstance", BindingFlags.InvokeMethod, new object[] { "com.sun.star.frame.Desktop" });
			
			return null;
		}
		public void Save(string fileName)
		{
		}
		public void SaveAs(string fileName, FilterName filterName)
		{
		}
		public void Close()
		{
		}
	}
}
