/*
 * Presents a modal choice between keeping the current rate and switching to one of four flat-rate
 * envelope or box options, and returns the pick in Result. The constructor builds the controls,
 * loads optional icons from embedded resources, replaces the heading with the caller's header and
 * appends postage strings to the captions. Option buttons close with OK after setting Result to 1
 * through 4. The keep button closes with Cancel and leaves Result at 0.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace TorsaVel
{
	public class WeightDialogE : Form
	{
		[DllImport("User32.dll")]
	    private static extern bool MessageBeep(uint type);
		
		public int Result = 0; // no choice
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.Label MsgLabel;
		private System.Windows.Forms.Label WeightLabel;
		private System.Windows.Forms.Button KeepRateButton;
		public System.Windows.Forms.Button PriorityFrBoxButton;
		public System.Windows.Forms.Button PriorityFrEnvButton;
		public System.Windows.Forms.Button ExpressFrEnvButton;
		public System.Windows.Forms.Button PriorityLgFrBoxButton;
		
		public WeightDialogE(System.Drawing.Icon icon, string title, string header, string currentPostage, string button1postage, string button2postage,
			string button3postage, string button4postage, string msgtext)
		{
		        InitializeComponent();
		        // A missing or unreadable resource is swallowed, so the button simply shows text
		        // only; the 32 by 32 copy is kept and the original disposed.
		        try { using (Bitmap img = new Bitmap(typeof(TorsaVel.MainForm), "popup_flatrateenvelope_PM.png")) this.PriorityFrEnvButton.Image = new Bitmap(img, new Size(32, 32)); } catch {}
			         try { using (Bitmap img = new Bitmap(typeof(TorsaVel.MainForm), "popup_flatratebox_PM.png")) this.PriorityFrBoxButton.Image = new Bitmap(img, new Size(32, 32)); } catch {}
			         try { using (Bitmap img = new Bitmap(typeof(TorsaVel.MainForm), "popup_largeflatratebox.png")) this.PriorityLgFrBoxButton.Image = new Bitmap(img, new Size(32, 32)); } catch {}
	  try { using (Bitmap img = new Bitmap(typeof(TorsaVel.MainForm), "popup_flatrateenvelope_EM.png")) this.ExpressFrEnvButton.Image = new Bitmap(img, new Size(32, 32)); } catch {}

		        this.Icon = icon;
            this.Text = title;
            // This caption is replaced rather than appended because the designer leaves
            // WeightLabel empty with zero width. AutoSize then widens it to fit header.
            this.WeightLabel.Text = header;
            this.KeepRateButton.Text += currentPostage;
            // button1postage to button4postage go to the buttons whose clicks give Result 1 to 4.
            // This matches their top-to-bottom order on the form, at y 18, 67, 116 and 165.
            this.PriorityFrEnvButton.Text += button1postage;
			this.PriorityFrBoxButton.Text +=  button2postage;
			this.PriorityLgFrBoxButton.Text +=  button3postage;
			this.ExpressFrEnvButton.Text +=  button4postage;
            this.MsgLabel.Text =  msgtext;
		
		}
		
		private void WeightDialogE_Load(object sender, System.EventArgs e)
		{
			MessageBeep(0x00000040);
		}

		private void PriorityFrEnvButton_Click(object sender, System.EventArgs e)
		{
			Result = 1;
		}

		private void PriorityFrBoxButton_Click(object sender, System.EventArgs e)
		{
			Result = 2;
		}

		private void PriorityLgFrBoxButton_Click(object sender, System.EventArgs e)
		{
			Result = 3;
		}

		private void ExpressFrEnvButton_Click(object sender, System.EventArgs e)
		{
			Result = 4;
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
		    this.PriorityFrBoxButton = new System.Windows.Forms.Button();
		    this.PriorityFrEnvButton = new System.Windows.Forms.Button();
		    this.ExpressFrEnvButton = new System.Windows.Forms.Button();
		    this.PriorityLgFrBoxButton = new System.Windows.Forms.Button();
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
		    this.MsgLabel.TabIndex = 17;
		    //
		    // WeightLabel
		    //
		    this.WeightLabel.AutoSize = true;
		    this.WeightLabel.Font = new System.Drawing.Font( "Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
		    this.WeightLabel.Location = new System.Drawing.Point( 17, 18 );
		    this.WeightLabel.Margin = new System.Windows.Forms.Padding( 2, 0, 2, 0 );
		    this.WeightLabel.Name = "WeightLabel";
		    this.WeightLabel.Size = new System.Drawing.Size( 0, 13 );
		    this.WeightLabel.TabIndex = 16;
		    //
		    // KeepRateButton
		    //
		    this.KeepRateButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
		    this.KeepRateButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
		    this.KeepRateButton.Location = new System.Drawing.Point( 301, 222 );
		    this.KeepRateButton.Margin = new System.Windows.Forms.Padding( 2 );
		    this.KeepRateButton.Name = "KeepRateButton";
		    this.KeepRateButton.Size = new System.Drawing.Size( 274, 28 );
		    this.KeepRateButton.TabIndex = 5;
		    this.KeepRateButton.Text = "Keep Selected Rate";
		    this.KeepRateButton.UseVisualStyleBackColor = true;
		    //
		    // PriorityFrBoxButton
		    //
		    this.PriorityFrBoxButton.DialogResult = System.Windows.Forms.DialogResult.OK;
		    this.PriorityFrBoxButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
		    this.PriorityFrBoxButton.Location = new System.Drawing.Point( 301, 67 );
		    this.PriorityFrBoxButton.Margin = new System.Windows.Forms.Padding( 2 );
		    this.PriorityFrBoxButton.Name = "PriorityFrBoxButton";
		    this.PriorityFrBoxButton.Size = new System.Drawing.Size( 274, 45 );
		    this.PriorityFrBoxButton.TabIndex = 2;
		    this.PriorityFrBoxButton.Text = "Use Priority Mail Medium Flat Rate Box";
		    this.PriorityFrBoxButton.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
		    this.PriorityFrBoxButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
		    this.PriorityFrBoxButton.UseVisualStyleBackColor = true;
		    this.PriorityFrBoxButton.Click += new System.EventHandler( this.PriorityFrBoxButton_Click );
		    //
		    // PriorityFrEnvButton
		    //
		    this.PriorityFrEnvButton.DialogResult = System.Windows.Forms.DialogResult.OK;
		    this.PriorityFrEnvButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
		    this.PriorityFrEnvButton.Location = new System.Drawing.Point( 301, 18 );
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
		    // ExpressFrEnvButton
		    //
		    this.ExpressFrEnvButton.DialogResult = System.Windows.Forms.DialogResult.OK;
		    this.ExpressFrEnvButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
		    this.ExpressFrEnvButton.Location = new System.Drawing.Point( 301, 165 );
		    this.ExpressFrEnvButton.Margin = new System.Windows.Forms.Padding( 2 );
		    this.ExpressFrEnvButton.Name = "ExpressFrEnvButton";
		    this.ExpressFrEnvButton.Size = new System.Drawing.Size( 274, 45 );
		    this.ExpressFrEnvButton.TabIndex = 4;
		    this.ExpressFrEnvButton.Text = "Use Priority Mail Express Flat Rate Envelope";
		    this.ExpressFrEnvButton.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
		    this.ExpressFrEnvButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
		    this.ExpressFrEnvButton.UseVisualStyleBackColor = true;
		    this.ExpressFrEnvButton.Click += new System.EventHandler( this.ExpressFrEnvButton_Click );
		    //
		    // PriorityLgFrBoxButton
		    //
		    this.PriorityLgFrBoxButton.DialogResult = System.Windows.Forms.DialogResult.OK;
		    this.PriorityLgFrBoxButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
		    this.PriorityLgFrBoxButton.Location = new System.Drawing.Point( 301, 116 );
		    this.PriorityLgFrBoxButton.Margin = new System.Windows.Forms.Padding( 2 );
		    this.PriorityLgFrBoxButton.Name = "PriorityLgFrBoxButton";
		    this.PriorityLgFrBoxButton.Size = new System.Drawing.Size( 274, 45 );
		    this.PriorityLgFrBoxButton.TabIndex = 3;
		    this.PriorityLgFrBoxButton.Text = "Use Priority Mail Large Flat Rate Box";
		    this.PriorityLgFrBoxButton.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
		    this.PriorityLgFrBoxButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
		    this.PriorityLgFrBoxButton.UseVisualStyleBackColor = true;
		    this.PriorityLgFrBoxButton.Click += new System.EventHandler( this.PriorityLgFrBoxButton_Click );
		    //
		    // WeightDialogE
		    //
		    this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
		    this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		    this.ClientSize = new System.Drawing.Size( 586, 269 );
		    this.Controls.Add( this.MsgLabel );
		    this.Controls.Add( this.WeightLabel );
		    this.Controls.Add( this.KeepRateButton );
		    this.Controls.Add( this.ExpressFrEnvButton );
		    this.Controls.Add( this.PriorityLgFrBoxButton );
		    this.Controls.Add( this.PriorityFrBoxButton );
		    this.Controls.Add( this.PriorityFrEnvButton );
		    this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
		    this.MaximizeBox = false;
		    this.MinimizeBox = false;
		    this.Name = "WeightDialogE";
		    this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
		    this.Text = "WeightDialogE";
		    this.Load += new System.EventHandler( this.WeightDialogE_Load );
		    this.ResumeLayout( false );
		    this.PerformLayout();
		}
	}
}
