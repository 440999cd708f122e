/*
 * Shows a web page below a bold message and an optional system icon, sized to fit the primary
 * screen. Done is both the accept and the cancel button, so a click on it or Esc closes a modal
 * showing with DialogResult OK, while closing from the title bar gives Cancel.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace TorsaVel
{
	/// <summary>
	/// Shows a web page under a message that tells the user what to do on it; Done closes it with
	/// DialogResult OK.
	/// </summary>
	public class WebBrowserWithDoneButtonForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.PictureBox MessageIconPB;
		private System.Windows.Forms.Label MessageLabel;
		private System.Windows.Forms.WebBrowser Browser;
		private System.Windows.Forms.Button DoneButton;
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// The only buttons asked for are MessageBoxButtons.OK, which the Done button answers.
		/// </summary>
		public WebBrowserWithDoneButtonForm(Uri url, Size size, string message, string title, MessageBoxButtons buttons, MessageBoxIcon icon)
		{
			// This runs first so that its ClientSize of 684x562 is then replaced by the clamped
			// size; the anchors stretch the browser and keep Done at the bottom right. Asking for
			// 1200x900 on a 1280x720 working area gives 1200x720.
			InitializeComponent();
			// The size asked for is kept within the screen, so Done stays in reach.
			this.Size = new Size(Math.Min(size.Width, Screen.PrimaryScreen.WorkingArea.Width), Math.Min(size.Height, Screen.PrimaryScreen.WorkingArea.Height));
			this.Text = title;
			MessageLabel.Text = message;
			// MessageBoxIcon.None leaves the picture empty; Hand, Stop, Asterisk and Exclamation
			// share values with the four cases below.
			switch (icon)
			{
				case MessageBoxIcon.Information:
					MessageIconPB.Image = SystemIcons.Information.ToBitmap();
					break;
				case MessageBoxIcon.Warning:
					MessageIconPB.Image = SystemIcons.Warning.ToBitmap();
					break;
				case MessageBoxIcon.Error:
					MessageIconPB.Image = SystemIcons.Error.ToBitmap();
					break;
				case MessageBoxIcon.Question:
					MessageIconPB.Image = SystemIcons.Question.ToBitmap();
					break;
			}
			Browser.Url = url;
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
			this.MessageIconPB = new System.Windows.Forms.PictureBox();
			this.MessageLabel = new System.Windows.Forms.Label();
			this.Browser = new System.Windows.Forms.WebBrowser();
			this.DoneButton = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.MessageIconPB)).BeginInit();
			this.SuspendLayout();
			// 
			// MessageIconPB
			// 
			this.MessageIconPB.Location = new System.Drawing.Point(12, 10);
			this.MessageIconPB.Name = "MessageIconPB";
			this.MessageIconPB.Size = new System.Drawing.Size(32, 32);
			this.MessageIconPB.TabIndex = 0;
			this.MessageIconPB.TabStop = false;
			// 
			// MessageLabel
			// 
			this.MessageLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.MessageLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.MessageLabel.Location = new System.Drawing.Point(52, 10);
			this.MessageLabel.Name = "MessageLabel";
			this.MessageLabel.Size = new System.Drawing.Size(620, 32);
			this.MessageLabel.TabIndex = 1;
			this.MessageLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// Browser
			// 
			this.Browser.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.Browser.Location = new System.Drawing.Point(0, 52);
			this.Browser.MinimumSize = new System.Drawing.Size(20, 20);
			this.Browser.Name = "Browser";
			this.Browser.Size = new System.Drawing.Size(684, 466);
			this.Browser.TabIndex = 2;
			// 
			// DoneButton
			// 
			this.DoneButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.DoneButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.DoneButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.DoneButton.Location = new System.Drawing.Point(597, 526);
			this.DoneButton.Name = "DoneButton";
			this.DoneButton.Size = new System.Drawing.Size(75, 24);
			this.DoneButton.TabIndex = 3;
			this.DoneButton.Text = "Done";
			// 
			// WebBrowserWithDoneButtonForm
			// 
			this.AcceptButton = this.DoneButton;
			this.CancelButton = this.DoneButton;
			this.ClientSize = new System.Drawing.Size(684, 562);
			this.Controls.Add(this.DoneButton);
			this.Controls.Add(this.Browser);
			this.Controls.Add(this.MessageLabel);
			this.Controls.Add(this.MessageIconPB);
			this.MinimizeBox = false;
			this.Name = "WebBrowserWithDoneButtonForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			((System.ComponentModel.ISupportInitialize)(this.MessageIconPB)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion
	}
}
