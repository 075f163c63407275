using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using WellaVio;
using Xunit;

namespace WellaVio.Tests
{
	public class BrowseHdControlTests
	{
		[Fact]
		public void RowPlacesButtonsBelowTheTallerOfImageAndDescription()
		{
			Config config = TestData.WithCampaigns(
				"<Campaign id=\"7\"><Description>Tall</Description></Campaign>" +
				"<Campaign id=\"8\"><Description>A description long enough to wrap over many lines of the row, taller than the missing image that stands in for its thumbnail.</Description></Campaign>");
			Campaign tall = new Campaign(null, (System.Xml.XmlElement)config.Campaigns[0]);
			Campaign missing = new Campaign(null, (System.Xml.XmlElement)config.Campaigns[1]);
			// The image must be on disk before LoadCampaign; campaign 8 gets no image, so its row
			// takes the missing-image path.
			Directory.CreateDirectory(tall.CampaignPath);
			new Bitmap(40, 100).Save(tall.CampaignImagePath, ImageFormat.Jpeg);

			BrowseHdControl row = new BrowseHdControl();
			row.LoadCampaign(tall, null);
			Assert.Equal(200, row.Controls["MovieImage"].Height);
			// Buttons sit 8 below a top margin of 8 plus the image height: 8 + 200 + 8 = 216.
			Assert.Equal(8 + 200 + 8, row.Controls["PicPlayButton"].Top);

			row = new BrowseHdControl();
			row.LoadCampaign(missing, null);
			Control description = row.Controls["LblDescription"];
			// Without an image file the box stays 60 high, so the wrapped description sets where
			// the buttons go.
			Assert.Equal(60, row.Controls["MovieImage"].Height);
			Assert.True(description.Height > 60);
			Assert.Equal(8 + description.Height + 8, row.Controls["PicPlayButton"].Top);
			// The save button sits one pixel lower than the play button.
			Assert.Equal(8 + description.Height + 9, row.Controls["PicSaveButton"].Top);
		}
	}
}
