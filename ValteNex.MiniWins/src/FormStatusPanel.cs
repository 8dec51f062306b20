/*
 * Ten-pixel strip under a form's content holding the size grip, placed in the strip's corner from
 * its current width and kept there by the grip's anchor.
 */
using ValteNex.Windows.Forms;

namespace ValteNex.MiniWins
{
    [DrapPanelUndragableControl]
    public class FormStatusPanel : System.Windows.Forms.Panel
    {
        private Form form;

        private System.Windows.Forms.PictureBox sizeGrip;

        public FormStatusPanel(Form form)
        {
            this.form = form;

            Height = 10;

            sizeGrip = new FormSizeGrip(form);
            sizeGrip.Left = Width - 10;
            sizeGrip.Top = Height - 10;

            Controls.Add(sizeGrip);
        }
    }
}
