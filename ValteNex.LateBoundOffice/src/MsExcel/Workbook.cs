/*
 * Late-bound wrapper for one Excel workbook. Both SaveAs overloads refuse a file name already used
 * by another open workbook. They walk Application.Instance.Workbooks and release each item wrapper
 * after reading its Name, then call Excel's SaveAs with the chosen format.
 */
#region Using Directives

using System;

#endregion

namespace ValteNex.LateBoundOffice.MsExcel
{
    public class Workbook : LateBoundObject
    {
        internal Workbook(object target) : base(target) { }

        #region Properties
        public string Name
        {
            get
            {
                return GetProperty("Name").ToString();
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Saves in xlNormal format. Only the file-name part is compared: if this workbook is
        /// data.xls, saving to C:\out\report.xls throws when another open workbook is named
        /// report.xls, but not when this one is already report.xls.
        /// </summary>
        public void SaveAs(object fileName)
        {
            string name = System.IO.Path.GetFileName(fileName.ToString());
            if (name != this.Name)
            {
                int count = Application.Instance.Workbooks.Count;
                for (int i = 1; i <= count; i++)
                {
                    Workbook workbook = Application.Instance.Workbooks.Item(i);
                    string workbookName = workbook.Name;
                    workbook.Release();
                    workbook = null;
                    if (workbookName == name)
                        throw new Exception("There already exists an open Document with the name '" + fileName + "'");
                }
            }
            // After the format, three optional arguments are omitted with Missing.Value, and the
            // sixth, CreateBackup in Excel's SaveAs, is false.
            Call("SaveAs", 
                fileName, 
                XlFileFormat.xlNormal,
                Application.MissingValue, 
                Application.MissingValue, 
                Application.MissingValue,
                Application.FalseValue );
        }

        public void SaveAs(object fileName, object fileFormat)
        {
            string name = System.IO.Path.GetFileName(fileName.ToString());
            if (name != this.Name)
            {
                int count = Application.Instance.Workbooks.Count;
                for (int i = 1; i <= count; i++)
                {
                    Workbook workbook = Application.Instance.Workbooks.Item(i);
                    string workbookName = workbook.Name;
                    workbook.Release();
                    workbook = null;
                    if (workbookName == name)
                        throw new Exception("There already exists an open Document with the name '" + fileName + "'");
                }
            }
            Call("SaveAs",
                fileName,
                fileFormat,
                Application.MissingValue,
                Application.MissingValue,
                Application.MissingValue,
                Application.FalseValue);
        }

        /// <summary>
        /// SaveChanges is false, so unsaved changes are discarded; callers save first with SaveAs.
        /// </summary>
        public void Close()
        {
            Call("Close", Application.FalseValue);
        }
        #endregion
    }
}
