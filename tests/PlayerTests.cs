using System;
using System.Threading;
using System.Windows.Forms;
using WellaVio;
using WellaVio.Stubs;
using Xunit;

namespace WellaVio.Tests
{
	public class PlayerTests
	{
		[Fact]
		public void DueCampaignPlaysAndIsReportedAndCanceledOneIsNot()
		{
			Config config = TestData.WithCampaigns(
				"<Campaign id=\"5\"><Stage>QUEUED_FOR_PLAY</Stage><PlayStart>0</PlayStart></Campaign>" +
				"<Campaign id=\"6\"><Stage>QUEUED_FOR_PLAY</Stage><PlayStart>" + TestData.InTwoMonths + "</PlayStart></Campaign>");
			GlobalContext.Mainform = new MainForm();
			// Reading Handle makes the form create its window now.
			IntPtr handle = GlobalContext.Mainform.Handle;
			Player.AlertTime = 0;

			// The manager's timer plays the due campaign at once, on a thread of its own.
			CampaignManager manager = CampaignManager.Load(config.Campaigns);
			Campaign due = manager.GetCampaign(5);
			for (int i = 0; i < 100 && due.Stage != StageType.PLAYED; i++)
			{
				// Pumps the message queue so work sent to the form's thread can run while the
				// timer thread plays.
				Application.DoEvents();
				Thread.Sleep(50);
			}
			Campaign canceled = manager.GetCampaign(6);
			canceled.Canceled = true;
			// A canceled campaign still ends as PLAYED, but it sends no ReportPlay, as checked
			// below.
			new Player(manager, canceled).Play();

			Assert.Equal(StageType.PLAYED, due.Stage);
			Assert.Equal(StageType.PLAYED, canceled.Stage);
			Assert.Null(GlobalContext.ActiveCampaign);
			Assert.True(WebServiceStub.Plays.Contains("ReportPlay " + config.GroupID + " " + config.Identifier + " 5"));
			Assert.False(WebServiceStub.Plays.Contains("ReportPlay " + config.GroupID + " " + config.Identifier + " 6"));
		}
	}
}
