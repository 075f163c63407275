using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using WellaVio.Plugins;
using WellaVio.tv.zendero;

namespace WellaVio
{
	/// <summary>
	/// The main window: a page listing the downloaded movies, and a page hosting DummyTab.
	/// </summary>
	public class MainForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.TabControl tabControl;
		private System.Windows.Forms.TabPage moviesPage;
		private System.Windows.Forms.TabPage dummyPage;
		private System.Windows.Forms.Panel movieList;
		private System.Windows.Forms.Timer synchTimer;
		private System.Timers.Timer refreshTimer;
		private AlertWindow alertWindow;

		[STAThread]
		static void Main()
		{
			GlobalContext.RemoveOldVersions();
			GlobalContext.MoveOldConfigToNew();
			GlobalContext.CurrentConfig = Config.Load();
			GlobalContext.WriteRunKey();
			GlobalContext.Mainform = new MainForm();
			Application.Run(GlobalContext.Mainform);
		}

		public MainForm()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			ITabControl dummyTab = new DummyTab();
			this.tabControl = new System.Windows.Forms.TabControl();
			this.moviesPage = new System.Windows.Forms.TabPage("Movies");
			this.dummyPage = new System.Windows.Forms.TabPage("More");
			this.movieList = new System.Windows.Forms.Panel();
			this.synchTimer = new System.Windows.Forms.Timer();
			this.refreshTimer = new System.Timers.Timer(60 * 60 * 1000);

			this.movieList.AutoScroll = true;
			this.movieList.Dock = System.Windows.Forms.DockStyle.Fill;
			this.moviesPage.Controls.Add(this.movieList);

			dummyTab.GetControl().Dock = System.Windows.Forms.DockStyle.Fill;
			this.dummyPage.Controls.Add(dummyTab.GetControl());
			this.dummyPage.Tag = dummyTab;

			this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabControl.TabPages.Add(this.moviesPage);
			this.tabControl.TabPages.Add(this.dummyPage);
			this.tabControl.Deselecting += new System.Windows.Forms.TabControlCancelEventHandler(this.tabControl_Deselecting);

			this.synchTimer.Interval = 1000;
			this.synchTimer.Tick += new System.EventHandler(this.synchTimer_Tick);
			this.refreshTimer.Elapsed += new System.Timers.ElapsedEventHandler(this.refreshTimer_Elapsed);

			this.ClientSize = new System.Drawing.Size(240, 400);
			this.Controls.Add(this.tabControl);
			this.Text = "WellaVio";
			this.Load += new System.EventHandler(this.MainForm_Load);
		}

		private void MainForm_Load(object sender, System.EventArgs e)
		{
			RefreshConfig();
			GlobalContext.campaignManager = CampaignManager.Load(GlobalContext.CurrentConfig.Campaigns);
			LoadMovieList();
			this.synchTimer.Start();
			this.refreshTimer.Start();
		}

		/// <summary>
		/// Registers the client on its first refresh, then takes in the web service's config. A
		/// failed call leaves the local config in use.
		/// </summary>
		public static void RefreshConfig()
		{
			Config config = GlobalContext.CurrentConfig;
			try
			{
				v2 service = new v2();
				if (config.GroupID == 0)
				{
					int group = GlobalContext.GetGroupFromRegistry();
					if (group == 0)
					{
						group = service.AssignGroup(GlobalContext.ApplicationVersion, config.Identifier, GlobalContext.WebServiceToken);
					}
					service.NewClient(GlobalContext.ApplicationVersion, group, config.Identifier, "", GlobalContext.WebServiceToken);
					config.GroupID = group;
				}
				config.Update(service.GetConfig(GlobalContext.ApplicationVersion, config.GroupID, config.Identifier, "", GlobalContext.WebServiceToken));
			}
			catch
			{
			}
		}

		private void refreshTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
		{
			RefreshConfig();
			GlobalContext.campaignManager.Sync(GlobalContext.CurrentConfig.Campaigns);
		}

		private void synchTimer_Tick(object sender, System.EventArgs e)
		{
			if (GlobalContext.IsTimeToSynchHdControls)
			{
				GlobalContext.IsTimeToSynchHdControls = false;
				LoadMovieList();
			}
		}

		/// <summary>
		/// One row, top to bottom, for each campaign that is downloaded.
		/// </summary>
		public void LoadMovieList()
		{
			this.movieList.Controls.Clear();
			int y = 0;
			// The manager's lock keeps its Sync from changing the table under the loop.
			lock (GlobalContext.campaignManager)
			{
				foreach (Campaign c in GlobalContext.campaignManager.CampaignTable.Values)
				{
					if (c.Stage == StageType.QUEUED_FOR_PLAY || c.Stage == StageType.PLAYING || c.Stage == StageType.PLAYED)
					{
						BrowseHdControl row = new BrowseHdControl();
						row.LoadCampaign(c, this);
						row.Top = y;
						this.movieList.Controls.Add(row);
						y += row.Height;
					}
				}
			}
		}

		/// <summary>
		/// Leaving a plug-in's page asks it to shut down; it may keep the page.
		/// </summary>
		private void tabControl_Deselecting(object sender, System.Windows.Forms.TabControlCancelEventArgs e)
		{
			ITabControl tab = e.TabPage.Tag as ITabControl;
			if (tab != null)
			{
				e.Cancel = tab.Shutdown();
			}
		}

		public void ShowAlertWindow()
		{
			// One alert at a time: a campaign that starts while another's alert is open takes its
			// place.
			CloseAlertWindow();
			alertWindow = new AlertWindow();
			alertWindow.lblDescription.Text = GlobalContext.ActiveCampaign.Description;
			alertWindow.Show();
		}

		public void CloseAlertWindow()
		{
			if (alertWindow != null)
			{
				alertWindow.Close();
				alertWindow = null;
			}
		}

		/// <summary>
		/// Opens the campaign's tracking page through the shell; a failure is ignored.
		/// </summary>
		public void ShowMovieDetails(string id)
		{
			Campaign c = GlobalContext.campaignManager.GetCampaign(int.Parse(id));
			try
			{
				Process.Start(c.ClientTrackingUrl);
			}
			catch
			{}
		}
	}
}
