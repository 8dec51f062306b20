/*
 * Wraps Word's Documents collection, which the constructor fetches once from the application
 * object; each call returns a new Document wrapper around the object Word hands back.
 */
#region Using Directives

using System;
using System.Reflection;

#endregion

namespace ValteNex.LateBoundOffice.MsWord {
   public class Documents : LateBoundObject {
      #region Constructors (1)

      internal Documents( object wordApp ) : base( null ) {
         Target = wordApp.GetType().InvokeMember( "Documents", BindingFlags.GetProperty, null, wordApp, null );
      }

      #endregion Constructors

      #region Properties (1)

      public int Count { get { return Int.Parse( GetProperty( "Count" ) ); } }

      #endregion Properties

      #region Methods (4)

      // Public Methods (4) 

      public Document Add() { return Add( Application.MissingValue ); }


      /// <summary>
      /// templateFileName may be Missing, which Add() passes so Word uses its default template.
      /// </summary>
      public Document Add( object templateFileName ) { object o = Call( "Add", templateFileName ); return new Document( o ); }


      public Document Open( object fileName ) { object o = Call( "Open", fileName ); return new Document( o ); }


      public Document Item( object index ) {
         // Any failure, such as an index past Count, yields null instead of an exception; indexes
         // start at 1.
         try { object o = Call( "Item", index ); return new Document( o ); }
         catch( Exception ) { return null; }
      }

      #endregion Methods
   }
}
