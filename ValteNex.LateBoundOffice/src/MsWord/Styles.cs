/*
 * Wraps a document's Styles collection, read once in the constructor from the raw document object.
 * Item takes a style name or index and returns a new Style wrapper, and Count parses Word's count.
 */
#region Using Directives

using System.Reflection;

#endregion

namespace ValteNex.LateBoundOffice.MsWord {
   public class Styles : LateBoundObject {
      #region Constructors (1)

      internal Styles( object document ) : base( null ) { Target = document.GetType().InvokeMember( "Styles",  BindingFlags.GetProperty, null, document, null ); }

      #endregion Constructors

      #region Properties (1)

      public int Count { get { return Int.Parse( GetProperty( "Count" ) ); } }

      #endregion Properties

      #region Methods (1)

      // Public Methods (1) 

      public Style Item( object index ) { object o = Call( "Item", index ); return new Style( o ); }





      #endregion Methods
   }
}
