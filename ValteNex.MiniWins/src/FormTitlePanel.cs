/*
 * Bold title label that drags its form with the left button and copies its text onto the form as
 * one line. Mouse-down records the press point inside the label, and each move shifts the form by
 * the pointer's distance from that point. A text change resizes the label to fit before the
 * flattened text is passed to the form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ValteNex.Windows.Forms;

namespace ValteNex.MiniWins
{
    [DrapPanelUndragableControl]
    public class FormTitlePanel : ValteNex.Windows.Forms.Label
    {
        private Form form;
        private Point mouseOffset;

        public FormTitlePanel(Form form)
        {
            this.form = form;

            BorderStyle = BorderStyle.None;
            Cursor = Cursors.SizeAll;
            BackColor = Color.LightCyan;

            //
            // Title label
            //
            Font = new Font(Font, FontStyle.Bold);

            CanEditText = false;
            Text = "Form";
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);

            // Height follows the line count: the label's preferred height for the text, so every
            // line fits (Mono's Label draws no line that is cut).
            this.Height = PreferredHeight;

            UpdateFormText();
        }

        private void UpdateFormText()
        {
            if (form == null) return;

            // Each line break becomes a space, so "My\r\nForm" gives "My Form".
            form.Text = Text.Replace("\r\n", " ").Replace('\r', ' ').Replace('\n', ' ').Trim();
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            mouseOffset.X = e.X;
            mouseOffset.Y = e.Y;

            base.OnMouseDown(e);
        }
    
        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (form == null) return;

            if (e.Button == MouseButtons.Left)
            {
                int pos = form.Left + e.X - mouseOffset.X;
                // Each axis is checked on its own: a move that would make the left or top edge
                // negative is dropped for that axis only.
                if (pos >= 0) form.Left = pos;

                pos = form.Top + e.Y - mouseOffset.Y;
                if (pos >= 0) form.Top = pos;
            }

            base.OnMouseMove(e);
        }

    }
}
