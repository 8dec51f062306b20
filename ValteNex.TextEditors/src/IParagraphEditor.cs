using System;
using System.Windows.Forms;

namespace ValteNex.TextEditors
{
    /// <summary>
    /// Returns the image source to insert, for use by ExecInsertImage.
    /// </summary>
    public delegate string OnInsertImageDelegate();
    
    /// <summary>
    /// run the operation on current paragraph of text, such as add text, change text style or delete text
    /// </summary>
    public interface IParagraphEditor
    {
        #region " Properties "

        /// <summary>
        /// the text-editor belong to
        /// </summary>
        ITextEditor Editor
        {
            // Set by the owning text editor so that the paragraph editor can reach it.
            set;
            get;
        }

        /// <summary>
        /// the ui control to input text
        /// </summary>
        Control Control
        {
            get;
        }

        /// <summary>
        /// the html source binded
        /// </summary>
        string Html
        {
            // Html is the editor's content as source, and setting it replaces what the Control
            // shows.
            get;
            set;
        }

        /// <summary>
        /// the type of paragraph-editor
        /// </summary>
        string Type
        {
            get;
        }

        /// <summary>
        /// the working director of edior
        /// </summary>
        string WorkingDir
        {
            // The base folder for relative paths, such as inserted images.
            get;
            set;
        }
        #endregion

        #region " Editor Operation "
        /// <summary>
        /// set bold font
        /// </summary>
        void ExecBold();

        /// <summary>
        /// set italic font style
        /// </summary>
        void ExecItalic();

        /// <summary>
        /// set under line
        /// </summary>
        void ExecUnderline();

        /// <summary>
        /// set fixed-width text style
        /// </summary>
        void ExecFixedWidth();

        /// <summary>
        /// aligh text with left
        /// </summary>
        void ExecAlignLeft();

        /// <summary>
        /// align text with center
        /// </summary>
        void ExecAlignCenter();

        /// <summary>
        /// align text with right
        /// </summary>
        void ExecAlignRight();


        /// <summary>
        /// bullet list-item style
        /// </summary>
        void ExecBulletList();

        /// <summary>
        /// insert image into paragraph
        /// </summary>
        void ExecInsertImage();
        #endregion
    }
}
