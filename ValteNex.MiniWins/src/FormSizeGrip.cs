/*
 * Ten-pixel grip in the form's lower-right corner that resizes the form by left-button dragging.
 * Mouse-down stores the press point inside the grip, and each move adds the pointer's distance
 * from that point to the form's width and height.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ValteNex.Windows.Forms;

namespace ValteNex.MiniWins
{
    [DrapPanelUndragableControl]
    public class FormSizeGrip : PictureBox
    {
        private Form form;
        private Point mouseOffset;

        public FormSizeGrip(Form form)
        {
            this.form = form;

            Width = 10;
            Height = 10;

            Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            Cursor = Cursors.SizeNWSE;

            try
            {
                // A failed icon load is ignored, leaving the grip without an image but still
                // working.
                Load(ValteNex.Windows.Forms.Application.IconsPath + "/sizeGrip9x9.gif");
            }
            catch (Exception) { }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            mouseOffset.X = e.X;
            mouseOffset.Y = e.Y;

            base.OnMouseDown(e);
        }
    
        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                int width = form.Width + e.X - mouseOffset.X;
                if (width > 10) form.Width = width;

                int height = form.Height + e.Y - mouseOffset.Y;
                // Example: height 200, press at Y 3, move to Y 8 gives 205; heights no greater
                // than the title height plus 5 are skipped.
                if (height > form.TitlePane.Height + 5) form.Height = height;
            }

            base.OnMouseMove(e);
        }
    }
}
