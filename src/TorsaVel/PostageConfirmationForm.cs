/*
 * Shows a modal dialog that asks the user to confirm a postage print and reports the answer as a
 * DialogResult: Print gives OK, Test Print gives Retry and Cancel gives Cancel. The constructor
 * must call InitializeComponent before filling the labels. The Load handler then stacks the
 * controls top to bottom to fit the measured text. Enter picks Test Print, because that button is
 * the AcceptButton.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace TorsaVel
{
	/// <summary>
	/// Asked before postage at or above the warning threshold prints (or on a printer not yet
	/// confirmed): "You are about to print" / amount / "of postage on your ..." / advice. Print
	/// answers OK, Test Print answers Retry (the caller then makes it a test print) and Cancel
	/// stops the print. The caller reads DoNotRemindCB afterwards.
	/// </summary>
	public class PostageConfirmationForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.PictureBox IconPB;
		private System.Windows.Forms.Label Line1Label;
		private System.Windows.Forms.Label AmountLabel;
		private System.Windows.Forms.Label Line2Label;
		private System.Windows.Forms.Label DetailLabel;
		/// <summary>
		/// Public so the caller can read Checked after ShowDialog returns.
		/// </summary>
		public System.Windows.Forms.CheckBox DoNotRemindCB;
		private System.Windows.Forms.Button PrintButton;
		private System.Windows.Forms.Button TestPrintButton;
		private System.Windows.Forms.Button ClButton;
		private System.ComponentModel.Container components = null;

		public PostageConfirmationForm(Icon icon, string line1, string amount, string line2, string detail)
		{
			InitializeComponent();
			// When icon is null, the form keeps its default icon.
			if (icon != null)
				Icon = icon;
			IconPB.Image = SystemIcons.Warning.ToBitmap();
			Line1Label.Text = line1;
			AmountLabel.Text = amount;
			Line2Label.Text = line2;
			DetailLabel.Text = detail;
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
			this.Line1Label = new System.Windows.Forms.Label();
			this.AmountLabel = new System.Windows.Forms.Label();
			this.Line2Label = new System.Windows.Forms.Label();
			this.DetailLabel = new System.Windows.Forms.Label();
			this.DoNotRemindCB = new System.Windows.Forms.CheckBox();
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
			// Line1Label
			// 
			this.Line1Label.AutoSize = true;
			this.Line1Label.Location = new System.Drawing.Point(60, 14);
			this.Line1Label.Name = "Line1Label";
			this.Line1Label.Size = new System.Drawing.Size(0, 13);
			this.Line1Label.TabIndex = 1;
			// 
			// AmountLabel
			// 
			this.AmountLabel.AutoSize = true;
			this.AmountLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.AmountLabel.Location = new System.Drawing.Point(58, 32);
			this.AmountLabel.Name = "AmountLabel";
			this.AmountLabel.Size = new System.Drawing.Size(0, 24);
			this.AmountLabel.TabIndex = 2;
			// 
			// Line2Label
			// 
			this.Line2Label.AutoSize = true;
			this.Line2Label.Location = new System.Drawing.Point(60, 62);
			this.Line2Label.MaximumSize = new System.Drawing.Size(400, 0);
			this.Line2Label.Name = "Line2Label";
			this.Line2Label.Size = new System.Drawing.Size(0, 13);
			this.Line2Label.TabIndex = 3;
			// 
			// DetailLabel
			// 
			this.DetailLabel.Location = new System.Drawing.Point(60, 90);
			this.DetailLabel.Name = "DetailLabel";
			this.DetailLabel.Size = new System.Drawing.Size(400, 13);
			this.DetailLabel.TabIndex = 4;
			// 
			// DoNotRemindCB
			// 
			this.DoNotRemindCB.AutoSize = true;
			this.DoNotRemindCB.Location = new System.Drawing.Point(14, 150);
			this.DoNotRemindCB.Name = "DoNotRemindCB";
			this.DoNotRemindCB.Size = new System.Drawing.Size(139, 17);
			this.DoNotRemindCB.TabIndex = 8;
			this.DoNotRemindCB.Text = "Do not remind me again";
			// 
			// PrintButton
			// 
			this.PrintButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.PrintButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.PrintButton.Location = new System.Drawing.Point(204, 146);
			this.PrintButton.Name = "PrintButton";
			this.PrintButton.Size = new System.Drawing.Size(80, 24);
			this.PrintButton.TabIndex = 5;
			this.PrintButton.Text = "Print";
			// 
			// TestPrintButton
			// 
			this.TestPrintButton.DialogResult = System.Windows.Forms.DialogResult.Retry;
			this.TestPrintButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.TestPrintButton.Location = new System.Drawing.Point(292, 146);
			this.TestPrintButton.Name = "TestPrintButton";
			this.TestPrintButton.Size = new System.Drawing.Size(80, 24);
			this.TestPrintButton.TabIndex = 6;
			this.TestPrintButton.Text = "Test Print";
			// 
			// ClButton
			// 
			this.ClButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.ClButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ClButton.Location = new System.Drawing.Point(380, 146);
			this.ClButton.Name = "ClButton";
			this.ClButton.Size = new System.Drawing.Size(80, 24);
			this.ClButton.TabIndex = 7;
			this.ClButton.Text = "Cancel";
			// 
			// PostageConfirmationForm
			// 
			this.AcceptButton = this.TestPrintButton;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.ClButton;
			this.ClientSize = new System.Drawing.Size(474, 182);
			this.Controls.Add(this.ClButton);
			this.Controls.Add(this.TestPrintButton);
			this.Controls.Add(this.PrintButton);
			this.Controls.Add(this.DoNotRemindCB);
			this.Controls.Add(this.DetailLabel);
			this.Controls.Add(this.Line2Label);
			this.Controls.Add(this.AmountLabel);
			this.Controls.Add(this.Line1Label);
			this.Controls.Add(this.IconPB);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "PostageConfirmationForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Confirm Postage";
			this.Load += new System.EventHandler(this.PostageConfirmationForm_Load);
			((System.ComponentModel.ISupportInitialize)(this.IconPB)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		private void PostageConfirmationForm_Load(object sender, System.EventArgs e)
		{
			// The printer line and the advice wrap at 400 pixels; everything below them moves
			// down to follow.
			DetailLabel.Top = Line2Label.Bottom + 12;
			// The text is measured with word wrap at the label's fixed width of 400, so each
			// wrapped line adds height.
			DetailLabel.Height = TextRenderer.MeasureText(DetailLabel.Text, DetailLabel.Font, new Size(DetailLabel.Width, 0), TextFormatFlags.WordBreak).Height;
			// Example: if DetailLabel.Bottom is 120, the buttons go to 138, the checkbox to 142
			// and the client height becomes 138 + 24 + 12 = 174.
			int top = DetailLabel.Bottom + 18;
			PrintButton.Top = top;
			TestPrintButton.Top = top;
			ClButton.Top = top;
			DoNotRemindCB.Top = top + 4;
			ClientSize = new Size(ClientSize.Width, ClButton.Bottom + 12);
		}
	}
}
