using System;
using System.Drawing;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;

namespace TorsaVel
{
	/// <summary>
	/// "Make Your Own...": the user types the stamp value. The rate handed in (a copy of the last
	/// one used) keeps its mail service and shape; OK gives it the typed value as a user-defined
	/// rate, which a ZIP code no longer re-prices.
	/// </summary>
	public class CustomPostageForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label InfoLabel;
		private System.Windows.Forms.Label DollarLabel;
		private System.Windows.Forms.TextBox PostageValueTB;
		private System.Windows.Forms.Label RuleLabel;
		private System.Windows.Forms.Button OkButton;
		private System.Windows.Forms.Button ClButton;
		private MainForm MF;
		private PostageRate postageRate = new PostageRate(MailService.Postcard, Shape.Card, 0, "Make Your Own...", 0.00m, true);
		private System.ComponentModel.Container components = null;

		public CustomPostageForm(MainForm mf)
		{
			InitializeComponent();
			MF = mf;
			this.Icon = MF.Icon;
			this.Text = MF.AppTitle;
		}

		/// <summary>
		/// Setting it shows its value (when above zero) in the box; after OK it holds the typed
		/// value.
		/// </summary>
		public PostageRate PostageRate
		{
			get { return postageRate; }
			set
			{
				postageRate = value;
				PostageValueTB.Text = (value.Rate > 0) ? value.Rate.ToString((value.Rate % 0.01m > 0) ? "0.000" : "0.00") : "";
			}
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
			this.InfoLabel = new System.Windows.Forms.Label();
			this.DollarLabel = new System.Windows.Forms.Label();
			this.PostageValueTB = new System.Windows.Forms.TextBox();
			this.RuleLabel = new System.Windows.Forms.Label();
			this.OkButton = new System.Windows.Forms.Button();
			this.ClButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// InfoLabel
			// 
			this.InfoLabel.AutoSize = true;
			this.InfoLabel.Location = new System.Drawing.Point(14, 16);
			this.InfoLabel.Name = "InfoLabel";
			this.InfoLabel.Size = new System.Drawing.Size(193, 13);
			this.InfoLabel.TabIndex = 0;
			this.InfoLabel.Text = "Enter the postage value for your stamp:";
			// 
			// DollarLabel
			// 
			this.DollarLabel.AutoSize = true;
			this.DollarLabel.Location = new System.Drawing.Point(14, 43);
			this.DollarLabel.Name = "DollarLabel";
			this.DollarLabel.Size = new System.Drawing.Size(13, 13);
			this.DollarLabel.TabIndex = 1;
			this.DollarLabel.Text = "$";
			// 
			// PostageValueTB
			// 
			this.PostageValueTB.Location = new System.Drawing.Point(30, 40);
			this.PostageValueTB.Name = "PostageValueTB";
			this.PostageValueTB.Size = new System.Drawing.Size(80, 20);
			this.PostageValueTB.TabIndex = 2;
			this.PostageValueTB.TextChanged += new System.EventHandler(this.PostageValueTB_TextChanged);
			// 
			// RuleLabel
			// 
			this.RuleLabel.AutoSize = true;
			this.RuleLabel.ForeColor = System.Drawing.SystemColors.GrayText;
			this.RuleLabel.Location = new System.Drawing.Point(14, 68);
			this.RuleLabel.Name = "RuleLabel";
			this.RuleLabel.Size = new System.Drawing.Size(250, 13);
			this.RuleLabel.TabIndex = 3;
			this.RuleLabel.Text = "More than $0.00, in cents or tenths of a cent.";
			// 
			// OkButton
			// 
			this.OkButton.Enabled = false;
			this.OkButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.OkButton.Location = new System.Drawing.Point(128, 96);
			this.OkButton.Name = "OkButton";
			this.OkButton.Size = new System.Drawing.Size(66, 24);
			this.OkButton.TabIndex = 4;
			this.OkButton.Text = "OK";
			this.OkButton.Click += new System.EventHandler(this.OkButton_Click);
			// 
			// ClButton
			// 
			this.ClButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.ClButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ClButton.Location = new System.Drawing.Point(204, 96);
			this.ClButton.Name = "ClButton";
			this.ClButton.Size = new System.Drawing.Size(66, 24);
			this.ClButton.TabIndex = 5;
			this.ClButton.Text = "Cancel";
			// 
			// CustomPostageForm
			// 
			this.AcceptButton = this.OkButton;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.ClButton;
			this.ClientSize = new System.Drawing.Size(284, 132);
			this.Controls.Add(this.ClButton);
			this.Controls.Add(this.OkButton);
			this.Controls.Add(this.RuleLabel);
			this.Controls.Add(this.PostageValueTB);
			this.Controls.Add(this.DollarLabel);
			this.Controls.Add(this.InfoLabel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "CustomPostageForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		/// <summary>
		/// A value is accepted when it is above zero and has no more than three decimals: the stamp
		/// draws the cents and one tenth-of-a-cent digit, and would round anything finer.
		/// </summary>
		private bool ReadValue(out decimal value)
		{
			return decimal.TryParse(PostageValueTB.Text.Trim(), NumberStyles.Currency, CultureInfo.CurrentCulture, out value)
				&& value > 0 && decimal.Round(value, 3) == value;
		}

		private void PostageValueTB_TextChanged(object sender, System.EventArgs e)
		{
			decimal value;
			OkButton.Enabled = ReadValue(out value);
		}

		private void OkButton_Click(object sender, System.EventArgs e)
		{
			decimal value;
			if (!ReadValue(out value))
				return;
			// A blank stamp's rate has no mail service; the value then goes out as the
			// "Make Your Own..." entry's own service and shape.
			if (postageRate.MailService == MailService.None)
			{
				postageRate.MailService = MailService.Postcard;
				postageRate.Shape = Shape.Card;
			}
			postageRate.Rate = value;
			postageRate.UserDefinedRate = true;
			DialogResult = DialogResult.OK;
		}
	}
}
