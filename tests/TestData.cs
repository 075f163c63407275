using System;
using System.IO;
using System.Xml;
using WellaVio;
using WellaVio.Stubs;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WellaVio.Tests
{
	/// <summary>
	/// Each test gets its own data folder; under Mono, LocalApplicationData follows XDG_DATA_HOME.
	/// </summary>
	public class TestData
	{
		public static Config NewDataFolder()
		{
			string folder = Path.Combine(Path.GetTempPath(), "wellavio-test-" + Guid.NewGuid());
			Environment.SetEnvironmentVariable("XDG_DATA_HOME", folder);
			GlobalContext.CurrentConfig = Config.Load();
			WebServiceStub.Start(8731);
			return GlobalContext.CurrentConfig;
		}

		/// <summary>
		/// A config holding the given Campaign elements, saved and loaded as the program does.
		/// </summary>
		public static Config WithCampaigns(string campaigns)
		{
			NewDataFolder();
			XmlDocument doc = new XmlDocument();
			doc.LoadXml("<Config><Campaigns>" + campaigns + "</Campaigns></Config>");
			GlobalContext.CurrentConfig.Update(doc.DocumentElement);
			return GlobalContext.CurrentConfig;
		}

		public static string Tomorrow
		{
			get { return DateTime.Now.AddDays(1).Ticks.ToString(); }
		}
	}
}
