/*
 * Wraps one list gallery and creates its ListTemplates wrapper on first access, keeping it for
 * later calls; getting a template through it writes defaults into that template's first level.
 */
#region Using Directives


#endregion

namespace ValteNex.LateBoundOffice.MsWord {
   public class ListGallery : LateBoundObject {
      #region Instance Variables (1)

      private ListTemplates listTemplates;

      #endregion Instance Variables

      #region Constructors (1)

      internal ListGallery( object target ) : base( target ) { }

      #endregion Constructors

      #region Properties (1)

      public ListTemplates ListTemplates {
         get { if( listTemplates == null ) listTemplates = new ListTemplates( Target ); return listTemplates; }
      }

      #endregion Properties
   }
}
