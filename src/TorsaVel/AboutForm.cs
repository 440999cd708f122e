/*
 * Builds a fixed, centred dialog from the MainForm it is handed, and reads nothing from the
 * assembly. OK is both AcceptButton and CancelButton, so Enter, Esc and the button all close it
 * with DialogResult.OK.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace TorsaVel
{
	/// <summary>
	/// Help > About: the program's title and version, both taken from MainForm.
	/// </summary>
	public class AboutForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.PictureBox IconPB;
		private System.Windows.Forms.Label TitleLabel;
		private System.Windows.Forms.Label VersionLabel;
		private System.Windows.Forms.Button OkButton;
		private MainForm MF;
		private System.ComponentModel.Container components = null;

		public AboutForm(MainForm mf)
		{
			// Runs first, because the picture box and labels filled below are only created here.
			InitializeComponent();
			MF = mf;
			this.Icon = MF.Icon;
			// Asks the icon for its 32 by 32 image to match the picture box size, and shows that
			// as a bitmap.
			IconPB.Image = new Icon(MF.Icon, 32, 32).ToBitmap();
			this.Text = "About " + MF.AppTitle;
			TitleLabel.Text = MF.AppTitle;
			VersionLabel.Text = "Version " + MF.AppVersion.ToString();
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
			this.IconPB = new System.Windows.Forms.PictureBox();
			this.TitleLabel = new System.Windows.Forms.Label();
			this.VersionLabel = new System.Windows.Forms.Label();
			this.OkButton = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.IconPB)).BeginInit();
			this.SuspendLayout();
			// 
			// IconPB
			// 
			this.IconPB.Location = new System.Drawing.Point(16, 16);
			this.IconPB.Name = "IconPB";
			this.IconPB.Size = new System.Drawing.Size(32, 32);
			this.IconPB.TabIndex = 0;
			this.IconPB.TabStop = false;
			// 
			// TitleLabel
			// 
			this.TitleLabel.AutoSize = true;
			this.TitleLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.TitleLabel.Location = new System.Drawing.Point(62, 16);
			this.TitleLabel.Name = "TitleLabel";
			this.TitleLabel.Size = new System.Drawing.Size(0, 20);
			this.TitleLabel.TabIndex = 1;
			// 
			// VersionLabel
			// 
			this.VersionLabel.AutoSize = true;
			this.VersionLabel.Location = new System.Drawing.Point(64, 44);
			this.VersionLabel.Name = "VersionLabel";
			this.VersionLabel.Size = new System.Drawing.Size(0, 13);
			this.VersionLabel.TabIndex = 2;
			// 
			// OkButton
			// 
			this.OkButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.OkButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.OkButton.Location = new System.Drawing.Point(209, 78);
			this.OkButton.Name = "OkButton";
			this.OkButton.Size = new System.Drawing.Size(75, 24);
			this.OkButton.TabIndex = 0;
			this.OkButton.Text = "OK";
			// 
			// AboutForm
			// 
			this.AcceptButton = this.OkButton;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.OkButton;
			this.ClientSize = new System.Drawing.Size(298, 114);
			this.Controls.Add(this.OkButton);
			this.Controls.Add(this.VersionLabel);
			this.Controls.Add(this.TitleLabel);
			this.Controls.Add(this.IconPB);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AboutForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			((System.ComponentModel.ISupportInitialize)(this.IconPB)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
