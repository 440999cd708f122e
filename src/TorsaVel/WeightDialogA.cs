/*
 * Asks whether an overweight mailpiece should move to the First-Class letter rate or keep its
 * rate, and beeps as it loads. The constructor adds to the designer's texts after
 * InitializeComponent has set them. The letter button returns OK, and the keep button returns
 * Cancel, as does closing from the title bar.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace TorsaVel
{
	public class WeightDialogA : Form
	{
		[DllImport("User32.dll")]
	    private static extern bool MessageBeep(uint type);

		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.Label MsgLabel;
		private System.Windows.Forms.Label WeightLabel;
		private System.Windows.Forms.Button KeepRateButton;
		public System.Windows.Forms.Button FirstClassLetterButton;

		/// <summary>
		/// Offers the First-Class letter rate for a postcard that weighs too much. The caller
		/// reads only the DialogResult: Cancel keeps the rate, OK takes the letter rate for the
		/// weight.
		/// </summary>
		public WeightDialogA(System.Drawing.Icon icon, string title, string weight, string button1postage, string currentPostage, string msgtext)
		{
		        InitializeComponent();
		        // If the resource image cannot be loaded, the empty catch leaves the button with
		        // text only. The 32x32 copy is a new bitmap, so it stays valid after the source is
		        // disposed.
		        try { using (Bitmap img = new Bitmap(typeof(TorsaVel.MainForm), "popup_envelope.png")) this.FirstClassLetterButton.Image = new Bitmap(img, new Size(32, 32)); } catch {}

		        this.Icon = icon;
		        this.Text = title;
		        // Appended to "Your mailpiece weighs ", so weight includes its unit.
		        this.WeightLabel.Text += weight;
		        // These append, so button1postage "0.73" shows "Use First-Class Letter 0.73".
		        this.FirstClassLetterButton.Text += button1postage;
		        this.KeepRateButton.Text += currentPostage;
		        // AutoSize with a 269-pixel maximum width wraps the message and lets it grow
		        // downward.
		        this.MsgLabel.Text =  msgtext;
		}

		private void WeightDialogA_Load(object sender, System.EventArgs e)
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
		    this.FirstClassLetterButton = new System.Windows.Forms.Button();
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
		    this.WeightLabel.Size = new System.Drawing.Size( 137, 13 );
		    this.WeightLabel.TabIndex = 11;
		    this.WeightLabel.Text = "Your mailpiece weighs ";
		    //
		    // KeepRateButton
		    //
		    this.KeepRateButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
		    this.KeepRateButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
		    this.KeepRateButton.Location = new System.Drawing.Point( 301, 98 );
		    this.KeepRateButton.Margin = new System.Windows.Forms.Padding( 2 );
		    this.KeepRateButton.Name = "KeepRateButton";
		    this.KeepRateButton.Size = new System.Drawing.Size( 274, 28 );
		    this.KeepRateButton.TabIndex = 2;
		    this.KeepRateButton.Text = "Keep Selected Rate";
		    this.KeepRateButton.UseVisualStyleBackColor = true;
		    //
		    // FirstClassLetterButton
		    //
		    this.FirstClassLetterButton.DialogResult = System.Windows.Forms.DialogResult.OK;
		    this.FirstClassLetterButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
		    this.FirstClassLetterButton.Location = new System.Drawing.Point( 301, 41 );
		    this.FirstClassLetterButton.Margin = new System.Windows.Forms.Padding( 2 );
		    this.FirstClassLetterButton.Name = "FirstClassLetterButton";
		    this.FirstClassLetterButton.Size = new System.Drawing.Size( 274, 45 );
		    this.FirstClassLetterButton.TabIndex = 1;
		    this.FirstClassLetterButton.Text = "Use First-Class Letter ";
		    this.FirstClassLetterButton.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
		    this.FirstClassLetterButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
		    this.FirstClassLetterButton.UseVisualStyleBackColor = true;
		    //
		    // WeightDialogA
		    //
		    this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
		    this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		    this.AutoSize = true;
		    this.ClientSize = new System.Drawing.Size( 586, 144 );
		    this.Controls.Add( this.MsgLabel );
		    this.Controls.Add( this.WeightLabel );
		    this.Controls.Add( this.KeepRateButton );
		    this.Controls.Add( this.FirstClassLetterButton );
		    this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
		    this.MaximizeBox = false;
		    this.MinimizeBox = false;
		    this.Name = "WeightDialogA";
		    this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
		    this.Text = "WeightDialogA";
		    this.Load += new System.EventHandler( this.WeightDialogA_Load );
		    this.ResumeLayout( false );
		    this.PerformLayout();
		}
	}
}
