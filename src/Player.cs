using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using WellaVio.tv.zendero;

namespace WellaVio
{
	/// <summary>
	/// Plays one campaign: the alert, its wait, the play and its report.
	/// </summary>
	public class Player
	{
		/// <summary>
		/// How long the alert shows before the play, in milliseconds.
		/// </summary>
		public static int AlertTime = 60 * 1000;

		private CampaignManager campaignManager;
		private Campaign campaign;

		public Player(CampaignManager campaignManager, Campaign campaign)
		{
			this.campaignManager = campaignManager;
			this.campaign = campaign;
		}

		/// <summary>
		/// A canceled campaign is neither started nor reported, but ends PLAYED all the same.
		/// </summary>
		public void Play()
		{
			GlobalContext.ActiveCampaign = campaign;
			campaign.Stage = StageType.PLAYING;
			GlobalContext.Mainform.Invoke(new MethodInvoker(GlobalContext.Mainform.ShowAlertWindow));
			Thread.Sleep(AlertTime);
			GlobalContext.Mainform.Invoke(new MethodInvoker(GlobalContext.Mainform.CloseAlertWindow));

			if (!campaign.Canceled)
			{
				try
				{
					Process.Start(Path.Combine(campaign.CampaignPath, campaign.ExecutableFilename));
				}
				catch
				{}

				try
				{
					Config config = GlobalContext.CurrentConfig;
					new v2().ReportPlay(GlobalContext.ApplicationVersion, config.GroupID, config.Identifier, campaign.CampaignId, GlobalContext.WebServiceToken);
				}
				catch
				{}
			}

			campaign.Stage = StageType.PLAYED;
			GlobalContext.ActiveCampaign = null;
			campaignManager.ScheduleMovie();
		}
	}
}
