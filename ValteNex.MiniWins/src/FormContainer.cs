/*
 * Container for forms; scrollbars appear when child controls extend past its visible area.
 */
using System.Windows.Forms;
using ValteNex.Windows.Forms;

namespace ValteNex.MiniWins
{
    public class FormContainer : MapPanel
    {
        public FormContainer()
        {
            AutoScroll = true;
        }
    }
}
