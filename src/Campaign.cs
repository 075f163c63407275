using System;
using System.Xml;
using System.IO;
using WellaVio.Plugins;

namespace WellaVio
{
	public class Campaign
	{
		private CampaignManager campaignManager;
		private AdvancedSchedule advSchedule;

		public int CampaignId;
		public string CampaignPath;
		public string CampaignImagePath;
		public string CampaignMoviePath;
		public string ExecutableFilename = "play.wms";
		public string Description = "";
		public string Url;
		public string ClientTrackingUrl;
		public bool Canceled = false;

		private int _FailCount = 0;
		public long StartTime;
		public long EndTime;
		public int Lifespan = 60; // in hours
		public int FileSize;   // in bytes
		public string FileHash;
		public bool AllowExit = true;
		private StageType _stage = StageType.EMPTY;

		public object Schedule;


		public int FailCount
		{
			get { return _FailCount; }
			set { _FailCount = value; }
		}

		/// <summary>
		/// Returned in DateTime ticks. With an advanced schedule, any exception yields 0. Otherwise
		/// StartTime is used, moved forward to now if already past.
		/// </summary>
		public long NextPlayTime
		{
			get 
			{ 
				long now = System.DateTime.Now.Ticks;
				if (advSchedule != null)
				{
					try
					{
						return advSchedule.NextPlayTime(now);
					}
					catch
					{
						return 0;
					}
				}
				else
				{
					long next = StartTime;
					if (next < now) next =  now;
					return next;
				}
			}
		}

		public StageType Stage 
		{
			get 
			{ 
				return _stage; 
			}
			// Every assignment is saved to the configuration at once, including those made in the
			// constructor, so CurrentConfig must already exist.
			set 
			{ 			
				_stage = value; 
				GlobalContext.CurrentConfig.SaveCampaignStage(CampaignId, _stage);
			}
		}

		public static int getIdFromCampaignNode(XmlElement campaignXml)
		{
			return int.Parse(campaignXml.GetAttribute("id"));
		}

		public Campaign(CampaignManager campaignManager,XmlElement campaignXml)
		{
			this.campaignManager = campaignManager;
			CampaignId = int.Parse(campaignXml.GetAttribute("id"));

			CampaignPath = Path.Combine(GlobalContext.ApplicationDataDirectory,CampaignId.ToString());
			CampaignImagePath = Path.Combine(CampaignPath,CampaignId + ".jpg");
			CampaignMoviePath = Path.Combine(CampaignPath,CampaignId + ".wmv");

			XmlAccessor accessor = new XmlAccessor(campaignXml);

			string stage = accessor.GetString("Stage");
			if (!StringUtility.IsEmpty(stage))
			{
				try
				{
					// Parsing ignores case. An unknown name falls to the catch and resets the
					// campaign to INITIALIZED.
					this.Stage = (StageType)Enum.Parse(this.Stage.GetType(), stage, true);
					if (Stage == StageType.PLAYING)
					{
						// A saved PLAYING stage is put back in the play queue.
						Stage = StageType.QUEUED_FOR_PLAY;
					}
					else if (Stage == StageType.DOWNLOAD_IN_PROGRESS)
					{
						// A saved DOWNLOAD_IN_PROGRESS stage is reset so the download starts
						// again.
						Stage = StageType.INITIALIZED;
					}
				}
				catch
				{
					Stage = StageType.INITIALIZED;
				}
			}
			else
			{
				Stage = StageType.INITIALIZED;
			}

			Url = accessor.GetString("DownloadUrl");
			ClientTrackingUrl = accessor.GetString("ClientTrackingUrl");
			Description = accessor.GetString("Description");
			StartTime = accessor.GetInt64("PlayStart");
			EndTime = accessor.GetInt64("PlayEnd");
			// When the element is absent, AllowExit takes the global configuration's value.
			AllowExit = accessor.GetBoolean("AllowExit",GlobalContext.CurrentConfig.AllowExit);
            FileSize = accessor.GetInt32("FileSize");
			
			// Now if there is an advanced schedule setup deal with it.
			XmlElement adv = (XmlElement)campaignXml.SelectSingleNode("AdvancedSchedule");
			if (adv != null)
			{
				advSchedule = new AdvancedSchedule(); 
				XmlNodeList timeSlots = adv.SelectNodes("TimeSlot");
				foreach (XmlElement timeSlot in timeSlots)
				{

					// TimeSlot attributes hold tick counts. A missing or malformed value throws
					// and aborts building the campaign.
					DateTime startTime = new DateTime(long.Parse(timeSlot.GetAttribute("StartTime")));
					DateTime endTime = new DateTime(long.Parse(timeSlot.GetAttribute("EndTime")));
					advSchedule.AddTimeSlot(new TimeSlot(startTime,endTime));
				}
			}
		}
	}
}
