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
			return Resend(campaigns);
		}

		/// <summary>
		/// The web service's config as a refresh takes it in.
		/// </summary>
		public static Config Resend(string campaigns)
		{
			XmlDocument doc = new XmlDocument();
			doc.LoadXml("<Config><Campaigns>" + campaigns + "</Campaigns></Config>");
			GlobalContext.CurrentConfig.Update(doc.DocumentElement);
			return GlobalContext.CurrentConfig;
		}

		/// <summary>
		/// Further ahead than the longest interval a timer takes, here or under Mono.
		/// </summary>
		public static string InTwoMonths
		{
			get { return DateTime.Now.AddMonths(2).Ticks.ToString(); }
		}
	}
}
