using System;
using System.IO;
using System.Net;
using System.Threading;
using ICSharpCode.SharpZipLib.Zip;

namespace WellaVio
{
	/// <summary>
	/// Fetches a campaign's archive into its folder and unpacks it there; run on a thread of the
	/// DownloadManager's.
	/// </summary>
	public class Downloader
	{
		private Campaign campaign;

		public event DownloadCompleteHandler CompleteCallback;
		public event DownloadFailedHandler FailedCallback;

		public Downloader(Campaign campaign)
		{
			this.campaign = campaign;
		}

		/// <summary>
		/// Any failure, of the fetch or of the archive, goes to FailedCallback; a download aborted
		/// by DownloadManager.KillCampaign is not reported.
		/// </summary>
		public void Download()
		{
			try
			{
				campaign.Stage = StageType.DOWNLOAD_IN_PROGRESS;
				Directory.CreateDirectory(campaign.CampaignPath);
				string archive = Path.Combine(campaign.CampaignPath, campaign.CampaignId + ".zip");

				WebClient client = new WebClient();
				client.DownloadFile(campaign.Url, archive);
				new FastZip().ExtractZip(archive, campaign.CampaignPath, null);
				File.Delete(archive);
			}
			catch
			{
				if ((Thread.CurrentThread.ThreadState & ThreadState.AbortRequested) == 0)
				{
					FailedCallback(campaign);
				}
				return;
			}
			CompleteCallback(campaign);
			// Set once the stage is QUEUED_FOR_PLAY, so the reloaded list shows the campaign.
			GlobalContext.IsTimeToSynchHdControls = true;
		}
	}
}
