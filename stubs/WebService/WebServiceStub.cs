// Stand-in for the campaign (ad) web service that the client's v2 proxy calls; not the real
// service. An HttpListener on 127.0.0.1 answers v2's five SOAP 1.1 operations from Config.xml
// beside it, and GET /campaigns/<id>.zip answers the folder Campaigns/<id> zipped.
// Run: mono WebServiceStub.exe <port>
using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml;
using ICSharpCode.SharpZipLib.Zip;

namespace WellaVio.Stubs
{
	public class WebServiceStub
	{
		private const string ServiceNamespace = "http://ws.zendero.tv/";

		/// <summary>
		/// One line for each ReportPlay: "ReportPlay group identifier campaign".
		/// </summary>
		public static ArrayList Plays = ArrayList.Synchronized(new ArrayList());

		/// <summary>
		/// Group numbers of the registered clients, keyed by identifier.
		/// </summary>
		public static Hashtable Clients = Hashtable.Synchronized(new Hashtable());

		private static string dataFolder = AppDomain.CurrentDomain.BaseDirectory;
		private static XmlDocument data;
		private static int lastGroup = 0;
		private static HttpListener listener;

		public static void Main(string[] args)
		{
			Start(int.Parse(args[0]));
			Console.WriteLine("web service stand-in listening on http://127.0.0.1:" + args[0] + "/");
			Thread.Sleep(Timeout.Infinite);
		}

		/// <summary>
		/// Serves on a background thread, once per process.
		/// </summary>
		public static void Start(int port)
		{
			if (listener != null) return;
			LoadData();
			listener = new HttpListener();
			listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
			listener.Start();
			Thread thread = new Thread(new ThreadStart(Serve));
			thread.IsBackground = true;
			thread.Start();
		}

		private static void LoadData()
		{
			XmlDocument doc = new XmlDocument();
			doc.Load(Path.Combine(dataFolder, "Config.xml"));
			data = doc;
		}

		private static void Serve()
		{
			while (true)
			{
				HttpListenerContext context = listener.GetContext();
				try
				{
					Handle(context);
				}
				catch (Exception e)
				{
					Console.WriteLine("failed: " + e.Message);
					context.Response.StatusCode = 500;
				}
				context.Response.Close();
			}
		}

		private static void Handle(HttpListenerContext context)
		{
			HttpListenerResponse response = context.Response;
			string path = context.Request.Url.AbsolutePath;
			byte[] body;

			if (context.Request.HttpMethod == "GET")
			{
				string folder = Path.Combine(Path.Combine(dataFolder, "Campaigns"), Path.GetFileNameWithoutExtension(path));
				Console.WriteLine("GET " + path);
				if (!path.StartsWith("/campaigns/") || !path.EndsWith(".zip") || !Directory.Exists(folder))
				{
					response.StatusCode = 404;
					return;
				}
				MemoryStream zip = new MemoryStream();
				new FastZip().CreateZip(zip, folder, false, null, null);
				body = zip.ToArray();
				response.ContentType = "application/zip";
			}
			else
			{
				XmlDocument request = new XmlDocument();
				request.Load(context.Request.InputStream);
				string action = context.Request.Headers["SOAPAction"].Trim('"');
				string operation = action.Substring(action.LastIndexOf('/') + 1);
				XmlElement call = (XmlElement)request.GetElementsByTagName(operation, ServiceNamespace)[0];
				body = Encoding.UTF8.GetBytes(
					"<?xml version=\"1.0\" encoding=\"utf-8\"?>" +
					"<soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body>" +
					"<" + operation + "Response xmlns=\"" + ServiceNamespace + "\">" + Answer(operation, call) +
					"</" + operation + "Response></soap:Body></soap:Envelope>");
				response.ContentType = "text/xml; charset=utf-8";
			}
			response.ContentLength64 = body.Length;
			response.OutputStream.Write(body, 0, body.Length);
		}

		/// <summary>
		/// The inner XML of the operation's response element.
		/// </summary>
		private static string Answer(string operation, XmlElement call)
		{
			string identifier = Param(call, "Identifier");
			string line = operation + " " + Param(call, "GroupID") + " " + identifier + " " + Param(call, "CampaignID");
			Console.WriteLine(line);
			switch (operation)
			{
				case "AssignGroup":
					return "<AssignGroupResult>" + Interlocked.Increment(ref lastGroup) + "</AssignGroupResult>";
				case "NewClient":
					Clients[identifier] = int.Parse(Param(call, "GroupID"));
					return "<NewClientResult>true</NewClientResult>";
				case "GetConfig":
					return "<GetConfigResult><Config xmlns=\"\">" + data.DocumentElement.InnerXml + "</Config></GetConfigResult>";
				case "ReportPlay":
					Plays.Add(line);
					return "";
				case "InvalidateCache":
					LoadData();
					return "";
			}
			throw new ArgumentException("unknown operation " + operation);
		}

		private static string Param(XmlElement call, string name)
		{
			XmlNodeList nodes = call.GetElementsByTagName(name, ServiceNamespace);
			if (nodes.Count == 0) return "";
			return nodes[0].InnerText;
		}
	}
}
