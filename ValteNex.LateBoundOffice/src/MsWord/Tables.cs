/*
 * Wraps a document's Tables collection, read once in the constructor from the raw document object.
 */
#region Using Directives

using System;
using System.Reflection;

#endregion

namespace ValteNex.LateBoundOffice.MsWord {
   public class Tables : LateBoundObject {
      #region Constructors (1)

      internal Tables( object doc ) : base( null ) {
         Target = doc.GetType().InvokeMember( "Tables", BindingFlags.GetProperty, null, doc, null );
      }

      #endregion Constructors

      #region Methods (1)

      // Public Methods (1) 

      public object Add( Range range, int numRows, int numCols ) {
         // Word expects its own Range object, so the wrapper's Target goes in; the new table is
         // returned as the raw COM object, without a wrapper.
         object[] args = new object[] { range .Target , numRows , numCols };
         return Call( "Add", args );
      }

      #endregion Methods
   }
}
