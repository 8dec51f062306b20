/*
 * Applies or removes list formatting on a range's ListFormat object; RtfTyper uses it to start and
 * end bulleted lists.
 */
#region Using Directives

using System;

#endregion

namespace ValteNex.LateBoundOffice.MsWord {
   public class ListFormat : LateBoundObject {
      #region Constructors (1)

      internal ListFormat( object target ) : base( target ) { }

      #endregion Constructors

      #region Methods (2)

      // Public Methods (2) 

      public void RemoveNumbers( object numberType ) { Call( "RemoveNumbers", numberType ); }


      public void ApplyListTemplate( ListTemplate listTemplate ) {
         // If the four-argument call throws for any reason, the same call is retried without the
         // last argument; an error from the retry propagates to the caller.
         try { Call( "ApplyListTemplate", new object[] { listTemplate.Target, false, 0, 1 } ); }
         catch( Exception ) { Call( "ApplyListTemplate", new object[] { listTemplate.Target, false, 0 } ); }
      }

      #endregion Methods
   }
}
