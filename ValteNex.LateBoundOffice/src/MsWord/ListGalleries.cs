/*
 * Wraps Word's ListGalleries collection, read once from the application object; Item returns the
 * gallery for a WdListGalleryType value, as RtfTyper does for bullets.
 */
#region Using Directives

using System.Reflection;

#endregion

namespace ValteNex.LateBoundOffice.MsWord {
   public class ListGalleries : LateBoundObject {
      #region Constructors (1)

      internal ListGalleries( object wordApp ) : base( null ) {
         Target = wordApp.GetType().InvokeMember( "ListGalleries", BindingFlags.GetProperty, null, wordApp, null );
      }
      #endregion Constructors

      #region Methods (1)

      // Public Methods (1) 

      public ListGallery Item( object index ) { object o = Call( "Item", index ); return new ListGallery( o ); }

      #endregion Methods
   }
}
