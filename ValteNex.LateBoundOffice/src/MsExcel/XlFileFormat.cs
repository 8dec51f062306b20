/*
 * Boxed format codes, passed as the FileFormat argument of Workbook.SaveAs.
 */
#region Using Directives


#endregion

namespace ValteNex.LateBoundOffice.MsExcel
{
    public class XlFileFormat
    {
        public static object xlNormal = -4143;
        public static object xlText = -4158;
    }
}
