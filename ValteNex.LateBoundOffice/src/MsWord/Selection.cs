/*
 * Wraps Word's selection: typing text and paragraph breaks at the insertion point, moving it, and
 * reaching its range, font, style, inline shapes and document. Document is wrapped once and
 * cached; every other property get asks Word again and returns a new wrapper.
 */
#region Using Directives

using System;

#endregion

namespace ValteNex.LateBoundOffice.MsWord {
   public class Selection : LateBoundObject {
      #region Instance Variables (1)

      private Document document;

      #endregion Instance Variables

      #region Constructors (1)

      internal Selection( object selection ) : base( selection ) { }

      #endregion Constructors

      #region Properties (5)

      public Document Document { get {if( document == null ) { object o = GetProperty( "Document" ); document = new Document( o ); }return document; } }

      public Range Range { get { object o = GetProperty( "Range" ); return new Range( o ); } }

      public Font Font { get { object o = GetProperty( "Font" ); return new Font( o ); } }

      public Style Style {
         get { object o = GetProperty( "Style" ); return new Style( o ); }
         // Word needs its own Style object, so the wrapper's COM target is assigned, not the
         // wrapper itself.
         set { SetProperty( "Style", value.Target ); }
      }

      public InlineShapes InlineShapes { get { object o = GetProperty( "InlineShapes" ); return new InlineShapes( o ); } }

      #endregion Properties

      #region Methods (7)

      // Public Methods (7) 

      public void TypeText( string text ) { Call( "TypeText", text ); }





      public void TypeParagraph() { Call( "TypeParagraph" ); }


      public void WholeStory() { Call( "WholeStory" ); }


      /// <summary>
      /// Word's return value, the number of units moved, is parsed into the result.
      /// </summary>
      public long MoveRight( object unit ) { object o = Call( "MoveRight", unit ); return Int.Parse( o ); }


      public long MoveDown( object unit ) { object o = Call( "MoveDown", unit ); return Int.Parse( o ); }

      #endregion Methods
   }
}
