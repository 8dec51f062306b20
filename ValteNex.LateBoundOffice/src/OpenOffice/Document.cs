/*
 * Loads and stores documents through the office suite's COM service manager. The constructor is
 * private, so Open is the only way to get a Document: it asks the service manager for a Desktop
 * and loads either a blank Writer document or an existing file. The loaded component and the
 * service manager are kept together for the later Save, SaveAs and Close calls on the same
 * component.
 */
#region Using Directives

using System;
using System.Reflection;

using ValteNex.LateBoundOffice.OpenOffice.Tools;
using System.IO;

#endregion

namespace ValteNex.LateBoundOffice.OpenOffice
{
	/// <summary>
	/// Csv selects the spreadsheet text filter in SaveAs; any other value, Text included, selects
	/// the plain text filter.
	/// </summary>
	public enum FilterName
	{
		Text = 0,
		Csv = 1
  };

	public class Document : LateBoundObject
	{
		private object component;
		/// <summary>
		/// Kept because SaveAs needs it to build the filter property struct.
		/// </summary>
		private object serviceManager;
		private Document(object component, object serviceManager)
		{
			this.component = component;
			this.serviceManager = serviceManager;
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

			// CreateObject throws when the ProgID is missing.
			object serviceManager = Microsoft.VisualBasic.Interaction.CreateObject("com.sun.star.ServiceManager");
			object desktop = InvokeMember(serviceManager, "createInstance", BindingFlags.InvokeMethod, new object[] { "com.sun.star.frame.Desktop" });
			// "_blank" loads into a new frame; zero search flags and an empty property array use
			// the defaults.
			object component = InvokeMember(desktop, "loadComponentFromURL", BindingFlags.InvokeMethod, new object[] { fileName, "_blank", 0, new object[0] });
			
			return new Document(component, serviceManager);
		}
		public void Save(string fileName)
		{
			InvokeMember(component, "storeAsURL", BindingFlags.InvokeMethod, new object[] { PathConverter.Convert(fileName), new object[0] });
		}
		public void SaveAs(string fileName, FilterName filterName)
		{
			object filter = InvokeMember(serviceManager, "Bridge_GetStruct", BindingFlags.InvokeMethod, new object[] { "com.sun.star.beans.PropertyValue" });
			InvokeMember(filter, "Name", BindingFlags.SetProperty, new object[] { "FilterName" });
			InvokeMember(filter, "Value", BindingFlags.SetProperty, new object[] { filterName == FilterName.Csv ? "Text - txt - csv (StarCalc)" : "Text" });
			// storeToURL writes a copy and leaves the component's own location unchanged, unlike
			// storeAsURL in Save.
			InvokeMember(component, "storeToURL", BindingFlags.InvokeMethod, new object[] { PathConverter.Convert(fileName), new object[] { filter } });
		}
		public void Close()
		{
			InvokeMember(component, "close", BindingFlags.InvokeMethod, new object[] { true });
		}
	}
}
