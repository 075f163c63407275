using System.Windows.Forms;
using AxSHDocVw;

namespace WellaVio.Plugins
{
	/// <summary>
	/// A page of the main window's tabs.
	/// </summary>
	public interface ITabControl
	{
		bool RequiresWebNav();

		Control GetControl();

		AxWebBrowser GetWebBrowser();

		/// <returns>true to cancel tab switch, false to allow switch</returns>
		bool Shutdown();
	}
}
