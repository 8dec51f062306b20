/*
 * Wraps a Word range for reading its text and end position, copying, pasting, deleting, list
 * formatting, and find-and-replace across the range.
 */
#region Using Directives

using System;
using System.Reflection;

#endregion

namespace ValteNex.LateBoundOffice.MsWord {
   public class Range : LateBoundObject {
      #region Class Variables (2)

      private static string NewLine = System.Convert.ToChar( 13 ).ToString();

      /// <summary>
      /// Character 11 is Word's manual line break, which keeps text within one paragraph.
      /// </summary>
      private static string SoftNewLine = System.Convert.ToChar( 11 ).ToString();

      #endregion Class Variables

      #region Instance Variables (1)

      /// <summary>
      /// Find object of this range, fetched on the first Replace and reused.
      /// </summary>
      private object find;

      #endregion Instance Variables

      #region Constructors (1)

      internal Range( object target ) : base( target ) { }

      #endregion Constructors

      #region Properties (3)

      public string Text { get { return GetProperty( "Text" ).ToString(); } }

      public object End { get { return GetProperty( "End" ); } }

      public ListFormat ListFormat { get { object o = GetProperty( "ListFormat" ); return new ListFormat( o ); } }

      #endregion Properties

      #region Methods (4)

      // Public Methods (4) 

      public void Copy() { Call( "Copy" ); }


      public void Paste() { Call( "Paste" ); }


      /// <summary>
      /// Both optional parameters, unit and count, are Missing, so Word deletes with its defaults.
      /// </summary>
      public void Delete() { Call( "Delete", new object[] { Application.MissingValue, Application.MissingValue } ); }


      public void Replace( object oldText, object newText ) {
         // For example, "a\r\nb" becomes a, a manual line break, then b, so multi-line replacement
         // text stays in one paragraph.
         newText = newText.ToString().Replace( "\r\n", SoftNewLine ); //inverse linefeeds
         if( find == null )
            find = GetProperty( "Find" );
         // Eleven arguments in Find.Execute's order: the search text first, the replacement tenth,
         // and wdReplaceAll last so every match in the range is replaced; the other options stay
         // Missing.
         find.GetType().InvokeMember( "Execute", BindingFlags.InvokeMethod, null, find, new object[] {
              oldText, Application.MissingValue, Application.MissingValue, Application.MissingValue, Application.MissingValue,
              Application.MissingValue, Application.MissingValue, Application.MissingValue, Application.MissingValue, newText,
              WdReplace.wdReplaceAll } );
      }





      #endregion Methods
   }
}
