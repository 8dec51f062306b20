/*
 * Extracts an Excel file's content as text. The shared Excel instance opens the file, saves it in
 * text format to a temporary file and closes it. Excel is quit on both success and failure, and
 * any exception is rethrown after the quit. The temp file is read once Excel has quit and is then
 * deleted on a best-effort basis.
 */
#region Using Directives

using System;
using System.Diagnostics;
using System.IO;

#endregion

namespace ValteNex.LateBoundOffice.MsExcel.Tools
{
    public class Xls2Text
    {
        public string ParseFile(string fileName)
        {
            string tempFileName = FileIO.FileSystem.GetTempFileName(".txt");
            string result = "";

            Application excelApp = Application.Instance;

            try
            {
                Workbook activeWorkbook = null;
                try
                {
                    activeWorkbook = excelApp.Workbooks.Open(fileName);
                    // Workbook.SaveAs checks names through Application.Instance, which is still
                    // excelApp here because Quit has not yet cleared it.
                    activeWorkbook.SaveAs(tempFileName, XlFileFormat.xlText);
                    activeWorkbook.Close();
                }
                finally
                {
                    // Open may have thrown, leaving activeWorkbook null.
                    if (activeWorkbook != null)
                        activeWorkbook.Release();
                }
                activeWorkbook = null;
                excelApp.Quit();
                excelApp = null;
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                Console.WriteLine(e.StackTrace);
                excelApp.Quit();
                excelApp = null;

                throw e;
            }

            result = ValteNex.IO.File.ReadAllText(tempFileName);

            try
            {
                File.Delete(tempFileName);
            }
            catch (Exception)
            {
            }

            return result;
        }
    }
}
