using ValteNex.Text.Converter;
using System.Windows.Forms;

namespace ValteNex.TextEditors
{
    /// <summary>
    /// 一个可编辑html的文本框
    /// </summary>
    public class HtmlTextBox : ValteNex.Windows.Forms.WebBrowser
    {
        private IConverter html2text = null;

        /// <summary>
        /// create a input control for html text
        /// </summary>
        public HtmlTextBox()
        {
            this.html2text = new Html2Text();
        }

        /// <summary>
        /// get the text of current Html srouce
        /// </summary>
        public string Html2Text
        {
            get
            {
                // The converter is reused, so each read feeds the current Html in again before
                // taking the output.
                this.html2text.InputString = base.Html;
                return this.html2text.OutputString;
            }
        }

        /// <summary>
        /// the events processing after the document is completed
        /// </summary>
        /// <param name="e"></param>
        protected override void OnDocumentCompleted(WebBrowserDocumentCompletedEventArgs e)
        {
            base.OnDocumentCompleted(e);

            // Design mode is switched on only after the document finishes loading, and it is set
            // again on every completed load.
            base.DocumentInDesginMode = true;
            // Navigation is turned off so that clicking a link while editing does not replace the
            // document being edited.
            base.AllowNavigation = false;
        }
    }
}
