using System.Windows.Forms;
using ValteNex;
using ValteNex.Xml;
using ValteNex.Windows.Forms;
using Application = ValteNex.Windows.Forms.Application;
using TextBox = ValteNex.Windows.Forms.FileTextBox;

namespace ValteNex.Apps.MindMapEditor.Dialogs {
	using System.Windows.Forms;
}
