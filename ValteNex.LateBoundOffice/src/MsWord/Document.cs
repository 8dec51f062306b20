/*
 * Wraps one Word document: lazy wrappers for its styles and tables, ranges by position or
 * bookmark, saving, and mail merge. MailMerge turns an IDbCommand into a data source Word can
 * open. Depending on the type, it writes the command's rows to a temporary CSV file or a new Word
 * document through ReadRows and JoinValues, or it takes the database file and query text from the
 * command. It then calls OpenDataSource on the document's MailMerge object. The Word-document path
 * depends on the shared Application.Instance and its Selection.
 */
#region Using Directives

using System;
using System.Reflection;
using System.Data;
using System.Drawing.Imaging;

#endregion

namespace ValteNex.LateBoundOffice.MsWord {
   public class Document : LateBoundObject {
      #region Instance Variables (4)

      /// <summary>
      /// Raw Bookmarks collection, fetched on the first GetBookmarkRange and reused afterwards.
      /// </summary>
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
         string fileBaseName = System.IO.Path.GetFileName( fileName.ToString() );
         // The clash check runs only when saving under a base name other than the current one. For
         // example, saving "Report.doc" as "C:\out\Letter.doc" scans every open document (the
         // collection is 1-based) for one named "Letter.doc" and throws if it finds one.
         if( fileBaseName != Name ) {
            // es existiert bereits ein offene Dokument mit diesem Namen?
            int count = Application.Instance.Documents.Count;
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

      public Range GetBookmarkRange( object name ) {
         if( bookmarks == null )
            bookmarks = GetProperty( "Bookmarks" );
         object o, r;
         // Item takes a bookmark name or index; the bookmark's Range property is read in a second
         // call and wrapped.
         o = bookmarks.GetType().InvokeMember( "Item", BindingFlags.InvokeMethod, null, bookmarks, new
            object[] { name } );
         r = o.GetType().InvokeMember( "Range", BindingFlags.GetProperty, null, o, null );
         return new Range( r );
      }


      public void MailMerge( IDbCommand dataSource ) { MailMerge( dataSource, MailMergeDataSourceType.CsvFile ); }

      public void MailMerge( IDbCommand dataSource, MailMergeDataSourceType type ) {
         string[] ms = GetMailMergeDataSource( dataSource, type );
         if( ms != null ) {
            // ms[0] is the file to open and ms[1] the query, which is empty for the file-based
            // sources.
            object sqlStatement1 = ms[1], sqlStatement2 = Application.MissingValue;
            // A query longer than 254 characters is split over the SQLStatement and SQLStatement1
            // arguments; for example, a 300-character query goes as its first 254 characters plus
            // the remaining 46.
            if( ms[1].Length > 254 ) {
               sqlStatement1 = ms[1].Substring( 0, 254 );
               sqlStatement2 = ms[1].Substring( 254 );
            }
            else if( ms[1].Length == 0 ) {
               // An empty query is passed as Missing, so Word opens the source without one.
               sqlStatement1 = Application.MissingValue;
            }
            object mm = GetProperty( "MailMerge" );
            // The fourteen arguments follow OpenDataSource's parameter order: the name first,
            // LinkToSource and AddToRecentFiles set to false, the query pair last, and every other
            // optional parameter Missing.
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
      /// Returns null only for a value outside the three enum members, which makes MailMerge throw.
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

      /// <summary>
      /// The rows as tab-separated paragraphs (field names first) of a new Word document, saved to
      /// a temporary file; no query.
      /// </summary>
      private string[] GetWordDataSource( IDbCommand data ) {
         string fileName = FileIO.FileSystem.GetTempFileName( ".doc" );
         // Documents.Add creates the document, but the text is typed through the application-wide
         // Selection, so the rows go wherever Word's insertion point is when this runs.
         Document source = Application.Instance.Documents.Add();
         foreach( string line in ReadRows( data, "\t" ) ) { Application.Instance.Selection.TypeText( line ); Application.Instance.Selection.TypeParagraph(); }
         source.SaveAs( fileName );
         source.Close();
         // Close ends the document in Word; Release then frees this wrapper's COM reference.
         source.Release();
         return new string[] { fileName, "" };
      }


      /// <summary>
      /// The rows as a comma-separated file (field names first) in the temp folder; no query.
      /// </summary>
      private string[] GetCsvDataSource( IDbCommand data ) {
         string fileName = FileIO.FileSystem.GetTempFileName( ".csv" );
         // Each element from ReadRows becomes one line: the header first, then one line per row,
         // joined with commas and quoted by JoinValues where needed.
         System.IO.File.WriteAllLines( fileName, ReadRows( data, "," ), System.Text.Encoding.Default );
         return new string[] { fileName, "" };
      }


      /// <summary>
      /// The Jet database file of the command's connection ("Data Source") and the command's text.
      /// </summary>
      private string[] GetAccessDataSource( IDbCommand data ) {
         System.Data.Common.DbConnectionStringBuilder connection = new System.Data.Common.DbConnectionStringBuilder();
         connection.ConnectionString = data.Connection.ConnectionString;
         // The indexer throws if the connection string has no Data Source key; the command's SQL
         // is handed to Word unchanged.
         return new string[] { connection["Data Source"].ToString(), data.CommandText };
      }


      /// <summary>
      /// Field names and rows of the command, a line each.
      /// </summary>
      private static string[] ReadRows( IDbCommand data, string separator ) {
         System.Collections.Generic.List<string> lines = new System.Collections.Generic.List<string>();
         using( IDataReader reader = data.ExecuteReader() ) {
            // One buffer sized to the column count is reused for the header and every row, since
            // JoinValues builds a new string from it each time.
            string[] values = new string[ reader.FieldCount ];
            for( int i = 0; i < values.Length; i ++ ) values[ i ] = reader.GetName( i );
            lines.Add( JoinValues( values, separator ) );
            while( reader.Read() ) {
               // Convert.ToString turns DBNull into an empty string, so null fields become empty
               // cells.
               for( int i = 0; i < values.Length; i ++ ) values[ i ] = Convert.ToString( reader.GetValue( i ) );
               lines.Add( JoinValues( values, separator ) );
            }
         }
         return lines.ToArray();
      }


      /// <summary>
      /// A value holding the separator, a quote or a line break is quoted.
      /// </summary>
      private static string JoinValues( string[] values, string separator ) {
         string[] quoted = new string[ values.Length ];
         // With separator ",", the value a,b becomes "a,b" and say "hi" becomes "say ""hi""",
         // while plain text stays as is.
         for( int i = 0; i < values.Length; i ++ )
            quoted[ i ] = values[ i ].Contains( separator ) || values[ i ].IndexOfAny( new char[] { '"', '\r', '\n' } ) >= 0
               ? "\"" + values[ i ].Replace( "\"", "\"\"" ) + "\"" : values[ i ];
         return string.Join( separator, quoted );
      }



      #endregion Methods
   }
}
