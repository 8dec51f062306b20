#region Using Directives

using System;
using System.Reflection;
using System.Data;
using System.Drawing.Imaging;

#endregion

namespace ValteNex.LateBoundOffice.MsWord {
   /// <summary>
   /// Styles and Tables wrappers are cached per Document; the bookmarks collection is fetched once
   /// on first use.
   /// </summary>
   public class Document : LateBoundObject {
      #region Instance Variables (4)

      private object bookmarks;

      private Styles styles;

      private Tables tables;

      #endregion Instance Variables

      #region Constructors (1)

      internal Document( object target ) : base( target ) { }

      #endregion Constructors

      #region Properties (3)

      public Styles Styles {
         get { if( styles == null ) styles = new Styles( Target ); return styles; }
      }

      public Tables Tables { get { if( tables == null ) tables = new Tables( Target ); return tables; } }

      public string Name { get { return GetProperty( "Name" ).ToString(); } }

      #endregion Properties

      #region Methods (8)

      // Public Methods (7) 

      public void SaveAs( Object fileName ) {
         // Only the file name part is compared because Word's Name holds no folder.
         string fileBaseName = System.IO.Path.GetFileName( fileName.ToString() );
         // Saving under the current name is allowed; any other name is checked against all open
         // documents first.
         if( fileBaseName != Name ) {
            // es existiert bereits ein offene Dokument mit diesem Namen?
            int count = Application.Instance.Documents.Count;
            // Word documents are indexed from 1, so the loop runs 1..Count inclusive.
            for( int docIdx = 1; docIdx <= count; docIdx ++ ) {
               string nextName = Application.Instance.Documents.Item( docIdx ).Name;
               if( nextName == fileBaseName )
                  throw new Exception( "There already exists an open Document with the name '" + fileName + "'" );
            }
         }
         Call( "SaveAs", fileName );
      }

      public void SaveAs( Object fileName, Object fileFormat ) {
         Call( "SaveAs", fileName, fileFormat );
      }


      public void Close() { Call( "Close" ); }


      public Range GetRange( object start, object end ) { object o = Call( "Range", new object[] { start, end } ); return new Range( o ); }

      public Range GetRange( object start ) { object o = Call( "Range", new object[] { start } ); return new Range( o ); }

      /// <summary>
      /// Throws through reflection if no bookmark with this name exists; nothing catches it here.
      /// </summary>
      public Range GetBookmarkRange( object name ) {
         if( bookmarks == null )
            bookmarks = GetProperty( "Bookmarks" );
         object o, r;
         o = bookmarks.GetType().InvokeMember( "Item", BindingFlags.InvokeMethod, null, bookmarks, new
            object[] { name } );
         r = o.GetType().InvokeMember( "Range", BindingFlags.GetProperty, null, o, null );
         return new Range( r );
      }


      public void MailMerge( IDbCommand dataSource ) { MailMerge( dataSource, MailMergeDataSourceType.CsvFile ); }

      public void MailMerge( IDbCommand dataSource, MailMergeDataSourceType type ) {
         // The result holds the data source name at index 0 and the query text at index 1.
         string[] ms = GetMailMergeDataSource( dataSource, type );
         if( ms != null ) {
            object sqlStatement1 = ms[1], sqlStatement2 = Application.MissingValue;
            // The query is split at 254 characters between the two query arguments; a
            // 300-character query gives parts of 254 and 46.
            if( ms[1].Length > 254 ) {
               sqlStatement1 = ms[1].Substring( 0, 254 );
               sqlStatement2 = ms[1].Substring( 254 );
            }
            else if( ms[1].Length == 0 ) {
               // An empty query is passed as missing so Word applies its own default.
               sqlStatement1 = Application.MissingValue;
            }
            object mm = GetProperty( "MailMerge" );
            // OpenDataSource is called positionally, so the two false values and the query parts
            // must stay in these argument slots.
            mm.GetType().InvokeMember( "OpenDataSource", BindingFlags.InvokeMethod, null, mm, new
               object[]{ ms[ 0 ], Application.MissingValue, Application.MissingValue, Application.MissingValue,
                Application.FalseValue, Application.FalseValue, Application.MissingValue, Application.MissingValue,
               Application.MissingValue, Application.MissingValue, Application.MissingValue, Application.MissingValue,
              sqlStatement1, sqlStatement2  } );
         }
         else
            throw new Exception( "Could not Create DataSource + '" + type + "'" );
      }

      /// <summary>
      /// Any type without a branch yields null, which MailMerge reports as an exception.
      /// </summary>
      private string[] GetMailMergeDataSource( IDbCommand data, MailMergeDataSourceType type ) {
         if( type == MailMergeDataSourceType.AccessDatabase )
            return GetAccessDataSource( data );
         else if( type == MailMergeDataSourceType.CsvFile )
            return GetCsvDataSource( data );
         else if( type == MailMergeDataSourceType.WordDoc )
            return GetWordDataSource( data );
         else return null;
      }

      private string[] GetWordDataSource( IDbCommand data ) { return null; }


      private string[] GetCsvDataSource( IDbCommand data ) { return null; }


      private string[] GetAccessDataSource( IDbCommand data ) { return null; }



      #endregion Methods
   }
}
