using System.ComponentModel;
using System.Windows.Forms;
using AxSHDocVw;

using WellaVio.Plugins;

namespace WellaVio
{
	/// <summary>
	/// Summary description for DummyTab.
	/// </summary>
	public class DummyTab : System.Windows.Forms.UserControl, ITabControl
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Placeholder tab with no browser; it hosts nothing but itself.
		/// </summary>
		public DummyTab()
		{
			InitializeComponent();
		}
		
		#region ITabControl members
		/// <summary>
		/// False means the tab does not need web navigation controls.
		/// </summary>
		public bool RequiresWebNav()
		{
			return false;
		}

		public Control GetControl()
		{
			return this;
		}

		/// <summary>
		/// Callers must handle null, since this tab has no browser.
		/// </summary>
		public AxWebBrowser GetWebBrowser()
		{
			return null;
		}

		/// <summary>
		/// called while switching tabs, allows the tab to
		/// do some cleanup.
		/// </summary>
		/// <returns>true to cancel tab switch, false to allow switch</returns>
		public bool Shutdown()
		{
			return false;
		}
		#endregion
		#region Component Designer generated code

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
		#endregion
	}
}
