/*
 * Types RTF into Word through a Selection. TypeRtf hands the string to the inherited Convert, and
 * the overrides here turn the converter's callbacks into Word actions: typing text and breaks,
 * switching bulleted lists on and off, mirroring bold, italic and underline changes onto the
 * selection's font, and inserting images. lastTextType records whether list formatting is active,
 * so the bullet template is applied once per list and removed at the next paragraph reset.
 */
#region Using Directives

using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.IO;
using ValteNex.Text;
using ValteNex.FileIO;

#endregion

namespace ValteNex.LateBoundOffice.MsWord.Tools {
   /// <summary>
   /// automation for the Rtf Specifications
   /// </summary>
   public class RtfTyper : AbstractRtfConverter{
      #region Instance Variables (3)

      private Selection selection;
      private ParagraphType lastTextType = ParagraphType.Normal;

      #endregion Instance Variables

      #region Constructors (1)

      public RtfTyper( Selection selection ) { this.selection = selection; }

      #endregion Constructors

      #region Methods (6)

      // Public Methods (1) 

      public void TypeRtf( string rtf ) {
         Convert( rtf );
      }




      // Protected Methods (5) 

      protected override void InitConversionObjects() {
         base.InitConversionObjects();
         // Reset for each conversion so typing starts outside a list; the handler is attached
         // after the base initialization, to the currentTextAttributes in place at that point.
         lastTextType = ParagraphType.Normal;
         currentTextAttributes.Changed += new TextAttributesChangedEventHandler( OnTextAttributesChanged );
      }


      protected override void ParseText( string text ) { selection.TypeText( text ); }


      /// <summary>
      /// Character 11 gives a manual line break inside the paragraph, whereas NextParagraph starts
      /// a new paragraph.
      /// </summary>
      protected override void NewLine() { selection.TypeText( System.Convert.ToChar( 11 ).ToString() ); }


      protected override void NextParagraph() { selection.TypeParagraph(); }


      protected override void OnControlWord( string word, string param ) {
         switch( word ) {
            case "pntext":
               // Only the first item of a run applies the bullet template, the first template of
               // the bullet gallery; following items keep the list already in place.
               if( lastTextType != ParagraphType.ListItem ) {
                  selection.Range.ListFormat.ApplyListTemplate(
                     Application.Instance.ListGalleries.Item( WdListGalleryType.wdBulletGallery )
                     .ListTemplates.Item( 1 ) );
                  lastTextType = ParagraphType.ListItem;
               }
               break;
            case "pard":
               // A paragraph reset after list items removes the numbering from the current
               // paragraph; other control words are ignored here.
               if( lastTextType == ParagraphType.ListItem ) {
                  selection.Range.ListFormat.RemoveNumbers( WdNumberType.wdNumberParagraph );
                  lastTextType = ParagraphType.BulletedParagraph;
               }
               break;
         }
      }


      protected virtual void OnTextAttributesChanged( object sender, TextAttributesChangedEventArgs e ) {
         switch( e.ChangedAttribute ) {
            case TextAttribute.Bold:
               selection.Font.Bold = currentTextAttributes.Bold;
               break;
            case TextAttribute.Italic:
               selection.Font.Italic = currentTextAttributes.Italic;
               break;
            case TextAttribute.Underline:
               // Word's underline takes a style value, so the boolean maps to single or none.
               if( currentTextAttributes.Underline )
                  selection.Font.Underline = WdUnderline.wdUnderlineSingle;
               else
                  selection.Font.Underline = WdUnderline.wdUnderlineNone;
               break;
         }
      }


      protected override Image ParseImageData( string imageData ) {
         Image image = base.ParseImageData( imageData );
         // The picture is inserted embedded rather than linked, so the temporary file can be
         // deleted right after the insert.
         string fileName = FileSystem.GetTempFileName( ".wmf" );
         image.Save( fileName );
         selection.InlineShapes.AddPicture( fileName, false, true );
         File.Delete( fileName );
         return image;
      }


      #endregion Methods
   }
}
