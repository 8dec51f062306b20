/*
 * Holds a Word style object so it can be passed to Selection.Style.
 */
#region Using Directives


#endregion

namespace ValteNex.LateBoundOffice.MsWord {
   public class Style : LateBoundObject {
      #region Constructors (1)

      internal Style( object target ) : base( target ) { }

      #endregion Constructors
   }
}
