using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace WellaVio
{
	public class AlertWindow : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblCopy;
		public System.Windows.Forms.Label lblDescription;
		private System.Windows.Forms.PictureBox PicCancel;
		private System.Windows.Forms.PictureBox PicLogo;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public AlertWindow()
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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(AlertWindow));
			this.lblCopy = new System.Windows.Forms.Label();
			this.lblDescription = new System.Windows.Forms.Label();
			this.PicCancel = new System.Windows.Forms.PictureBox();
			this.PicLogo = new System.Windows.Forms.PictureBox();
			this.SuspendLayout();
			// 
			// lblCopy
			// 
			this.lblCopy.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.lblCopy.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblCopy.Location = new System.Drawing.Point(8, 56);
			this.lblCopy.Name = "lblCopy";
			this.lblCopy.Size = new System.Drawing.Size(184, 24);
			this.lblCopy.TabIndex = 7;
			this.lblCopy.Text = "Simulcast will begin in 1 minute";
			this.lblCopy.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// lblDescription
			// 
			this.lblDescription.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.lblDescription.Font = new System.Drawing.Font("Arial", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblDescription.Location = new System.Drawing.Point(16, 88);
			this.lblDescription.Name = "lblDescription";
			this.lblDescription.Size = new System.Drawing.Size(168, 88);
			this.lblDescription.TabIndex = 6;
			// 
			// PicCancel
			// 
			this.PicCancel.Cursor = System.Windows.Forms.Cursors.Hand;
			this.PicCancel.Image = ((System.Drawing.Image)(resources.GetObject("PicCancel.Image")));
			this.PicCancel.Location = new System.Drawing.Point(72, 184);
			this.PicCancel.Name = "PicCancel";
			this.PicCancel.Size = new System.Drawing.Size(66, 18);
			this.PicCancel.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.PicCancel.TabIndex = 5;
			this.PicCancel.TabStop = false;
			this.PicCancel.Click += new System.EventHandler(this.PicCancel_Click);
			// 
			// PicLogo
			// 
			this.PicLogo.Image = ((System.Drawing.Image)(resources.GetObject("PicLogo.Image")));
			this.PicLogo.Location = new System.Drawing.Point(8, 16);
			this.PicLogo.Name = "PicLogo";
			this.PicLogo.Size = new System.Drawing.Size(183, 28);
			this.PicLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.PicLogo.TabIndex = 4;
			this.PicLogo.TabStop = false;
			// 
			// AlertWindow
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.SystemColors.Window;
			this.ClientSize = new System.Drawing.Size(200, 211);
			this.Controls.Add(this.lblCopy);
			this.Controls.Add(this.lblDescription);
			this.Controls.Add(this.PicCancel);
			this.Controls.Add(this.PicLogo);
			this.Name = "AlertWindow";
			this.Text = "AlertWindow";
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Cancelling marks the active campaign and persists the configuration before closing, so
		/// the cancellation survives a restart.
		/// </summary>
		private void PicCancel_Click(object sender, System.EventArgs e)
		{
			if (GlobalContext.ActiveCampaign != null)
			{
				GlobalContext.ActiveCampaign.Canceled = true;
				GlobalContext.CurrentConfig.FlushXml();
			}
			// BeginInvoke defers the close until this click handler has returned, instead of
			// closing the form from inside its own event.
			GlobalContext.Mainform.BeginInvoke(new MethodInvoker(GlobalContext.Mainform.CloseAlertWindow));
		}

	}
}
