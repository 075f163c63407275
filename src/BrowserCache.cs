using Microsoft.Win32;
using System.Windows.Forms;

namespace WellaVio
{
	/// <summary>
	/// Has no members apart from an empty constructor.
	/// </summary>
	public class BrowserCache
	{
		public BrowserCache()
		{
		}
	}
}
