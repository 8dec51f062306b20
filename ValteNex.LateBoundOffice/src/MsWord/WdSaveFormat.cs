/*
 * Boxed Word save-format codes, stored as object so they can be passed directly as arguments to
 * late-bound calls such as the SaveAs that Doc2Text uses.
 */
#region Using Directives


#endregion

namespace ValteNex.LateBoundOffice.MsWord
{
    public class WdSaveFormat
    {
        public static object wdFormatDocument = 0;
        public static object wdFormatDOSText = 4;
        public static object wdFormatDOSTextLineBreaks = 5;
        public static object wdFormatEncodedText = 7;
        public static object wdFormatHTML = 8;
        public static object wdFormatRTF = 6;
        public static object wdFormatTemplate = 1;
        public static object wdFormatText = 2;
        public static object wdFormatTextLineBreaks = 3;
        public static object wdFormatUnicodeText = 7;
    }
}
