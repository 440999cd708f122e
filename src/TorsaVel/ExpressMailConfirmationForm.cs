/*
 * A fixed dialog that shows a system warning icon and a caller's message above Print, Test Print
 * and Cancel buttons. Each button closes it with OK, Retry or Cancel as its DialogResult, so the
 * caller reads the choice from ShowDialog. Enter picks Test Print and Escape picks Cancel.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace TorsaVel
{
	/// <summary>
	/// Asked before a Priority Mail Express roll stamp prints: Print answers OK, Test Print
	/// answers Retry (the caller then makes it a test print) and Cancel stops the print.
	/// </summary>
	public class ExpressMailConfirmationForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.PictureBox IconPB;
		private System.Windows.Forms.Label MessageLabel;
		private System.Windows.Forms.Button PrintButton;
		private System.Windows.Forms.Button TestPrintButton;
		private System.Windows.Forms.Button ClButton;
		private System.ComponentModel.Container components = null;

		public ExpressMailConfirmationForm(Icon icon, string text)
		{
			InitializeComponent();
			// A null icon keeps the form's default icon.
			if (icon != null)
				Icon = icon;
			IconPB.Image = SystemIcons.Warning.ToBitmap();
			MessageLabel.Text = text;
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
			this.PrintButton = new System.Windows.Forms.Button();
			this.TestPrintButton = new System.Windows.Forms.Button();
			this.ClButton = new System.Windows.Forms.Button();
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
			this.MessageLabel.AutoSize = true;
			this.MessageLabel.Location = new System.Drawing.Point(60, 16);
			this.MessageLabel.Name = "MessageLabel";
			this.MessageLabel.Size = new System.Drawing.Size(0, 13);
			this.MessageLabel.TabIndex = 1;
			// 
			// PrintButton
			// 
			this.PrintButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.PrintButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.PrintButton.Location = new System.Drawing.Point(140, 70);
			this.PrintButton.Name = "PrintButton";
			this.PrintButton.Size = new System.Drawing.Size(80, 24);
			this.PrintButton.TabIndex = 2;
			this.PrintButton.Text = "Print";
			// 
			// TestPrintButton
			// 
			this.TestPrintButton.DialogResult = System.Windows.Forms.DialogResult.Retry;
			this.TestPrintButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.TestPrintButton.Location = new System.Drawing.Point(228, 70);
			this.TestPrintButton.Name = "TestPrintButton";
			this.TestPrintButton.Size = new System.Drawing.Size(80, 24);
			this.TestPrintButton.TabIndex = 3;
			this.TestPrintButton.Text = "Test Print";
			// 
			// ClButton
			// 
			this.ClButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.ClButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ClButton.Location = new System.Drawing.Point(316, 70);
			this.ClButton.Name = "ClButton";
			this.ClButton.Size = new System.Drawing.Size(80, 24);
			this.ClButton.TabIndex = 4;
			this.ClButton.Text = "Cancel";
			// 
			// ExpressMailConfirmationForm
			// 
			this.AcceptButton = this.TestPrintButton;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.ClButton;
			this.ClientSize = new System.Drawing.Size(410, 106);
			this.Controls.Add(this.ClButton);
			this.Controls.Add(this.TestPrintButton);
			this.Controls.Add(this.PrintButton);
			this.Controls.Add(this.MessageLabel);
			this.Controls.Add(this.IconPB);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ExpressMailConfirmationForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Priority Mail Express";
			this.Load += new System.EventHandler(this.ExpressMailConfirmationForm_Load);
			((System.ComponentModel.ISupportInitialize)(this.IconPB)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		private void ExpressMailConfirmationForm_Load(object sender, System.EventArgs e)
		{
			// The message keeps its own line breaks; the form grows to fit it and the buttons
			// stay under it at the right.
			int width = Math.Max(ClientSize.Width, MessageLabel.Right + 14);
			int top = Math.Max(MessageLabel.Bottom, IconPB.Bottom) + 18;
			// Example: a label ending at x 420 gives width max(410, 434) = 434, so Cancel lands at
			// 340, Test Print at 252 and Print at 164. With a one-line label, the icon's bottom at
			// 46 is lower, so the row's top is 64.
			ClButton.Location = new Point(width - 14 - ClButton.Width, top);
			TestPrintButton.Location = new Point(ClButton.Left - 8 - TestPrintButton.Width, top);
			PrintButton.Location = new Point(TestPrintButton.Left - 8 - PrintButton.Width, top);
			ClientSize = new Size(width, ClButton.Bottom + 12);
		}
	}
}
