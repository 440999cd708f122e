using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace TorsaVel
{
	/// <summary>
	/// Shown while stamps print. The bar runs without counting pages, so it never divides by a
	/// page total that may still be 0. While it is visible, PrintStamps ignores a second request.
	/// </summary>
	public class PrintProgressForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label MessageLabel;
		private System.Windows.Forms.ProgressBar PrintProgressBar;
		private System.ComponentModel.Container components = null;

		public PrintProgressForm()
		{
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
			this.MessageLabel = new System.Windows.Forms.Label();
			this.PrintProgressBar = new System.Windows.Forms.ProgressBar();
			this.SuspendLayout();
			// 
			// MessageLabel
			// 
			this.MessageLabel.AutoSize = true;
			this.MessageLabel.Location = new System.Drawing.Point(14, 16);
			this.MessageLabel.Name = "MessageLabel";
			this.MessageLabel.Size = new System.Drawing.Size(95, 13);
			this.MessageLabel.TabIndex = 0;
			this.MessageLabel.Text = "Printing stamps...";
			// 
			// PrintProgressBar
			// 
			this.PrintProgressBar.Location = new System.Drawing.Point(14, 40);
			this.PrintProgressBar.MarqueeAnimationSpeed = 50;
			this.PrintProgressBar.Name = "PrintProgressBar";
			this.PrintProgressBar.Size = new System.Drawing.Size(270, 18);
			this.PrintProgressBar.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
			this.PrintProgressBar.TabIndex = 1;
			// 
			// PrintProgressForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(298, 74);
			this.ControlBox = false;
			this.Controls.Add(this.PrintProgressBar);
			this.Controls.Add(this.MessageLabel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "PrintProgressForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
