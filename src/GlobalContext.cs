/*
 * Holds process-wide static state: the current config, display flags, shared references to the
 * campaign manager, main form and active campaign, and fixed web addresses. Around that state it
 * offers helpers for reading and writing XML nodes, drawing a placeholder image, checking
 * connectivity, and working with the registry and processes. RemoveOldVersions,
 * GetGroupFromRegistry and MoveOldConfigToNew migrate from an earlier install and catch every
 * exception, so startup goes on whatever they hit. Registry access goes through LocalMachine, and
 * RegistryWrite and RegistryRead both upper-case the value name.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Timers;
using ICSharpCode.SharpZipLib.Zip;
using Microsoft.Win32;
using System.Runtime.InteropServices;
using System.Collections;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;

namespace WellaVio
{
	//NOTE: this is not 100% thread safe.  Any access to config should
	//      be synchronized by locking this object.

	/// <summary>
	/// Summary description for GlobalContext.
	/// </summary>
	public class GlobalContext
	{
		private static Config currentConfig;

		/// <summary>
		/// Joined with the LocalApplicationData folder by ApplicationDataDirectory.
		/// </summary>
		private static string AppFolderName = "wellavio";

		private static bool showTrayIcon = false;

		private static bool showWindowAfterPlay = false;

		/// <summary>
		/// Name of the Run value that WriteRunKey sets; RegistryWrite stores it upper-cased.
		/// </summary>
		private static string CurrentRegistryRunKey = "Wellavio";

		/// Public scoped shared values

		public static CampaignManager campaignManager;
		public static MainForm Mainform;
		public static Campaign ActiveCampaign;

		public static bool MainFormCancelOverride = false;
		public static bool SearchTabVisible = false;

		[DllImport("user32.dll", EntryPoint="SetWindowPos",CharSet=CharSet.Auto, CallingConvention=CallingConvention.StdCall)]
		public static extern int SetWindowPos(IntPtr hwnd, int hWndInsertAfter, int x, int y, int cx, int cy, int wFlags);

		[DllImport("user32.dll", EntryPoint="SetForegroundWindow")]
		public static extern bool SetForegroundWindow(IntPtr hWnd);

		[DllImport("User32", EntryPoint="FindWindow")]
		public static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

		[DllImport("User32", EntryPoint="ShowWindow")]
		public static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

		public static string SearchBrowserUrl = "http://vidhub.example/";
		public static string AboutUsBrowserUrl = "http://www.vidhub.example/";
		public static string BytesBrowserUrl = "http://www.vidhub.example/toptvbytes/";
		public static string CuttingBrowserUrl = "http://www.vidhub.example/cuttingroomfloor/";
		public static string TicketsBrowserUrl = "http://www.vidhub.example/client/tvshowtickets.aspx";
		public static string TvListingsBrowserUrl = "http://www.vidhub.example/client/tvlistings.aspx";
		public static string MovieTicketsBrowserUrl = "http://www.vidhub.example/client/movietickets.aspx";

		public static string WebServiceUrl = "http://ws.vidhub.example/v2.asmx";

		public static string CONFIG_FILE_NAME = "config.xml";

		public GlobalContext()
		{
		}

		/// <summary>
		/// Set and read with no locking or copying, so every caller shares the one Config instance
		/// that was stored.
		/// </summary>
		public static Config CurrentConfig
		{
			get {
				return currentConfig;
			}
			set {
				currentConfig = value;
			}
		}

		public static bool ShowTrayIcon
		{
			get {
				return showTrayIcon;
			}
			set {
				showTrayIcon = value;
			}
		}

		public static bool ShowWindowAfterPlay
		{
			get {
				return showWindowAfterPlay;
			}
			set {
				showWindowAfterPlay = value;
			}
		}

		public static int ApplicationVersion
		{
			get { 
				return 9;
			}
		}

		public static string WebServiceToken
		{
			get {
				return "YOUR_WEB_SERVICE_TOKEN";
			}
		}

		// indicates that a campaign was unpacked and the main window
		// needs to reload its list of BrowseHdControls.
		public static bool IsTimeToSynchHdControls = false;

		/// <summary>
		/// Each get checks for the folder and creates it if absent, so callers can write into the
		/// returned path at once; a failure to create it is not caught here and reaches the caller.
		/// </summary>
		public static string ApplicationDataDirectory 
		{
			get {
				string AppDataDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), AppFolderName);
				
				if(! Directory.Exists(AppDataDir))
				{
					Directory.CreateDirectory(AppDataDir);
				}

				return AppDataDir;
			}
		}

		/// <summary>
		/// The element is created with an empty namespace in the parent's owner document, appended
		/// as the last child, then given its text; the appended node is returned.
		/// </summary>
		public static XmlElement AddItemToXml(XmlElement parentNode, string newNodeName, string newNodeText)
		{
			XmlElement newNode = (XmlElement)parentNode.OwnerDocument.CreateNode(XmlNodeType.Element, newNodeName, "");
			
			//insert
			newNode = (XmlElement)parentNode.AppendChild(newNode);
			newNode.InnerText = newNodeText;

			return newNode;
		}
		
		/// <summary>
		/// Returns null when the xpath matches nothing; a match that is not an element, such as an
		/// attribute, makes the cast throw.
		/// </summary>
		public static string GetTextFromXmlNode(XmlElement parentNode, string xpath)
		{
			string result = null;
			XmlElement node = (XmlElement)parentNode.SelectSingleNode(xpath);
			
			if(node != null)
			{
				result = node.InnerText;
			}

			return result;
		}

		/// <summary>
		/// The 80 by 60 bitmap is filled white and given a one-pixel gray border; the width and
		/// height minus 1 keep the right and bottom edges inside the image. The caller owns the
		/// returned image.
		/// </summary>
		public static Image MissingImage()
		{
			//create an empty placeholder image
			Bitmap missingImage = new Bitmap(80,60,PixelFormat.Format32bppRgb);
			Graphics g =  Graphics.FromImage(missingImage);

			g.FillRectangle(
				Brushes.White,
				0,
				0,
				missingImage.Width,
				missingImage.Height);

			g.DrawRectangle(
				Pens.Gray,
				0,
				0,
				missingImage.Width -1 ,
				missingImage.Height-1);

			Font font = new Font("Arial", 8);
			g.DrawString("Missing Image", font, Brushes.Black, new Point(1,25));
			font.Dispose();
			g.Dispose();

			return(missingImage);
		}

		[DllImport("wininet.dll")]
		private extern static bool InternetGetConnectedState(out int Description, int
			ReservedValue);

		public static bool IsConnectedToInternet()
		{
			int dwState;
			// The connection flags written to dwState are discarded; only the success result is
			// returned.
			return InternetGetConnectedState(out dwState, 0);
		}

		/// <summary>
		/// Writes the executable path as a Run value under LocalMachine so the program starts at
		/// logon; the false returned when the write fails is ignored here.
		/// </summary>
		public static void WriteRunKey()
		{
			RegistryWrite(
				"SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run",
				GlobalContext.CurrentRegistryRunKey,
				Application.ExecutablePath);
		}

		// old configuration items that we are migrating from
		private static Hashtable OldConfigPaths = new Hashtable();
		private static Hashtable OldAppRegistry = new Hashtable();
		
		/// <summary>
		/// Each process found by name is first asked to close its main window and is killed only
		/// when that request is not sent; the four values are then deleted, each helper catching
		/// its own errors.
		/// </summary>
		public static void RemoveOldVersions()
		{
			try{
				//kill the processes
				KillProcess("BPT");
				KillProcess("BPC");
				
				//remove run keys
				RegistryDeleteKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run","bpt");
				RegistryDeleteKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run", "breg");
				RegistryDeleteKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\RunOnce", "bcpc_c");
				RegistryDeleteKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\RunOnce", "WellaVio_re");
			}catch{
			}
		}

		/**
		 * Old client stored its group in the registry instead of registering using
		 * a web service.  Migrate from that old system.
		 */
		public static int GetGroupFromRegistry()
		{
			int group = 0;
			try{
				// Key 0 is overwritten on every call, so the table holds a single path.
				OldAppRegistry[0] = @"SOFTWARE\BPT";
				
				foreach(string oldAppRegistry in OldAppRegistry.Values)
				{
					int tmp = 0;
					try{
						// A missing key or value gives null from RegistryRead, which makes
						// int.Parse throw; tmp then stays 0 and, with no positive value found, the
						// method returns 0.
						tmp = int.Parse(RegistryRead(oldAppRegistry, "GroupID"));
					}catch{
					}
				
					if(tmp > 0)
					{
						group = tmp;
						break;
					}
				}
			}catch{
			}
			return group;
		}

		public static void MoveOldConfigToNew()
		{
			try{
				OldConfigPaths[0] = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "bpcv1x");
			
				// Reading ApplicationDataDirectory creates the new folder, so it already exists by
				// the check below.
				string newPath = GlobalContext.ApplicationDataDirectory;
			
				if(File.Exists(Path.Combine(GlobalContext.ApplicationDataDirectory, GlobalContext.CONFIG_FILE_NAME)))
				{
					//no migration required if new config is present
					return;
				}
			
				foreach(string oldPath in OldConfigPaths.Values)
				{
					if(Directory.Exists(oldPath))
					{
						//remove the directory if it exists
						if(Directory.Exists(newPath))
						{
							// Directory.Move needs a destination that does not exist, so the new
							// folder is deleted with its contents before the old one is moved into
							// its place.
							Directory.Delete(newPath, true);
						}
						MoveFolderContents(oldPath, newPath);
						break;
					}
				}
			}catch{
			}
		}

		/// <summary>
		/// Directory.Move moves the whole folder to the new path; any failure returns false.
		/// </summary>
		public static bool MoveFolderContents(string source, string dest)
		{
			try{
				Directory.Move(source,dest);	
			}catch{
				return false;
			}

			return true;
		}

		private static bool KillProcess(string processName)
		{
			try{
				Process[] p = Process.GetProcessesByName(processName);
				foreach(Process proc in p)
				{
					if(! proc.CloseMainWindow()){
						proc.Kill();
					}
				}
			}catch{
				return false;
			}

			return true;
		}

		/// <summary>
		/// CreateSubKey opens the subkey or creates it; any error returns false rather than
		/// throwing.
		/// </summary>
		private static bool RegistryWrite(string SubKeyPath, string KeyName, object Value)
		{
			try
			{
				RegistryKey masterKey = Microsoft.Win32.Registry.LocalMachine;
				RegistryKey Key = masterKey.CreateSubKey(SubKeyPath);
				Key.SetValue(KeyName.ToUpper(), Value);
				Key.Close();
				return true; 
			} 
			catch
			{
				return false;
			}
			
		}
        
		/// <summary>
		/// CreateSubKey creates the subkey when absent. The name is not upper-cased, but registry
		/// value names match regardless of case. Deleting a value that does not exist throws, which
		/// is caught and returns false.
		/// </summary>
		private static bool RegistryDeleteKey(string SubKeyPath, string KeyName)
		{
			try
			{
				RegistryKey masterKey = Microsoft.Win32.Registry.LocalMachine;
				RegistryKey Key = masterKey.CreateSubKey(SubKeyPath);

				if(null == Key)
				{
					//delete handled correctly if key does not exist
					return true;
				}

				Key.DeleteValue(KeyName);
				Key.Close();
				return true; 
			} 
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Returns null when the subkey is missing, when the value is missing (ToString on the null
		/// value throws and is caught) or on any other error; the finally block closes the key on
		/// every path after it opens.
		/// </summary>
		public static string RegistryRead(string SubKeyPath, string KeyName)
		{
			RegistryKey masterKey = Microsoft.Win32.Registry.LocalMachine;
			RegistryKey Key = masterKey.OpenSubKey(SubKeyPath);

			if(null == Key)
			{
				return null;
			}

			try
			{
				string KeyValue = Key.GetValue(KeyName.ToUpper()).ToString();
				return KeyValue;
			} 
			catch
			{
				return null;
			}
			finally
			{
				Key.Close();
			}
		}
	}
}
