// Stand-in for the Internet Explorer ActiveX control (AxSHDocVw.AxWebBrowser), a renderer that
// is not rebuilt here: an empty control, so that the code that names it compiles.
namespace AxSHDocVw
{
	public class AxWebBrowser : System.Windows.Forms.Control
	{
	}
}
