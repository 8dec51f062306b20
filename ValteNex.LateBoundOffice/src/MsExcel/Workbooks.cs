/*
 * Late-bound wrapper for the Workbooks collection of an Excel application object; Open and Add
 * return new Workbook wrappers that the caller must release.
 */
#region Using Directives

using System;
using System.Reflection;

#endregion

namespace ValteNex.LateBoundOffice.MsExcel
{
    public class Workbooks : LateBoundObject
    {
        internal Workbooks(object excelApp) : base(null)
        {
            // Reads the Workbooks property through IDispatch reflection, because the application
            // is known only as object.
            Target = excelApp.GetType().InvokeMember("Workbooks", BindingFlags.GetProperty, null, excelApp, null);
        }

        #region Properties

        #region Read-Only
        public int Count
        {
            get
            {
                return Int.Parse(GetProperty("Count"));
            }
        }

        /// <summary>
        /// Any failure, such as an index outside 1 to Count, returns null instead of throwing.
        /// </summary>
        public Workbook Item(object index)
        {
            try
            {
                object item = GetProperty("Item",index);
                return new Workbook(item);
            }
            catch(Exception)
            {
                return null;
            }
        }
        #endregion

        #endregion

        #region Methods
        public Workbook Add()
        {
            // Missing.Value omits the template argument, so Excel creates a default new workbook.
            return Add(Application.MissingValue);
        }

        public Workbook Add(object templateFileName)
        {
            object result = Call("Add", templateFileName);
            return new Workbook(result);
        }

        public Workbook Open(object fileName)
        {
            object result = Call("Open", fileName);
            return new Workbook(result);
        }
        #endregion
    }
}
