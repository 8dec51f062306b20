/*
 * Declares the mail merge source kinds used by Document.MailMerge and wraps an InlineShapes
 * collection for inserting pictures.
 */
#region Using Directives



#endregion

namespace ValteNex.LateBoundOffice.MsWord {
   public enum MailMergeDataSourceType { AccessDatabase, CsvFile, WordDoc }
   public class InlineShapes : LateBoundObject {
      #region Constructors (1)

      internal InlineShapes( object target ) : base( target ) { }

      #endregion Constructors

      #region Methods (1)

      // Public Methods (1) 

      public object AddPicture( string fileName, bool linkToFile, bool saveWithDokument ) {
         // The fourth argument, the target range, is passed as Missing, leaving the placement to
         // Word's default.
         return Call( "AddPicture", new object[]{ fileName, linkToFile, saveWithDokument, Application.MissingValue } );
      }


      #endregion Methods
   }
}
