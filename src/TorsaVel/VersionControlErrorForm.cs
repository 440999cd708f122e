/*
 * Builds a fixed dialog with an error icon, a line naming the application, and the exception's
 * text in a read-only scrolling box, plus one OK button. The constructor takes the icon and title
 * from the MainForm passed in, so that form must not be null. OK is both the accept and the cancel
 * button, so Enter and Esc both press it.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace TorsaVel
{
	/// <summary>
	/// Shown when the background check for updates failed: the error, and the inner error when
	/// there is one, as the other update-check errors show them.
	/// </summary>
	public class VersionControlErrorForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.PictureBox IconPB;
		private System.Windows.Forms.Label MessageLabel;
		private System.Windows.Forms.TextBox ErrorTB;
		private System.Windows.Forms.Button OkButton;
		private MainForm MF;
		private System.ComponentModel.Container components = null;

		public VersionControlErrorForm(MainForm mf, Exception error)
		{
			InitializeComponent();
			MF = mf;
			this.Icon = MF.Icon;
			this.Text = MF.AppTitle;
			IconPB.Image = SystemIcons.Error.ToBitmap();
			MessageLabel.Text = MF.AppTitle + " could not check for updates.";
			// For example, an error "A" with inner error "B" shows A, a blank line, then B; with
			// no inner error, only A is shown.
			ErrorTB.Text = error.Message + (error.InnerException != null ? Environment.NewLine + Environment.NewLine + error.InnerException.Message : String.Empty);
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
			this.MessageLabel = new System.Windows.Forms.Label();
			this.ErrorTB = new System.Windows.Forms.TextBox();
			this.OkButton = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.IconPB)).BeginInit();
			this.SuspendLayout();
			// 
			// IconPB
			// 
			this.IconPB.Location = new System.Drawing.Point(14, 14);
			this.IconPB.Name = "IconPB";
			this.IconPB.Size = new System.Drawing.Size(32, 32);
			this.IconPB.TabIndex = 0;
			this.IconPB.TabStop = false;
			// 
			// MessageLabel
			// 
			this.MessageLabel.Location = new System.Drawing.Point(60, 14);
			this.MessageLabel.Name = "MessageLabel";
			this.MessageLabel.Size = new System.Drawing.Size(320, 32);
			this.MessageLabel.TabIndex = 1;
			this.MessageLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// ErrorTB
			// 
			this.ErrorTB.Location = new System.Drawing.Point(14, 58);
			this.ErrorTB.Multiline = true;
			this.ErrorTB.Name = "ErrorTB";
			this.ErrorTB.ReadOnly = true;
			this.ErrorTB.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.ErrorTB.Size = new System.Drawing.Size(366, 90);
			this.ErrorTB.TabIndex = 2;
			// 
			// OkButton
			// 
			this.OkButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.OkButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.OkButton.Location = new System.Drawing.Point(305, 160);
			this.OkButton.Name = "OkButton";
			this.OkButton.Size = new System.Drawing.Size(75, 24);
			this.OkButton.TabIndex = 0;
			this.OkButton.Text = "OK";
			// 
			// VersionControlErrorForm
			// 
			this.AcceptButton = this.OkButton;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.OkButton;
			this.ClientSize = new System.Drawing.Size(394, 196);
			this.Controls.Add(this.OkButton);
			this.Controls.Add(this.ErrorTB);
			this.Controls.Add(this.MessageLabel);
			this.Controls.Add(this.IconPB);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "VersionControlErrorForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			((System.ComponentModel.ISupportInitialize)(this.IconPB)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
