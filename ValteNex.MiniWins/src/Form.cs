/*
 * Builds a window-like panel with a fixed single border from three docked children: a title label
 * on top, a status strip at the bottom and a content area filling the rest. The title and status
 * children keep a reference to this panel so they can move and resize it. Focus, entry or a click
 * on any child brings the whole panel to the front.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace ValteNex.MiniWins
{
    public class Form : Panel
    {
        private FormTitlePanel titlePane;
        private Panel contentPane;
        private FormStatusPanel statusPane;

        public Form()
        {
            InitializeComponent();
            BorderStyle = BorderStyle.FixedSingle;
            DockPadding.All = 0;
            BackColor = Color.LightYellow;
        }

        public string Title
        {
            get { return titlePane.Text; }
            set
            {
                // Null becomes an empty string so Trim cannot throw; outer whitespace is dropped
                // before the label gets the text.
                if (value == null) value = "";
                titlePane.Text = value.Trim();
            }
        }

        public bool CanEditTitle
        {
            get { return titlePane.CanEditText; }
            set { titlePane.CanEditText = value; }
        }

        public Panel ContentPane { get { return contentPane; } }
        public FormTitlePanel TitlePane { get { return titlePane; } }

        private void OnChildGotFocus(object sender, EventArgs e)
        {
            BringToFront();
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.titlePane = new FormTitlePanel(this);
            this.titlePane.Dock = DockStyle.Top;
            this.titlePane.Text = "Form";
            this.titlePane.GotFocus += new System.EventHandler(this.OnChildGotFocus);
            this.titlePane.Enter += new System.EventHandler(this.OnChildGotFocus);
            this.titlePane.Click += new System.EventHandler(this.OnChildGotFocus);

            this.contentPane = new Panel();
            this.contentPane.Dock = DockStyle.Fill;
            this.contentPane.GotFocus += new System.EventHandler(this.OnChildGotFocus);
            this.contentPane.Enter += new System.EventHandler(this.OnChildGotFocus);
            this.contentPane.Click += new System.EventHandler(this.OnChildGotFocus);

            this.statusPane = new FormStatusPanel(this);
            this.statusPane.Dock = DockStyle.Bottom;
            this.statusPane.GotFocus += new System.EventHandler(this.OnChildGotFocus);
            this.statusPane.Enter += new System.EventHandler(this.OnChildGotFocus);
            this.statusPane.Click += new System.EventHandler(this.OnChildGotFocus);
         
            this.Controls.Add(this.titlePane);
            this.Controls.Add(this.statusPane);
            this.Controls.Add(this.contentPane);

            contentPane.BringToFront();        
            this.Name = "Form";
            this.Text = "Form";
            
            this.SuspendLayout();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
