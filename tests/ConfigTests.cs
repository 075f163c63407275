using WellaVio;
using Xunit;

namespace WellaVio.Tests
{
	public class ConfigTests
	{
		[Fact]
		public void StageIsSavedAndComesBackOnLoad()
		{
			Config config = TestData.WithCampaigns("<Campaign id=\"1\"/><Campaign id=\"2\"/><Campaign id=\"3\"/>");
			Campaign playing = new Campaign(null, (System.Xml.XmlElement)config.Campaigns[0]);
			Campaign downloading = new Campaign(null, (System.Xml.XmlElement)config.Campaigns[1]);
			Campaign played = new Campaign(null, (System.Xml.XmlElement)config.Campaigns[2]);
			Assert.Equal(StageType.INITIALIZED, playing.Stage);
			// Setting Stage writes it to the saved config, which is why the Config.Load below sees
			// it.
			playing.Stage = StageType.PLAYING;
			downloading.Stage = StageType.DOWNLOAD_IN_PROGRESS;
			played.Stage = StageType.PLAYED;

			GlobalContext.CurrentConfig = Config.Load();
			Assert.Equal(config.Identifier, GlobalContext.CurrentConfig.Identifier);
			// Loading turns PLAYING into QUEUED_FOR_PLAY and DOWNLOAD_IN_PROGRESS into
			// INITIALIZED, and keeps PLAYED as saved.
			Assert.Equal(StageType.QUEUED_FOR_PLAY, new Campaign(null, (System.Xml.XmlElement)GlobalContext.CurrentConfig.Campaigns[0]).Stage);
			Assert.Equal(StageType.INITIALIZED, new Campaign(null, (System.Xml.XmlElement)GlobalContext.CurrentConfig.Campaigns[1]).Stage);
			Assert.Equal(StageType.PLAYED, new Campaign(null, (System.Xml.XmlElement)GlobalContext.CurrentConfig.Campaigns[2]).Stage);
		}
	}
}
