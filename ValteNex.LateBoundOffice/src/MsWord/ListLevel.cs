/*
 * Wraps one level of a list template. As soon as a wrapper is built, it writes fixed values for
 * trailing character, restart behavior, start number and alignment to that level in Word.
 */
#region Using Directives


#endregion

namespace ValteNex.LateBoundOffice.MsWord {
   public class ListLevel : LateBoundObject {
      #region Constructors (1)

      internal ListLevel( object target ) : base( target ) { SetDefaultProperties(); }

      #endregion Constructors

      #region Methods (1)

      // Private Methods (1) 

      private void SetDefaultProperties() {
         SetProperty( "TrailingCharacter", 0 );
         SetProperty( "ResetOnHigher", 0 );
         SetProperty( "StartAt", 1 );
         SetProperty( "Alignment", 0 );
         SetProperty( "ResetOnHigher", 0 );
      }

      #endregion Methods
   }
}
