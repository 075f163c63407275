using System;
using System.IO;
using System.Xml;

namespace WellaVio
{
	/// <summary>
	/// The client's settings and campaigns, kept in config.xml in the data folder. Every member
	/// locks this object around the document.
	/// </summary>
	public class Config
	{
		private XmlDocument doc;

		private Config(XmlDocument doc)
		{
			this.doc = doc;
		}

		private static string FilePath
		{
			get { return Path.Combine(GlobalContext.ApplicationDataDirectory, GlobalContext.CONFIG_FILE_NAME); }
		}

		/// <summary>
		/// Reads config.xml, or starts an empty one on the first run; a missing Identifier gets a
		/// new Guid, saved at once.
		/// </summary>
		public static Config Load()
		{
			XmlDocument doc = new XmlDocument();
			if (File.Exists(FilePath))
			{
				doc.Load(FilePath);
			}
			else
			{
				doc.LoadXml("<Config><Campaigns/></Config>");
			}

			Config config = new Config(doc);
			if (StringUtility.IsEmpty(config.Identifier))
			{
				config.SetValue(doc.DocumentElement, "Identifier", Guid.NewGuid().ToString());
				config.FlushXml();
			}
			return config;
		}

		public bool AllowExit
		{
			get { lock(this) { return new XmlAccessor(doc.DocumentElement).GetBoolean("AllowExit", true); } }
		}

		/// <summary>
		/// In DateTime ticks.
		/// </summary>
		public long CampaignSpacing
		{
			get { lock(this) { return new XmlAccessor(doc.DocumentElement).GetInt64("CampaignSpacing"); } }
		}

		/// <summary>
		/// 0 until the client is registered.
		/// </summary>
		public int GroupID
		{
			get { lock(this) { return new XmlAccessor(doc.DocumentElement).GetInt32("GroupID"); } }
			set
			{
				lock(this)
				{
					SetValue(doc.DocumentElement, "GroupID", value.ToString());
					FlushXml();
				}
			}
		}

		public string Identifier
		{
			get { lock(this) { return new XmlAccessor(doc.DocumentElement).GetString("Identifier"); } }
		}

		/// <summary>
		/// A copy of the campaign nodes, so that saving a stage does not change the list while a
		/// caller walks it.
		/// </summary>
		public XmlNodeList Campaigns
		{
			get { lock(this) { return doc.DocumentElement.CloneNode(true).SelectNodes("Campaigns/Campaign"); } }
		}

		public void SaveCampaignStage(int id, StageType stage)
		{
			lock(this)
			{
				XmlElement campaign = (XmlElement)doc.DocumentElement.SelectSingleNode("Campaigns/Campaign[@id='" + id + "']");
				if (campaign != null)
				{
					SetValue(campaign, "Stage", stage.ToString());
					FlushXml();
				}
			}
		}

		/// <summary>
		/// Takes in the Config element that the web service sends: its settings and campaigns
		/// replace the local ones, but the GroupID, the Identifier and each campaign's Stage stay.
		/// </summary>
		public void Update(XmlNode remote)
		{
			lock(this)
			{
				XmlElement local = doc.DocumentElement;
				XmlElement config = (XmlElement)doc.ImportNode(remote, true);
				foreach (XmlElement campaign in config.SelectNodes("Campaigns/Campaign"))
				{
					string stage = GlobalContext.GetTextFromXmlNode(local, "Campaigns/Campaign[@id='" + Campaign.getIdFromCampaignNode(campaign) + "']/Stage");
					if (stage != null)
					{
						SetValue(campaign, "Stage", stage);
					}
				}
				SetValue(config, "GroupID", GlobalContext.GetTextFromXmlNode(local, "GroupID"));
				SetValue(config, "Identifier", Identifier);
				doc.ReplaceChild(config, local);
				FlushXml();
			}
		}

		/// <summary>
		/// Sets the text of a child element, adding it where it is missing; callers hold the lock.
		/// </summary>
		private void SetValue(XmlElement parent, string name, string text)
		{
			XmlElement node = (XmlElement)parent.SelectSingleNode(name);
			if (node == null)
			{
				node = GlobalContext.AddItemToXml(parent, name, "");
			}
			node.InnerText = text;
		}

		public void FlushXml()
		{
			lock(this)
			{
				doc.Save(FilePath);
			}
		}
	}
}
