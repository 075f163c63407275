using System.Xml;
using WellaVio;
using WellaVio.Stubs;
using Xunit;

namespace WellaVio.Tests
{
	public class RefreshTests
	{
		[Fact]
		public void FirstRefreshRegistersAndLaterOnesKeepTheStage()
		{
			Config config = TestData.NewDataFolder();
			// The first refresh gets a group number and registers this identifier under it.
			MainForm.RefreshConfig();

			Assert.True(config.GroupID > 0);
			Assert.Equal(config.GroupID, WebServiceStub.Clients[config.Identifier]);
			Assert.Equal(3, config.Campaigns.Count);

			int group = config.GroupID;
			// Campaign 1 carries a saved stage into the next refresh; campaign 2 has none to keep.
			config.SaveCampaignStage(1, StageType.PLAYED);
			MainForm.RefreshConfig();
			GlobalContext.CurrentConfig = Config.Load();
			Assert.Equal(group, GlobalContext.CurrentConfig.GroupID);
			Assert.Equal("PLAYED", GlobalContext.GetTextFromXmlNode((XmlElement)GlobalContext.CurrentConfig.Campaigns[0], "Stage"));
			Assert.Null(GlobalContext.GetTextFromXmlNode((XmlElement)GlobalContext.CurrentConfig.Campaigns[1], "Stage"));
		}
	}
}
