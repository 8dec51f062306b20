/*
 * Wraps a list template's ListLevels collection, read once in the constructor. Every ListLevel
 * wrapper resets its level on construction, so each Item call changes that level in Word rather
 * than only reading it.
 */
#region Using Directives

using System.Reflection;

#endregion

namespace ValteNex.LateBoundOffice.MsWord {
   public class ListLevels : LateBoundObject {
      #region Constructors (1)

      internal ListLevels( object listTemplate ) : base( null ) {
         Target = listTemplate.GetType().InvokeMember( "ListLevels", BindingFlags.GetProperty, null, listTemplate,null );
      }

      #endregion Constructors

      #region Properties (1)

      public int Count { get { return Int.Parse( GetProperty( "Count" ) ); } }

      #endregion Properties

      #region Methods (1)

      // Public Methods (1) 

      public ListLevel Item( object index ) { object o = Call( "Item", index ); return new ListLevel( o ); }





      #endregion Methods
   }
}
