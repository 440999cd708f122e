/*
 * Keeps the PrintRequest it is given and, on each OK, replaces it with whatever
 * MainForm.GetPrePrintAuthorization returns, so the status checks always read the latest answer.
 * Cancel closes the form with DialogResult.Cancel.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace TorsaVel
{
	/// <summary>
	/// Opened when the print authorization answers "GetCode". OK sends the same print request
	/// again with the typed activation code; the request then carries the new Status, which the
	/// print code reads. Another "GetCode" keeps the form open for a new code; "Deny" is shown
	/// and closes it. OK stays disabled while the code box is empty.
	/// </summary>
	public class ActivationCodeForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label MessageLabel;
		private System.Windows.Forms.Label CodeLabel;
		private System.Windows.Forms.TextBox ActivationCodeTB;
		private System.Windows.Forms.Button OkButton;
		private System.Windows.Forms.Button ClButton;
		private PrintRequest Request;
		private MainForm MF;
		private System.ComponentModel.Container components = null;

		public ActivationCodeForm(PrintRequest request, MainForm mf)
		{
			InitializeComponent();
			Request = request;
			MF = mf;
			this.Icon = MF.Icon;
			this.Text = MF.AppTitle;
			// A null or empty status message keeps the designer's default prompt.
			if (!string.IsNullOrEmpty(Request.StatusMessage))
				MessageLabel.Text = Request.StatusMessage;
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
			this.CodeLabel = new System.Windows.Forms.Label();
			this.ActivationCodeTB = new System.Windows.Forms.TextBox();
			this.OkButton = new System.Windows.Forms.Button();
			this.ClButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// MessageLabel
			// 
			this.MessageLabel.Location = new System.Drawing.Point(14, 14);
			this.MessageLabel.Name = "MessageLabel";
			this.MessageLabel.Size = new System.Drawing.Size(330, 52);
			this.MessageLabel.TabIndex = 0;
			this.MessageLabel.Text = "An activation code is required to print postage. Please enter your activation code below.";
			// 
			// CodeLabel
			// 
			this.CodeLabel.AutoSize = true;
			this.CodeLabel.Location = new System.Drawing.Point(14, 77);
			this.CodeLabel.Name = "CodeLabel";
			this.CodeLabel.Size = new System.Drawing.Size(85, 13);
			this.CodeLabel.TabIndex = 1;
			this.CodeLabel.Text = "Activation Code:";
			// 
			// ActivationCodeTB
			// 
			this.ActivationCodeTB.Location = new System.Drawing.Point(104, 74);
			this.ActivationCodeTB.Name = "ActivationCodeTB";
			this.ActivationCodeTB.Size = new System.Drawing.Size(160, 20);
			this.ActivationCodeTB.TabIndex = 2;
			this.ActivationCodeTB.TextChanged += new System.EventHandler(this.ActivationCodeTB_TextChanged);
			// 
			// OkButton
			// 
			this.OkButton.Enabled = false;
			this.OkButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.OkButton.Location = new System.Drawing.Point(198, 110);
			this.OkButton.Name = "OkButton";
			this.OkButton.Size = new System.Drawing.Size(66, 24);
			this.OkButton.TabIndex = 3;
			this.OkButton.Text = "OK";
			this.OkButton.Click += new System.EventHandler(this.OkButton_Click);
			// 
			// ClButton
			// 
			this.ClButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.ClButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ClButton.Location = new System.Drawing.Point(278, 110);
			this.ClButton.Name = "ClButton";
			this.ClButton.Size = new System.Drawing.Size(66, 24);
			this.ClButton.TabIndex = 4;
			this.ClButton.Text = "Cancel";
			// 
			// ActivationCodeForm
			// 
			this.AcceptButton = this.OkButton;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.ClButton;
			this.ClientSize = new System.Drawing.Size(358, 146);
			this.Controls.Add(this.ClButton);
			this.Controls.Add(this.OkButton);
			this.Controls.Add(this.ActivationCodeTB);
			this.Controls.Add(this.CodeLabel);
			this.Controls.Add(this.MessageLabel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ActivationCodeForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		private void ActivationCodeTB_TextChanged(object sender, System.EventArgs e)
		{
			// The text is trimmed, so a code of only spaces keeps OK disabled.
			OkButton.Enabled = ActivationCodeTB.Text.Trim().Length > 0;
		}

		private void OkButton_Click(object sender, System.EventArgs e)
		{
			// Checked again so that a blank code is never sent, whatever raised the click.
			if (ActivationCodeTB.Text.Trim().Length == 0)
				return;

			Cursor = Cursors.WaitCursor;
			Request.ActivationCode = ActivationCodeTB.Text.Trim();
			// Waits on the UI thread until the authorization answers, and the request it returns
			// replaces the field.
			Request = MF.GetPrePrintAuthorization(Request);
			Cursor = Cursors.Default;

			// For "GetCode" the warning shows, the code is selected for retyping and the form
			// stays open. For "Deny" the warning shows and the form closes with OK. Any other
			// status closes it with OK and no message.
			if (Request.Status == "GetCode" || Request.Status == "Deny")
			{
				MessageBox.Show(Request.StatusMessage, MF.AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
			if (Request.Status == "GetCode")
			{
				ActivationCodeTB.SelectAll();
				ActivationCodeTB.Focus();
				return;
			}
			DialogResult = DialogResult.OK;
		}
	}
}
