using System.ComponentModel;
using System.Windows.Forms;


namespace ValteNex.Apps.Database.Controls
{
	partial class ConnectionStringSelectWidget
	{
        private IContainer components = null;


		#region Komponenten-Designer generierter Code

		/// <summary> 
		/// Erforderliche Methode für die Designerunterstützung. 
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Name = "ConnectionStringSelectWidget";
		}

		#endregion
	}
}
