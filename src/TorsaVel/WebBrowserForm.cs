using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace TorsaVel
{
	/// <summary>
	/// Shows one web page (the client notification message, the mailpiece guide) inside the
	/// program. Callers set the caption, border and position after construction.
	/// </summary>
	public class WebBrowserForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.WebBrowser Browser;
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
			this.SuspendLayout();
			// 
			// Browser
			// 
			this.Browser.Dock = System.Windows.Forms.DockStyle.Fill;
			this.Browser.Location = new System.Drawing.Point(0, 0);
			this.Browser.MinimumSize = new System.Drawing.Size(20, 20);
			this.Browser.Name = "Browser";
			this.Browser.Size = new System.Drawing.Size(784, 562);
			this.Browser.TabIndex = 0;
			// 
			// WebBrowserForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(784, 562);
			this.Controls.Add(this.Browser);
			this.Name = "WebBrowserForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.WebBrowserForm_FormClosed);
			this.ResumeLayout(false);
		}
		#endregion

		private void WebBrowserForm_FormClosed(object sender, FormClosedEventArgs e)
		{
			// The mailpiece guide is opened once; closing it lets the button open it again.
			MF.MailpieceGuidMeFormIsOpen = false;
		}
	}
}
