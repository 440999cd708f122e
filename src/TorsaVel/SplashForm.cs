/*
 * Builds a small borderless box with a top strip in the system caption colours that shows an icon
 * and a caption, and a message centred below it. The constructor fills these in after
 * InitializeComponent has made the controls.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace TorsaVel
{
	/// <summary>
	/// A borderless box shown (not modal) while the account is checked; the caller closes it.
	/// It has no title bar (no control box, no Text); its top strip carries the icon and the
	/// caption instead.
	/// </summary>
	public class SplashForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Panel CaptionPanel;
		private System.Windows.Forms.PictureBox IconPB;
		private System.Windows.Forms.Label CaptionLabel;
		private System.Windows.Forms.Label MessageLabel;
		private System.ComponentModel.Container components = null;

		public SplashForm(Icon icon, string message, string caption)
		{
			InitializeComponent();
			if (icon != null)
			{
				Icon = icon;
				// The icon is also turned into a 16 by 16 bitmap to fit the picture box. With a
				// null icon, the form keeps its own icon and the picture box stays empty.
				IconPB.Image = new Icon(icon, 16, 16).ToBitmap();
			}
			CaptionLabel.Text = caption;
			MessageLabel.Text = message;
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
			this.CaptionPanel = new System.Windows.Forms.Panel();
			this.IconPB = new System.Windows.Forms.PictureBox();
			this.CaptionLabel = new System.Windows.Forms.Label();
			this.MessageLabel = new System.Windows.Forms.Label();
			this.CaptionPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.IconPB)).BeginInit();
			this.SuspendLayout();
			// 
			// CaptionPanel
			// 
			this.CaptionPanel.BackColor = System.Drawing.SystemColors.ActiveCaption;
			this.CaptionPanel.Controls.Add(this.CaptionLabel);
			this.CaptionPanel.Controls.Add(this.IconPB);
			this.CaptionPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.CaptionPanel.Location = new System.Drawing.Point(0, 0);
			this.CaptionPanel.Name = "CaptionPanel";
			this.CaptionPanel.Size = new System.Drawing.Size(298, 24);
			this.CaptionPanel.TabIndex = 0;
			// 
			// IconPB
			// 
			this.IconPB.Location = new System.Drawing.Point(4, 4);
			this.IconPB.Name = "IconPB";
			this.IconPB.Size = new System.Drawing.Size(16, 16);
			this.IconPB.TabIndex = 0;
			this.IconPB.TabStop = false;
			// 
			// CaptionLabel
			// 
			this.CaptionLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.CaptionLabel.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
			this.CaptionLabel.Location = new System.Drawing.Point(22, 0);
			this.CaptionLabel.Name = "CaptionLabel";
			this.CaptionLabel.Size = new System.Drawing.Size(272, 24);
			this.CaptionLabel.TabIndex = 1;
			this.CaptionLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// MessageLabel
			// 
			this.MessageLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.MessageLabel.Location = new System.Drawing.Point(0, 36);
			this.MessageLabel.Name = "MessageLabel";
			this.MessageLabel.Size = new System.Drawing.Size(298, 48);
			this.MessageLabel.TabIndex = 1;
			this.MessageLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// SplashForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.SystemColors.Window;
			this.ClientSize = new System.Drawing.Size(298, 96);
			this.ControlBox = false;
			this.Controls.Add(this.MessageLabel);
			this.Controls.Add(this.CaptionPanel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SplashForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.CaptionPanel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.IconPB)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion
	}
}
