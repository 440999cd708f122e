using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace TorsaVel
{
	/// <summary>
	/// Shows one web page (the client notification message, the mailpiece guide) inside the
	/// program. Callers set the caption, border and position after construction. Close (or Esc)
	/// closes it whether it was shown modal or not.
	/// </summary>
	public class WebBrowserForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.WebBrowser Browser;
		private System.Windows.Forms.Panel ButtonPanel;
		private System.Windows.Forms.Button CloseButton;
		private MainForm MF;
		private System.ComponentModel.Container components = null;

		public WebBrowserForm(MainForm mf, Uri url)
		{
			InitializeComponent();
			MF = mf;
			this.Icon = MF.Icon;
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
			this.Browser = new System.Windows.Forms.WebBrowser();
			this.ButtonPanel = new System.Windows.Forms.Panel();
			this.CloseButton = new System.Windows.Forms.Button();
			this.ButtonPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// Browser
			// 
			this.Browser.Dock = System.Windows.Forms.DockStyle.Fill;
			this.Browser.Location = new System.Drawing.Point(0, 0);
			this.Browser.MinimumSize = new System.Drawing.Size(20, 20);
			this.Browser.Name = "Browser";
			this.Browser.Size = new System.Drawing.Size(700, 480);
			this.Browser.TabIndex = 0;
			// 
			// ButtonPanel
			// 
			this.ButtonPanel.Controls.Add(this.CloseButton);
			this.ButtonPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.ButtonPanel.Location = new System.Drawing.Point(0, 480);
			this.ButtonPanel.Name = "ButtonPanel";
			this.ButtonPanel.Size = new System.Drawing.Size(700, 40);
			this.ButtonPanel.TabIndex = 1;
			// 
			// CloseButton
			// 
			this.CloseButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.CloseButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.CloseButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.CloseButton.Location = new System.Drawing.Point(613, 8);
			this.CloseButton.Name = "CloseButton";
			this.CloseButton.Size = new System.Drawing.Size(75, 24);
			this.CloseButton.TabIndex = 0;
			this.CloseButton.Text = "Close";
			this.CloseButton.Click += new System.EventHandler(this.CloseButton_Click);
			// 
			// WebBrowserForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.CloseButton;
			this.ClientSize = new System.Drawing.Size(700, 520);
			this.Controls.Add(this.Browser);
			this.Controls.Add(this.ButtonPanel);
			this.Name = "WebBrowserForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.WebBrowserForm_FormClosed);
			this.ButtonPanel.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		private void CloseButton_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		private void WebBrowserForm_FormClosed(object sender, FormClosedEventArgs e)
		{
			// The mailpiece guide is opened once; closing it lets the button open it again.
			MF.MailpieceGuidMeFormIsOpen = false;
		}
	}
}
