/*
 * Wraps a late-bound Word application object and hands out wrappers for its collections and
 * current objects. The static Instance property creates one Application on first use and reuses it
 * until Finish clears it. Document and the RTF typer reach Word through that shared instance.
 * Construction either attaches to a running Word or starts one through its ProgID, and Quit or
 * Finish releases the COM reference.
 */
#region Using Directives

using System;
using System.Runtime.InteropServices;
using System.Reflection;

#endregion

namespace ValteNex.LateBoundOffice.MsWord {
   public class Application : LateBoundObject  {
      #region Class Variables (3)

      /// <summary>
      /// Set after the first successful start; from then on, each new Application first tries to
      /// attach to a running Word, for example after Finish has cleared Instance.
      /// </summary>
      private static bool onceCreatedAppInstance = false;

      private static Application instance = null;

      /// <summary>
      /// Boxed Missing.Value is passed for optional COM parameters so Word applies its own
      /// defaults; the boxed booleans below serve the same late-bound calls.
      /// </summary>
      public static object MissingValue = Missing.Value;

      public static object TrueValue = true;

      public static object FalseValue = false;

      #endregion Class Variables

    
      #region Instance Variables (2)

      private Documents documents;

      private ListGalleries listGalleries;

      #endregion Instance Variables


     #region Constructors (1)

     public Application() { CreateApplication(); }  
 
      #endregion Constructors

      #region Properties (1)

      public static Application Instance { get {if( instance == null ) instance = new Application(); return instance; } }

      #endregion Properties

      #region Methods (15)

      // Public Methods (12) 

      public void Quit() { Call( "Quit", new object[] { MissingValue, MissingValue, MissingValue } ); Finish(); }

      /// <summary>
      /// Drops the cached collection wrappers and the shared instance before releasing the COM
      /// reference, so the next Instance access constructs a new Application instead of returning a
      /// released one.
      /// </summary>
      public void Finish() { documents = null; listGalleries = null; instance = null; Release(); }


      public void Activate() { Call( "Activate" ); }


      public bool Visible {
         get { return Boolean.Parse( GetProperty( "Visible" ).ToString() ); }
         set { SetProperty( "Visible", value ); }
      }


      public Documents Documents { get {if( documents == null ) documents = new Documents( Target ); return documents; } }

      public Document ActiveDocument { get { object o = GetProperty( "ActiveDocument" ); return new Document( o ); } }

      public Selection Selection { get { object o = GetProperty("Selection"); return new Selection (o ) ; } }

      public ListGalleries ListGalleries {
         get { if( listGalleries == null ) listGalleries = new ListGalleries( Target ); return listGalleries; }
      }


      // Private Methods (3) 

      /// <summary>
      /// Late bound versuchen, eine vorhandene Word-Anwendung anzufordern, ohne einen erneuten Startvorgang 
      /// einzugehen.
      /// </summary>
      private void CreateApplication() {
         if( onceCreatedAppInstance ) {
            // Up to four attempts: a failed attempt logs the message and waits 500 ms, so
            // attaching gives up after about two seconds and falls through to starting Word.
            for( int i = 0; i < 4 && Target == null; i ++ ) {
               try{ Target = Marshal.GetActiveObject( "Word.Application" );} catch( Exception e ) { System.Console.WriteLine( e.Message ); Target = null;
            System.Threading.Thread.Sleep( 500 );}
               if( Target != null )
                  return;
            }
         }
         // Word must be registered under this ProgID; otherwise CreateObject throws and a descriptive
         // exception is thrown.
         try { Target = Microsoft.VisualBasic.Interaction.CreateObject( "Word.Application" ); } catch( Exception ) { Target = null; }
         if( Target == null )
            throw new Exception( "Cant find a Microsoft Word Installation.\r\n(Failed to load Type 'Word.Application')" );
         onceCreatedAppInstance = true;
      }


      #endregion Methods
   }
}
