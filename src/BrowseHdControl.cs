using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;

namespace WellaVio
{
	public class BrowseHdControl : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.PictureBox MovieImage;
		private System.Windows.Forms.Label LblDescription;
		private System.Windows.Forms.PictureBox PicPlayButton;
		private System.Windows.Forms.PictureBox PicSaveButton;
		private MainForm mainForm;
		private Campaign campaign;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public BrowseHdControl()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(BrowseHdControl));
			this.MovieImage = new System.Windows.Forms.PictureBox();
			this.LblDescription = new System.Windows.Forms.Label();
			this.PicPlayButton = new System.Windows.Forms.PictureBox();
			this.PicSaveButton = new System.Windows.Forms.PictureBox();
			this.SuspendLayout();
			// 
			// MovieImage
			// 
			this.MovieImage.BackColor = System.Drawing.Color.White;
			this.MovieImage.Cursor = System.Windows.Forms.Cursors.Hand;
			this.MovieImage.Location = new System.Drawing.Point(6, 8);
			this.MovieImage.Name = "MovieImage";
			this.MovieImage.Size = new System.Drawing.Size(80, 48);
			this.MovieImage.TabIndex = 0;
			this.MovieImage.TabStop = false;
			this.MovieImage.Click += new System.EventHandler(this.MovieImage_Click);
			// 
			// LblDescription
			// 
			this.LblDescription.BackColor = System.Drawing.Color.White;
			this.LblDescription.Location = new System.Drawing.Point(94, 8);
			this.LblDescription.Name = "LblDescription";
			this.LblDescription.Size = new System.Drawing.Size(117, 48);
			this.LblDescription.TabIndex = 1;
			// 
			// PicPlayButton
			// 
			this.PicPlayButton.BackColor = System.Drawing.Color.White;
			this.PicPlayButton.Cursor = System.Windows.Forms.Cursors.Hand;
			this.PicPlayButton.Image = ((System.Drawing.Image)(resources.GetObject("PicPlayButton.Image")));
			this.PicPlayButton.Location = new System.Drawing.Point(17, 65);
			this.PicPlayButton.Name = "PicPlayButton";
			this.PicPlayButton.Size = new System.Drawing.Size(70, 19);
			this.PicPlayButton.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.PicPlayButton.TabIndex = 2;
			this.PicPlayButton.TabStop = false;
			this.PicPlayButton.Click += new System.EventHandler(this.PicPlayButton_Click);
			// 
			// PicSaveButton
			// 
			this.PicSaveButton.BackColor = System.Drawing.Color.White;
			this.PicSaveButton.Cursor = System.Windows.Forms.Cursors.Hand;
			this.PicSaveButton.Image = ((System.Drawing.Image)(resources.GetObject("PicSaveButton.Image")));
			this.PicSaveButton.Location = new System.Drawing.Point(116, 66);
			this.PicSaveButton.Name = "PicSaveButton";
			this.PicSaveButton.Size = new System.Drawing.Size(71, 18);
			this.PicSaveButton.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.PicSaveButton.TabIndex = 3;
			this.PicSaveButton.TabStop = false;
			this.PicSaveButton.Click += new System.EventHandler(this.PicSaveButton_Click);
			// 
			// BrowseHdControl
			// 
			this.BackColor = System.Drawing.Color.White;
			this.Controls.Add(this.PicSaveButton);
			this.Controls.Add(this.MovieImage);
			this.Controls.Add(this.PicPlayButton);
			this.Controls.Add(this.LblDescription);
			this.Name = "BrowseHdControl";
			this.Size = new System.Drawing.Size(218, 101);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Lays out the row top-down from an 8-pixel margin and then sizes the control to fit. It
		/// always returns true.
		/// </summary>
		public bool LoadCampaign(Campaign c, MainForm mf)
		{
			campaign = c;
			mainForm = mf;
			int y = 8;

			LblDescription.Top = y;
			LblDescription.Text = c.Description;

			// Get the length of the string and compare it to the height of the label     
			// based on its font size and the graphics rendering size. Ex. 16px...

			string mystring = LblDescription.Text;
			Font myFont = LblDescription.Font;
			// Measures the wrapped text at the label's width, up to 500 pixels tall; 25 pixels of
			// padding are then added.
			SizeF mysize = new SizeF(LblDescription.Width,500);
			Graphics x = Graphics.FromHwnd(LblDescription.Handle);
			SizeF newsize = x.MeasureString(mystring, myFont, mysize);
			x.Dispose();
			LblDescription.Height = Convert.ToInt32(newsize.Height)+25;
			
			// Now determine the icon size and preferred height...
            string campaignImagePath = Path.Combine(c.CampaignPath, c.CampaignId.ToString()+ ".jpg");

            bool fileFound = true;

            // Looks for the .jpg thumbnail first, then the .gif, and falls back to the shared
            // missing image.
            if (!System.IO.File.Exists(campaignImagePath))
            {       
                campaignImagePath = Path.Combine(c.CampaignPath, c.CampaignId.ToString() + ".gif");

                if (!System.IO.File.Exists(campaignImagePath))
                {
                    fileFound = false;
                }
            }
			
			Image im1;
            if (fileFound)
            {
                im1 = Image.FromFile(campaignImagePath);
            }
            else
            {
                im1 = GlobalContext.MissingImage();
            }

			MovieImage.SizeMode = PictureBoxSizeMode.StretchImage;

			int imgWidth,imgHeight, maxWidth;

			try
			{
				imgWidth = im1.Width;
				imgHeight = im1.Height;
				maxWidth = 80;

				// Scales the image to 80 pixels wide while keeping its proportions. For example,
				// 320x240 gives a ratio of 4, so the thumbnail is 80x60.
				float ratio = (float)imgWidth / maxWidth;
				float newHeight = imgHeight / ratio;
				int iNewHeight = Convert.ToInt32(newHeight);
				// GetThumbnailImage requires an abort callback; this one always returns false, so
				// generation is never aborted.
				Image.GetThumbnailImageAbort myCallback = new Image.GetThumbnailImageAbort(ThumbnailCallback);
				Image im3 = im1.GetThumbnailImage(maxWidth, iNewHeight, myCallback, IntPtr.Zero);

				MovieImage.Image = im3;
				MovieImage.Width = maxWidth;
				MovieImage.Height = iNewHeight;
				MovieImage.Top = y;
			}
			catch 
			{ 
				
			}
			im1.Dispose();

			// The buttons go below whichever is taller, the thumbnail or the description.
			int movheight = MovieImage.Height > LblDescription.Height ? MovieImage.Height : LblDescription.Height;
			
			int nextY = y+movheight;

			PicPlayButton.Top = nextY+y;
			// The save button sits one pixel lower than the play button to line up with its image.
			PicSaveButton.Top = nextY+y+1;
	
			Height = PicSaveButton.Bottom + y;
			
			Bitmap b = new Bitmap(this.Width,this.Height,System.Drawing.Imaging.PixelFormat.Format32bppRgb);
			Graphics g = Graphics.FromImage(b);
			g.FillRectangle(Brushes.White,0,0,b.Width,b.Height);
			// The border is drawn at width and height minus 1 so that its right and bottom edges
			// fall inside the bitmap.
			g.DrawRectangle(Pens.Gray,0,0,b.Width -1, b.Height -1);
			g.Dispose();
			
			BackgroundImage = b;

			return true;
		}


		private void PicPlayButton_Click(object sender, System.EventArgs e)
		{
			try
			{
				string filename = Path.Combine(campaign.CampaignPath,"play.wms");
				// The .wms file opens through its shell file association; any launch failure is
				// ignored.
				Process.Start(filename);		
			}
			catch 
			{}
		}

		private void PicSaveButton_Click(object sender, System.EventArgs e)
		{
			SaveFileDialog sfd = new SaveFileDialog();
			sfd.Filter = "Windows Movie File|*.wmv|All Files|*.*";
			sfd.Title = "Save Movie";
			sfd.ShowDialog();

			// If the file name is not an empty string open it for saving.
			if(sfd.FileName != "")
			{
				try
				{
					// Copies the downloaded movie to the chosen path and overwrites any existing
					// file there.
					System.IO.File.Copy(campaign.CampaignMoviePath,sfd.FileName,true);
				}
				catch
				{
					MessageBox.Show("There was a problem saving the movie to that location. Please try again");
				}
			}
		}

		private void MovieImage_Click(object sender, System.EventArgs e)
		{	
			mainForm.ShowMovieDetails(campaign.CampaignId.ToString());
		}

		public bool ThumbnailCallback()
		{
			return false;
		}

	}
}
