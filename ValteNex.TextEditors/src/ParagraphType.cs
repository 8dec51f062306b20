/*
 * Holds a paragraph style as a name, a CSS style for the body and an image, all settable after
 * construction.
 */
using System;
using System.Drawing;

namespace ValteNex.TextEditors
{
    /// <summary>
    /// the paragraph type and style
    /// </summary>
    public class ParagraphType
    {
        /// <summary>
        /// Delegates with a null image first, so the name and style are set even when the image
        /// file fails to load.
        /// </summary>
        public ParagraphType(string name, string bodyCssStyle, string image)
            : this(name, bodyCssStyle, (Image)null)
        {
            try
            {
                this.image=Image.FromFile(image);
            }
            catch (Exception e)
            {

                // A missing or unreadable file only writes its message to the console, and Image
                // stays null.
                Console.WriteLine(e.Message);
            }
        }

        private string name = null;
        private string bodyCssStyle = null;
        private Image image = null;

        public ParagraphType(string name, string bodyCssStyle, Image image)
        {
            this.name = name;
            this.bodyCssStyle = bodyCssStyle;
            this.image = image;
        }

        public string Name
        {
            set { name = value; }
            get { return name; }
        }
        public string BodyCssStyle
        {
            set { bodyCssStyle = value; }
            get { return bodyCssStyle; }
        }
        public Image Image
        {
            set { image = value; }
            get { return image; }
        }
    }
}
