/*
 * Asks the user whether to keep the current postage rate or switch to one of two flat-rate
 * envelope options, and reports the choice in Result. The constructor builds the controls, adds
 * optional icons from embedded resources, then appends the given postage strings to the button
 * captions. Callers read Result once ShowDialog returns.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace TorsaVel
{
	public class WeightDialogC : Form
	{
		[DllImport("User32.dll")]
	    private static extern bool MessageBeep(uint type);

		/// <summary>
		/// Only the two option handlers write this, so it stays 0 when the keep button or the
		/// window close ends the dialog.
		/// </summary>
		public int Result = 0; // no choice
		
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.Label MsgLabel;
		private System.Windows.Forms.Label WeightLabel;
		private System.Windows.Forms.Button KeepRateButton;
		public System.Windows.Forms.Button ExpressFrEnvButton;
		public System.Windows.Forms.Button PriorityFrEnvButton;
		
		
		public WeightDialogC(System.Drawing.Icon icon, string title, string currentPostage, string button1postage, string button2postage, string msgtext)
		{
		    
		    
		         InitializeComponent();
		        // Each icon is a manifest resource beside MainForm, scaled to 32 by 32. The using
		        // block disposes the full-size original, and any load failure leaves the button
		        // without an image.
		        try { using (Bitmap img = new Bitmap(typeof(TorsaVel.MainForm), "popup_flatrateenvelope_PM.png")) this.PriorityFrEnvButton.Image = new Bitmap(img, new Size(32, 32)); } catch {}
	  try { using (Bitmap img = new Bitmap(typeof(TorsaVel.MainForm), "popup_flatrateenvelope_EM.png")) this.ExpressFrEnvButton.Image = new Bitmap(img, new Size(32, 32)); } catch {}

		        this.Icon = icon;
            this.Text = title;
           
            // These lines append, so the designer caption stays as a prefix and this must run
            // after InitializeComponent; button1postage labels the button whose click gives Result
            // 1.
            this.PriorityFrEnvButton.Text += button1postage;
            this.ExpressFrEnvButton.Text += button2postage; 
            this.MsgLabel.Text =  msgtext;
            this.KeepRateButton.Text += currentPostage;
		
		}

		private void PriorityFrEnvButton_Click(object sender, System.EventArgs e)
		{
			Result = 1;
		}

		private void ExpressFrEnvButton_Click(object sender, System.EventArgs e)
		{
			Result = 2;
		}

		private void WeightDialogC_Load(object sender, System.EventArgs e)
		{
			MessageBeep(0x00000040);
		}
		
		
		
		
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
		private void InitializeComponent()
		{
		    this.MsgLabel = new System.Windows.Forms.Label();
		    this.WeightLabel = new System.Windows.Forms.Label();
		    this.KeepRateButton = new System.Windows.Forms.Button();
		    this.ExpressFrEnvButton = new System.Windows.Forms.Button();
		    this.PriorityFrEnvButton = new System.Windows.Forms.Button();
		    this.SuspendLayout();
		    //
		    // MsgLabel
		    //
		    this.MsgLabel.AutoSize = true;
		    this.MsgLabel.Location = new System.Drawing.Point( 17, 41 );
		    this.MsgLabel.Margin = new System.Windows.Forms.Padding( 2, 0, 2, 20 );
		    this.MsgLabel.MaximumSize = new System.Drawing.Size( 269, 0 );
		    this.MsgLabel.MinimumSize = new System.Drawing.Size( 269, 81 );
		    this.MsgLabel.Name = "MsgLabel";
		    this.MsgLabel.Size = new System.Drawing.Size( 269, 81 );
		    this.MsgLabel.TabIndex = 12;
		    //
		    // WeightLabel
		    //
		    this.WeightLabel.AutoSize = true;
		    this.WeightLabel.Font = new System.Drawing.Font( "Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
		    this.WeightLabel.Location = new System.Drawing.Point( 17, 18 );
		    this.WeightLabel.Margin = new System.Windows.Forms.Padding( 2, 0, 2, 0 );
		    this.WeightLabel.Name = "WeightLabel";
		    this.WeightLabel.Size = new System.Drawing.Size( 201, 13 );
		    this.WeightLabel.TabIndex = 11;
		    this.WeightLabel.Text = "Your mailpiece weighs over 13 oz.";
		    //
		    // KeepRateButton
		    //
		    this.KeepRateButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
		    this.KeepRateButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
		    this.KeepRateButton.Location = new System.Drawing.Point( 301, 147 );
		    this.KeepRateButton.Margin = new System.Windows.Forms.Padding( 2 );
		    this.KeepRateButton.Name = "KeepRateButton";
		    this.KeepRateButton.Size = new System.Drawing.Size( 274, 28 );
		    this.KeepRateButton.TabIndex = 3;
		    this.KeepRateButton.Text = "Keep Selected Rate";
		    this.KeepRateButton.UseVisualStyleBackColor = true;
		    //
		    // ExpressFrEnvButton
		    //
		    this.ExpressFrEnvButton.DialogResult = System.Windows.Forms.DialogResult.OK;
		    this.ExpressFrEnvButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
		    this.ExpressFrEnvButton.Location = new System.Drawing.Point( 301, 90 );
		    this.ExpressFrEnvButton.Margin = new System.Windows.Forms.Padding( 2 );
		    this.ExpressFrEnvButton.Name = "ExpressFrEnvButton";
		    this.ExpressFrEnvButton.Size = new System.Drawing.Size( 274, 45 );
		    this.ExpressFrEnvButton.TabIndex = 2;
		    this.ExpressFrEnvButton.Text = "Use Priority Mail Express Flat Rate Envelope";
		    this.ExpressFrEnvButton.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
		    this.ExpressFrEnvButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
		    this.ExpressFrEnvButton.UseVisualStyleBackColor = true;
		    this.ExpressFrEnvButton.Click += new System.EventHandler( this.ExpressFrEnvButton_Click );
		    //
		    // PriorityFrEnvButton
		    //
		    this.PriorityFrEnvButton.DialogResult = System.Windows.Forms.DialogResult.OK;
		    this.PriorityFrEnvButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
		    this.PriorityFrEnvButton.Location = new System.Drawing.Point( 301, 41 );
		    this.PriorityFrEnvButton.Margin = new System.Windows.Forms.Padding( 2 );
		    this.PriorityFrEnvButton.Name = "PriorityFrEnvButton";
		    this.PriorityFrEnvButton.Size = new System.Drawing.Size( 274, 45 );
		    this.PriorityFrEnvButton.TabIndex = 1;
		    this.PriorityFrEnvButton.Text = "Use Priority Mail Flat Rate Envelope";
		    this.PriorityFrEnvButton.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
		    this.PriorityFrEnvButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
		    this.PriorityFrEnvButton.UseVisualStyleBackColor = true;
		    this.PriorityFrEnvButton.Click += new System.EventHandler( this.PriorityFrEnvButton_Click );
		    //
		    // WeightDialogC
		    //
		    this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
		    this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		    this.AutoSize = true;
		    this.ClientSize = new System.Drawing.Size( 586, 193 );
		    this.Controls.Add( this.MsgLabel );
		    this.Controls.Add( this.WeightLabel );
		    this.Controls.Add( this.KeepRateButton );
		    this.Controls.Add( this.ExpressFrEnvButton );
		    this.Controls.Add( this.PriorityFrEnvButton );
		    this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
		    this.MaximizeBox = false;
		    this.MinimizeBox = false;
		    this.Name = "WeightDialogC";
		    this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
		    this.Text = "WeightDialogC";
		    this.Load += new System.EventHandler( this.WeightDialogC_Load );
		    this.ResumeLayout( false );
		    this.PerformLayout();
		}
	}
}
