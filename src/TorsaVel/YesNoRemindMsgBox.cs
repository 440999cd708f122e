/*
 * Shows a Yes/No question with a "Do not ask me again" box. Whether that box was ticked is stored
 * under the current user's registry, as a value named by the caller. The constructor opens or
 * creates the reminders key and keeps it open in a field. Load widens and heightens the form to
 * fit the message. Closing writes the checkbox state whichever way the dialog is dismissed, and
 * Dispose then closes the key.
 */
namespace TorsaVel
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using Microsoft.Win32;

	public class YesNoRemindMsgBox : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label MessageLabel;
		private System.Windows.Forms.CheckBox DoNotRemindCB;
		/// <summary>
		/// The name of the registry value written on close. Different callers keep separate
		/// remember-choice flags under the same key.
		/// </summary>
		private string RegSubKey; // Registry subkey

		// Local registry key object
		private RegistryKey rk;
		private RegistryKey sk;
		private System.Windows.Forms.Button YesButton;
		private System.Windows.Forms.Button NoButton;
        private System.Windows.Forms.PictureBox pictureBox1;
		private System.ComponentModel.Container components = null;
		
		public YesNoRemindMsgBox(Icon icon,
								string messagetext,
								string captiontext,
								string regsubkey)
		{
			InitializeComponent();
            if(icon != null)
			    Icon = icon;
			
			// Get the Win registry key (HKEY_CURRENT_USER)
			rk = Registry.CurrentUser;
			// Create or open the reminders subkey
            sk = rk.CreateSubKey("Software\\Quatalix\\InstaPostage\\Reminders");

            Bitmap myimage = new System.Drawing.Bitmap(typeof(MainForm), "QuestionMark.png");
            pictureBox1.Image = myimage;

			// Set the msgbox caption, message content, subkey
			this.Text = captiontext;
            // The trailing spaces widen the auto-sized label. Load uses that width to size the
            // form.
            this.MessageLabel.Text = messagetext + "    ";
			RegSubKey = regsubkey;

		}
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
                sk.Close();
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
            this.YesButton = new System.Windows.Forms.Button();
            this.MessageLabel = new System.Windows.Forms.Label();
            this.DoNotRemindCB = new System.Windows.Forms.CheckBox();
            this.NoButton = new System.Windows.Forms.Button();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // YesButton
            // 
            this.YesButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.YesButton.DialogResult = System.Windows.Forms.DialogResult.Yes;
            this.YesButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.YesButton.Location = new System.Drawing.Point(125, 72);
            this.YesButton.Name = "YesButton";
            this.YesButton.Size = new System.Drawing.Size(67, 25);
            this.YesButton.TabIndex = 1;
            this.YesButton.Text = "Yes";
            this.YesButton.Click += new System.EventHandler(this.OKButton_Click);
            // 
            // MessageLabel
            // 
            this.MessageLabel.AutoSize = true;
            this.MessageLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.MessageLabel.Location = new System.Drawing.Point(70, 30);
            this.MessageLabel.Name = "MessageLabel";
            this.MessageLabel.Size = new System.Drawing.Size(0, 15);
            this.MessageLabel.TabIndex = 2;
            this.MessageLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.MessageLabel.AutoSizeChanged += new System.EventHandler(this.MessageLabel_AutoSizeChanged);
            this.MessageLabel.SizeChanged += new System.EventHandler(this.MessageLabel_SizeChanged);
            // 
            // DoNotRemindCB
            // 
            this.DoNotRemindCB.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.DoNotRemindCB.AutoSize = true;
            this.DoNotRemindCB.Location = new System.Drawing.Point(13, 103);
            this.DoNotRemindCB.Name = "DoNotRemindCB";
            this.DoNotRemindCB.Size = new System.Drawing.Size(124, 17);
            this.DoNotRemindCB.TabIndex = 3;
            this.DoNotRemindCB.Text = "Do not ask me again";
            // 
            // NoButton
            // 
            this.NoButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.NoButton.DialogResult = System.Windows.Forms.DialogResult.No;
            this.NoButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.NoButton.Location = new System.Drawing.Point(208, 72);
            this.NoButton.Name = "NoButton";
            this.NoButton.Size = new System.Drawing.Size(67, 25);
            this.NoButton.TabIndex = 2;
            this.NoButton.Text = "No";
            this.NoButton.Click += new System.EventHandler(this.NoButton_Click);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Location = new System.Drawing.Point(13, 21);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(48, 40);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBox1.TabIndex = 5;
            this.pictureBox1.TabStop = false;
            // 
            // YesNoRemindMsgBox
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.AutoSize = true;
            this.ClientSize = new System.Drawing.Size(400, 125);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.DoNotRemindCB);
            this.Controls.Add(this.YesButton);
            this.Controls.Add(this.MessageLabel);
            this.Controls.Add(this.NoButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "YesNoRemindMsgBox";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Load += new System.EventHandler(this.YesNoRemindMsgBox_Load);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.YesNoRemindMsgBox_Closing);
            this.Resize += new System.EventHandler(this.YesNoRemindMsgBox_Resize);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

		private void MessageLabel_AutoSizeChanged(object sender, System.EventArgs e)
		{

		}

		private void OKButton_Click(object sender, System.EventArgs e)
		{
		
			this.Close();

		}

		private void YesNoRemindMsgBox_Resize(object sender, System.EventArgs e)
		{
			
		}

		private void MessageLabel_SizeChanged(object sender, System.EventArgs e)
		{
		
		}

		private void NoButton_Click(object sender, System.EventArgs e)
		{
		
		}

		/// <summary>
		/// Runs for Yes, No and the title-bar close alike, so the checkbox is always saved. Any
		/// registry error is ignored so the dialog can still close.
		/// </summary>
		private void YesNoRemindMsgBox_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			try {
				sk.SetValue(RegSubKey, DoNotRemindCB.Checked);
			} catch {;}

		}

		/// <summary>
		/// Example: a 350-wide label forces the width to 450. With a 400-wide client and 67-wide
		/// buttons, 67/6 is 11, so Yes sits at 200-67-11=122 and No at 211. If the label ends at 90
		/// and Yes starts at 72, the form grows by 90-72+20=38. The bottom-anchored buttons move
		/// down with it.
		/// </summary>
		private void YesNoRemindMsgBox_Load(object sender, System.EventArgs e)
		{
			// Check form width against message label's
			if(this.Width < (MessageLabel.Width+100))
				this.Width = MessageLabel.Width+100;
			// Put Yes & No buttons in the middle
			YesButton.Left = (ClientSize.Width / 2) - YesButton.Width - (NoButton.Width/6);
			NoButton.Left = (ClientSize.Width / 2) + (NoButton.Width/6);
			// Check if label is beyond sloppy boundaries
			if(MessageLabel.Bottom - YesButton.Top + 20 > 0)
				// Adjust the form height
				this.Height += (MessageLabel.Bottom - YesButton.Top + 20);
			
		}

	}
}
