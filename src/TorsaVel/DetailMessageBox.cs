/*
 * Lays the dialog out when it loads instead of in the designer. The message label is sized to its
 * wrapped text, then PlaceButtons stacks the buttons and the detail box beneath it and sets the
 * form height. Details flips the box's visibility and reruns that placement, and the width never
 * changes.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace SYLATRO.Utilities
{
	/// <summary>
	/// An error message box. The Details button shows or hides the technical text (usually the
	/// exception message) under the message; it starts hidden.
	/// </summary>
	public class DetailMessageBox : System.Windows.Forms.Form
	{
		private System.Windows.Forms.PictureBox IconPB;
		private System.Windows.Forms.Label MessageLabel;
		private System.Windows.Forms.Button OkButton;
		private System.Windows.Forms.Button DetailsButton;
		private System.Windows.Forms.TextBox DetailTB;
		private System.ComponentModel.Container components = null;

		public DetailMessageBox(string message, string detail, string caption, Icon icon)
		{
			InitializeComponent();
			// A null icon keeps the form's default icon. The picture box always shows the
			// exclamation icon, whatever is passed.
			if (icon != null)
				Icon = icon;
			IconPB.Image = SystemIcons.Exclamation.ToBitmap();
			Text = caption;
			MessageLabel.Text = message;
			DetailTB.Text = detail;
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
			this.OkButton = new System.Windows.Forms.Button();
			this.DetailsButton = new System.Windows.Forms.Button();
			this.DetailTB = new System.Windows.Forms.TextBox();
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
			this.MessageLabel.Location = new System.Drawing.Point(60, 18);
			this.MessageLabel.Name = "MessageLabel";
			this.MessageLabel.Size = new System.Drawing.Size(330, 13);
			this.MessageLabel.TabIndex = 1;
			// 
			// OkButton
			// 
			this.OkButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.OkButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.OkButton.Location = new System.Drawing.Point(236, 60);
			this.OkButton.Name = "OkButton";
			this.OkButton.Size = new System.Drawing.Size(75, 24);
			this.OkButton.TabIndex = 2;
			this.OkButton.Text = "OK";
			// 
			// DetailsButton
			// 
			this.DetailsButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.DetailsButton.Location = new System.Drawing.Point(317, 60);
			this.DetailsButton.Name = "DetailsButton";
			this.DetailsButton.Size = new System.Drawing.Size(75, 24);
			this.DetailsButton.TabIndex = 3;
			this.DetailsButton.Text = "Details >>";
			this.DetailsButton.Click += new System.EventHandler(this.DetailsButton_Click);
			// 
			// DetailTB
			// 
			this.DetailTB.Location = new System.Drawing.Point(14, 94);
			this.DetailTB.Multiline = true;
			this.DetailTB.Name = "DetailTB";
			this.DetailTB.ReadOnly = true;
			this.DetailTB.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.DetailTB.Size = new System.Drawing.Size(378, 110);
			this.DetailTB.TabIndex = 4;
			this.DetailTB.Visible = false;
			// 
			// DetailMessageBox
			// 
			this.AcceptButton = this.OkButton;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.OkButton;
			this.ClientSize = new System.Drawing.Size(406, 96);
			this.Controls.Add(this.DetailTB);
			this.Controls.Add(this.DetailsButton);
			this.Controls.Add(this.OkButton);
			this.Controls.Add(this.MessageLabel);
			this.Controls.Add(this.IconPB);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DetailMessageBox";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Load += new System.EventHandler(this.DetailMessageBox_Load);
			((System.ComponentModel.ISupportInitialize)(this.IconPB)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		private void DetailMessageBox_Load(object sender, System.EventArgs e)
		{
			// A height of 0 with WordBreak measures the text wrapped at the label's width. This
			// must run before PlaceButtons, which reads the label's bottom.
			MessageLabel.Height = TextRenderer.MeasureText(MessageLabel.Text, MessageLabel.Font, new Size(MessageLabel.Width, 0), TextFormatFlags.WordBreak).Height;
			PlaceButtons();
		}

		private void DetailsButton_Click(object sender, System.EventArgs e)
		{
			DetailTB.Visible = !DetailTB.Visible;
			DetailsButton.Text = DetailTB.Visible ? "<< Details" : "Details >>";
			PlaceButtons();
		}

		/// <summary>
		/// The buttons go under the message (as tall as it wraps at 330 pixels), the details under
		/// them, and the form ends below whichever is the last one shown.
		/// </summary>
		private void PlaceButtons()
		{
			OkButton.Top = Math.Max(MessageLabel.Bottom, IconPB.Bottom) + 14;
			DetailsButton.Top = OkButton.Top;
			DetailTB.Top = OkButton.Bottom + 10;
			// Example: a label 39 pixels tall ends at 57, below the icon's 46, so the buttons sit
			// at 71 and end at 95. Hidden details then give a client height of 107, and shown ones
			// (top 105, 110 tall) give 227.
			ClientSize = new Size(ClientSize.Width, (DetailTB.Visible ? DetailTB.Bottom : OkButton.Bottom) + 12);
		}
	}
}
