using System;
using System.Threading;
using System.Collections;
using System.Timers;

namespace WellaVio
{

	/// <summary>
	/// the simpliest schedule of all time
	/// just download until done.
	/// </summary>
	public class DownloadManager
	{
		/// <summary>
		/// Threads keyed by CampaignId; an entry exists only from SetupThreading until the download
		/// completes or fails, or its campaign is killed. The table, the running flag and the failed
		/// campaign are kept under the campaign manager's lock, which its Sync also takes.
		/// </summary>
		private CampaignManager campaignManager;
		private Hashtable threadTable = new Hashtable();
		private bool running = false;
		private System.Timers.Timer FailDelayTimer;
		private Campaign NextFailedCampaign = null;

		/// <summary>
		/// Starts the first download immediately, so the campaign table must already be populated.
		/// </summary>
		public DownloadManager(CampaignManager campaignManager)
		{
			this.campaignManager = campaignManager;

			this.FailDelayTimer = new System.Timers.Timer();
			this.FailDelayTimer.Elapsed += new ElapsedEventHandler(FailDelayTimer_Elapsed);
			this.FailDelayTimer.AutoReset = false;

			StartDownloadThread();
		}

		public void Notify()
		{
			lock(campaignManager)
			{
				if(! running)
				{
					StartDownloadThread();
				}
			}
		}

		/// <summary>
		/// Puts the least-failed campaign back to INITIALIZED so the next pass creates a new thread
		/// for it.
		/// </summary>
		private void FailDelayTimer_Elapsed(object source, ElapsedEventArgs e)
		{
			lock(campaignManager)
			{
				if(NextFailedCampaign != null)
				{
					NextFailedCampaign.Stage = StageType.INITIALIZED;
					Notify();
				}
			}
		}

		/// <summary>
		/// Starts at most one download at a time and returns after starting it; a thread is only
		/// started when none is running.
		/// </summary>
		private void StartDownloadThread()
		{
			SetupThreading();

			//check for something needing downloading
			foreach(Campaign c in campaignManager.CampaignTable.Values)
			{
				if(StageType.INITIALIZED == c.Stage)
				{
					Thread next = (Thread)threadTable[c.CampaignId];
					
					if(next != null)
					{
						next.Start();
						running = true;
						return;
					}
				}
			}

			//check for a failed download that is able to try again
			NextFailedCampaign = null;
			// Picks the failed campaign with the lowest FailCount; on ties the first one found in
			// the table wins.
			int MinFailCount = int.MaxValue;
			foreach(Campaign c in campaignManager.CampaignTable.Values)
			{
				if(StageType.DOWNLOAD_FAILED == c.Stage && c.FailCount < MinFailCount)
				{
					NextFailedCampaign = c;
					MinFailCount = c.FailCount;
				}
			}

			// Delay is 2^FailCount minutes: FailCount 1 gives 2 minutes, 3 gives 8 minutes. From
			// FailCount 16 on it stays at the timer's longest interval, about 24.8 days.
			if(NextFailedCampaign != null)
			{
				//calculate exponential delay
				FailDelayTimer.Interval = Math.Min(Math.Pow(2, MinFailCount) * 60 * 1000, int.MaxValue);
				FailDelayTimer.Start();
			}
			
			//couldn't find anything to download right now
			running = false;
		}

		/// <summary>
		/// Returns false when no thread exists for the id; true even when the thread was not
		/// running.
		/// </summary>
		public bool KillCampaign(int CampaignId)
		{
			Thread thread = (Thread)threadTable[CampaignId];
			if(null == thread)
			{
				return false;
			}

			// Only a running thread is aborted, and clearing the flag lets the next Notify start
			// another download. The entry goes either way, so the replacing campaign gets a thread
			// of its own.
			if(ThreadState.Running == thread.ThreadState )
			{
				thread.Abort();
				running = false;
			}
			threadTable.Remove(CampaignId);

			return true;
		}
		
		/// <summary>
		/// Creates, but does not start, one thread per INITIALIZED campaign that has none yet.
		/// </summary>
		private void SetupThreading()
		{
			foreach(Campaign c in campaignManager.CampaignTable.Values)
			{
				lock(c)
				{
					if(StageType.INITIALIZED == c.Stage)
					{
						if(! threadTable.ContainsKey(c.CampaignId))
						{
							//create thread
							Downloader download = new Downloader(c);
							ThreadStart start = new ThreadStart(download.Download);

							Thread thread = new Thread(start);

							download.CompleteCallback += new DownloadCompleteHandler(DownloadComplete);
							download.FailedCallback += new DownloadFailedHandler(DownloadFailed);
							
							threadTable.Add(c.CampaignId, thread);
						}
					}
				}
			}
		}

		/// <summary>
		/// The thread entry is removed so a retry gets a new thread, since a finished thread cannot
		/// be started again.
		/// </summary>
		private void DownloadFailed(Campaign c)
		{
			lock(campaignManager)
			{
				c.FailCount ++;

				if(c != null)
				{
					lock(c)
					{
						c.Stage = StageType.DOWNLOAD_FAILED;
					}
				}

				threadTable.Remove(c.CampaignId);
				StartDownloadThread();
			}
		}

		/// <summary>
		/// Moves the campaign to QUEUED_FOR_PLAY, starts the next download, then asks the manager
		/// to schedule playback.
		/// </summary>
		private void DownloadComplete(Campaign c)
		{
			lock(campaignManager)
			{
				if(c != null)
				{
					lock(c)
					{
						c.Stage = StageType.QUEUED_FOR_PLAY;
					}
				}
			
				threadTable.Remove(c.CampaignId);
				StartDownloadThread();
				campaignManager.ScheduleMovie();
			}
		}
	}
}
