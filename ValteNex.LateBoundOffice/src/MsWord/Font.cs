/*
 * Reads and writes bold, italic and underline on a Word font object through late-bound property
 * access.
 */
#region Using Directives

using System;

#endregion

namespace ValteNex.LateBoundOffice.MsWord {
   public class Font : LateBoundObject {
      #region Constructors (1)

      internal Font( object font) : base( font ) { }

      #endregion Constructors

      #region Properties (3)

      public bool Bold {
         // Boolean.Parse accepts only the text True or False, so the getter depends on the string
         // form of what Word returns.
         get { return Boolean.Parse( GetProperty( "Bold" ).ToString() ); }
         set { SetProperty( "Bold", value ); }
      }

      public bool Italic {
         get { return Boolean.Parse( GetProperty( "Italic" ).ToString() ); }
         set { SetProperty( "Italic", value ); }
      }

      /// <summary>
      /// Takes the WdUnderline values and passes them through untouched.
      /// </summary>
      public object Underline {
         get { return GetProperty( "Underline" ); }
         set { SetProperty( "Underline", value ); }
      }    

      #endregion Properties
   }
}
