/*
 * Wraps one list template. Constructing it fetches level 1 through ListLevels, and the ListLevel
 * constructor writes the default level properties, so merely obtaining a template alters its first
 * level in Word.
 */
#region Using Directives


#endregion

namespace ValteNex.LateBoundOffice.MsWord {
   public class ListTemplate : LateBoundObject {
      #region Instance Variables (2)

      private ListLevels listLevels =  null;

      #endregion Instance Variables

      #region Constructors (1)

      /// <summary>
      /// base(target) runs first, so Target is already set when the lazy ListLevels property reads
      /// it.
      /// </summary>
      internal ListTemplate( object target ) : base( target ) {
         SetDefaultListLevelProperties();
      }

      #endregion Constructors

      #region Methods (2)

      // Private Methods (1) 

      private void SetDefaultListLevelProperties() {
         ListLevel ll = ListLevels.Item( 1 );
      }


      // Public Methods (1) 

      public ListLevels ListLevels { get { if( listLevels == null ) listLevels = new ListLevels( Target ); return listLevels; } }

      #endregion Methods
   }
}
