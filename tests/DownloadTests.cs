using System.IO;
using System.Threading;
using WellaVio;
using Xunit;

namespace WellaVio.Tests
{
	public class DownloadTests
	{
		[Fact]
		public void CampaignIsUnpackedAndMissingArchiveFails()
		{
			TestData.WithCampaigns(
				"<Campaign id=\"1\"><DownloadUrl>http://127.0.0.1:8731/campaigns/1.zip</DownloadUrl><PlayStart>" + TestData.Tomorrow + "</PlayStart></Campaign>" +
				"<Campaign id=\"99\"><DownloadUrl>http://127.0.0.1:8731/campaigns/99.zip</DownloadUrl></Campaign>");
			CampaignManager manager = CampaignManager.Load(GlobalContext.CurrentConfig.Campaigns);
			Campaign downloaded = manager.GetCampaign(1);
			Campaign missing = manager.GetCampaign(99);
			for (int i = 0; i < 100 && (downloaded.Stage != StageType.QUEUED_FOR_PLAY || missing.Stage != StageType.DOWNLOAD_FAILED); i++)
			{
				Thread.Sleep(100);
			}

			Assert.Equal(StageType.QUEUED_FOR_PLAY, downloaded.Stage);
			Assert.True(File.Exists(Path.Combine(downloaded.CampaignPath, "play.wms")));
			Assert.True(File.Exists(downloaded.CampaignMoviePath));
			Assert.True(File.Exists(downloaded.CampaignImagePath));
			Assert.False(File.Exists(Path.Combine(downloaded.CampaignPath, "1.zip")));
			Assert.Equal(StageType.DOWNLOAD_FAILED, missing.Stage);
			Assert.Equal(1, missing.FailCount);
		}
	}
}
