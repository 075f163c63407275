using System.IO;
using System.Net;
using System.Net.Sockets;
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
				"<Campaign id=\"1\"><DownloadUrl>http://127.0.0.1:8731/campaigns/1.zip</DownloadUrl><PlayStart>" + TestData.InTwoMonths + "</PlayStart></Campaign>" +
				"<Campaign id=\"99\"><DownloadUrl>http://127.0.0.1:8731/campaigns/99.zip</DownloadUrl></Campaign>" +
				"<Campaign id=\"3\"><Stage>QUEUED_FOR_PLAY</Stage><PlayStart>" + TestData.InTwoMonths + "</PlayStart></Campaign>");
			CampaignManager manager = CampaignManager.Load(GlobalContext.CurrentConfig.Campaigns);
			Campaign downloaded = manager.GetCampaign(1);
			Campaign missing = manager.GetCampaign(99);
			// As after fifteen earlier failures, so that the retry delay passes the timer's limit.
			missing.FailCount = 15;
			Wait(downloaded, StageType.QUEUED_FOR_PLAY);
			Wait(missing, StageType.DOWNLOAD_FAILED);

			Assert.Equal(StageType.QUEUED_FOR_PLAY, downloaded.Stage);
			Assert.True(File.Exists(Path.Combine(downloaded.CampaignPath, "play.wms")));
			Assert.True(File.Exists(downloaded.CampaignMoviePath));
			Assert.True(File.Exists(downloaded.CampaignImagePath));
			// The archive is deleted once unpacked.
			Assert.False(File.Exists(Path.Combine(downloaded.CampaignPath, "1.zip")));
			Assert.Equal(StageType.DOWNLOAD_FAILED, missing.Stage);
			// One more failure adds one: 15 becomes 16.
			Assert.Equal(16, missing.FailCount);

			// A campaign sent after those still downloads.
			TestData.Resend("<Campaign id=\"2\"><DownloadUrl>http://127.0.0.1:8731/campaigns/2.zip</DownloadUrl><PlayStart>" + TestData.InTwoMonths + "</PlayStart></Campaign>");
			manager.Sync(GlobalContext.CurrentConfig.Campaigns);
			Wait(manager.GetCampaign(2), StageType.QUEUED_FOR_PLAY);
			Assert.Equal(StageType.QUEUED_FOR_PLAY, manager.GetCampaign(2).Stage);
		}

		[Fact]
		public void CampaignResentDuringItsDownloadIsDownloaded()
		{
			// Port 0 lets the system choose a free port. Nothing ever accepts on it, so the
			// download hangs in DOWNLOAD_IN_PROGRESS.
			TcpListener silent = new TcpListener(IPAddress.Loopback, 0);
			silent.Start();
			TestData.WithCampaigns("<Campaign id=\"1\"><DownloadUrl>http://127.0.0.1:" + ((IPEndPoint)silent.LocalEndpoint).Port + "/1.zip</DownloadUrl><PlayStart>" + TestData.InTwoMonths + "</PlayStart></Campaign>");
			CampaignManager manager = CampaignManager.Load(GlobalContext.CurrentConfig.Campaigns);
			Wait(manager.GetCampaign(1), StageType.DOWNLOAD_IN_PROGRESS);

			TestData.Resend("<Campaign id=\"1\"><DownloadUrl>http://127.0.0.1:8731/campaigns/1.zip</DownloadUrl><PlayStart>" + TestData.InTwoMonths + "</PlayStart></Campaign>");
			manager.Sync(GlobalContext.CurrentConfig.Campaigns);
			// Stopping only after the resend closes the hung connection while the new URL is
			// already known.
			silent.Stop();
			Wait(manager.GetCampaign(1), StageType.QUEUED_FOR_PLAY);

			Assert.Equal(StageType.QUEUED_FOR_PLAY, manager.GetCampaign(1).Stage);
		}

		private static void Wait(Campaign c, StageType stage)
		{
			// At most 100 polls of 100 ms, about 10 s. It returns silently on timeout, so the
			// caller must assert the stage.
			for (int i = 0; i < 100 && c.Stage != stage; i++)
			{
				Thread.Sleep(100);
			}
		}
	}
}
