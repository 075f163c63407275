using System;
using System.Xml;
using System.Collections;
using System.Timers;
using System.Runtime.CompilerServices;

namespace WellaVio
{
	public class CampaignManager
	{
		private DownloadManager downloadManager;
		private Campaign NextCampaign;
		private Player nowPlaying;

		public static CampaignManager Load(XmlNodeList campaigns)
		{
			return new CampaignManager(campaigns);
		}

		public Hashtable CampaignTable = new Hashtable();
		private System.Timers.Timer PlayTimer = new System.Timers.Timer();
		private long LastPlay = 0;

		/// <summary>
		/// Sync runs before the download manager exists, which is why Sync checks it for null.
		/// </summary>
		public CampaignManager(XmlNodeList campaigns)
		{
			PlayTimer.Elapsed += new System.Timers.ElapsedEventHandler(PlayCampaign);			
			Sync(campaigns);
			downloadManager = new DownloadManager(this);
		}

		public Campaign GetCampaign(int CampaignId)
		{
			return (Campaign)CampaignTable[CampaignId];
		}

		/// <summary>
		/// Runs on a thread-pool thread, because System.Timers.Timer here has no synchronizing
		/// object.
		/// </summary>
		public void PlayCampaign(object source, ElapsedEventArgs e) 
		{
			nowPlaying = new Player(this,NextCampaign);
			nowPlaying.Play();
			LastPlay = System.DateTime.Now.Ticks;
		}

		/// <summary>
		/// Holds this manager's lock, as ScheduleMovie and the download manager do.
		/// </summary>
		[MethodImpl(MethodImplOptions.Synchronized)]
		public void Sync(XmlNodeList Campaigns)
		{
			foreach (XmlElement campaignXml in Campaigns)
			{
				int id = Campaign.getIdFromCampaignNode(campaignXml);
				Campaign c = (Campaign)CampaignTable[id];
				if (c == null)
				{
					c = new Campaign(this,campaignXml);
					CampaignTable[id] = c;
				}
				else
				{
					// Any download of the old campaign object is stopped before that object is
					// replaced.
					if (downloadManager != null)
					{
						downloadManager.KillCampaign(id);
					}
					Campaign newCampaign = new Campaign(this,campaignXml);
					// The stage carries over to the replacement, and that assignment also persists
					// it. A download that was under way starts again for the replacement.
					newCampaign.Stage = (StageType.DOWNLOAD_IN_PROGRESS == c.Stage) ? StageType.INITIALIZED : c.Stage;
					CampaignTable[id] = newCampaign;
				}
			}
			if (downloadManager != null)
			{
				downloadManager.Notify();
			}
			ScheduleMovie();
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		public void ScheduleMovie()
		{
			long spacing = GlobalContext.CurrentConfig.CampaignSpacing;
			long now = System.DateTime.Now.Ticks;
			Campaign nextCampaign = null;
			foreach (Campaign c in CampaignTable.Values)
			{
				if (StageType.QUEUED_FOR_PLAY == c.Stage)
				{
					if (nextCampaign == null)
					{
						nextCampaign = c;
					}
					else if(c.StartTime < nextCampaign.StartTime)
					{
						nextCampaign = c;
					}
				}
			}
			if (nextCampaign != null)
			{
				long nextTime = nextCampaign.NextPlayTime;
				if (nextTime < now) nextTime = now;
				// Keeps at least the configured spacing after the last play.
				if (LastPlay + spacing > nextTime) nextTime = LastPlay + spacing;
				// Converts ticks to milliseconds, plus 1 so the interval is never zero. For
				// example, 25,000,000 ticks gives 2,501 ms.
				long waitTime = (nextTime - now)/10000 + 1;

				NextCampaign = nextCampaign;
				// The timer fires once; the next play is rescheduled by calling ScheduleMovie
				// again. A wait longer than the timer takes is cut to its limit; the hourly Sync
				// sets it afresh long before then.
				PlayTimer.AutoReset = false;
				PlayTimer.Interval = Math.Min(waitTime, int.MaxValue);
				PlayTimer.Start();
			}
		}
	}
}
