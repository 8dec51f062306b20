/*
 * Wraps a gallery's ListTemplates collection, read once in the constructor; Item wraps the
 * template at an index, and each new ListTemplate immediately writes default properties to its
 * first level.
 */
#region Using Directives

using System.Reflection;

#endregion

namespace ValteNex.LateBoundOffice.MsWord {
   public class ListTemplates : LateBoundObject {
      #region Constructors (1)

      internal ListTemplates( object listGallery ) : base( null ) {
         Target =  listGallery.GetType().InvokeMember( "ListTemplates", BindingFlags.GetProperty, null, listGallery, null );
      }

      #endregion Constructors

      #region Properties (1)

      public int Count { get { return Int.Parse( GetProperty( "Count" ) ); } }

      #endregion Properties

      #region Methods (1)

      // Public Methods (1) 

      public ListTemplate Item( object index ) { object o = Call( "Item", index ); return new ListTemplate( o ); }





      #endregion Methods
   }
}
