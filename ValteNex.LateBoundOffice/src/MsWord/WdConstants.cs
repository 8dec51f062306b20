/*
 * Word enumeration values under Word's own names, stored as boxed objects so they can go straight
 * into the object arrays of late-bound calls. Range.Replace uses WdReplace, and RtfTyper uses the
 * underline, bullet gallery and paragraph number values; the WdUnits members fit
 * Selection.MoveRight and MoveDown. The fields are public and writable, so changing one changes
 * every later call that reads it.
 */
#region Using Directives


#endregion

namespace ValteNex.LateBoundOffice.MsWord {
    public class WdReplace { public static object wdReplaceAll = 2; }//~.Execute
    public class WdDefaultTableBehavior { public static object wdWord9TableBehavior = 2; }
    public class WdAutoFitBehavior {
        public static object wdAutoFitContent = 1;//.Tables.AutoFitBehavior
        public static object wdAutoFitFixed = 0;
        public static object wdAutoFitWindow = 2;
    }
    public class WdUnits {
        public static object wdCell = 12;//~.MoveRight
        public static object wdCharacter = 1;
        public static object wdColumn = 9;
        public static object wdLine = 5;
    }
    public class WdUnderline {
        public static object wdUnderlineNone = 0;
        public static object wdUnderlineSingle = 1;
    }
    public class WdListGalleryType {
        public static object wdBulletGallery = 1;
        public static object wdNumberGallery = 2;
        public static object wdOutlineNumberGallery = 3;
    }
    public class WdNumberType {
        public static object wdNumberAllNumbers = 3;
        public static object wdNumberListNum = 2;
        public static object wdNumberParagraph = 1;
    }
}
