#region Using Directives

using System;
using System.Diagnostics;
using System.IO;

#endregion

namespace ValteNex.LateBoundOffice.MsWord.Tools
{
    public class Doc2Text
    {
        /// <summary>
        /// Returns the document text via a temporary .txt file that is deleted afterwards; failures
        /// inside open, save or close are thrown after Word has quit.
        /// </summary>
        public string ParseFile(string fileName)
        {
            string tempFileName = FileIO.FileSystem.GetTempFileName(".txt");
            string result = "";

            // Application here resolves within the MsWord.Tools namespace, and Quit below ends
            // that shared instance, so each call starts its own application.
            Application wordApp = Application.Instance;

            try
            {
                Document activeDocument = null;
                try
                {
                    activeDocument = wordApp.Documents.Open(fileName);
                    activeDocument.SaveAs(tempFileName, WdSaveFormat.wdFormatText);
                    activeDocument.Close();
                }
                finally
                {
                    // Open may have thrown, leaving activeDocument null.
                    if (activeDocument != null)
                        activeDocument.Release();
                }
                activeDocument = null;
                wordApp.Quit();
                wordApp = null;
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                Console.WriteLine(e.StackTrace);
                wordApp.Quit();
                wordApp = null;

                throw e;
            }

            // Read only after Quit, once the application has finished writing the temporary file.
            result = ValteNex.IO.File.ReadAllText(tempFileName);

            try
            {
                // A failed delete is ignored; the text has already been read.
                File.Delete(tempFileName);
            }
            catch (Exception)
            {
            }

            return result;
        }
    }
}
