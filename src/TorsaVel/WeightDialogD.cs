/*
 * Offers a modal choice between keeping the current rate and four alternatives, envelope, package
 * or flat-rate envelope, and reports the pick in Result. The constructor builds the controls, adds
 * optional icons from embedded resources, then appends the weight to the heading and a postage
 * string to each caption. An option button stores its number in Result and closes the dialog with
 * OK. The keep button closes with Cancel and leaves Result at 0.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace TorsaVel
{
	public class WeightDialogD : Form
	{
		[DllImport("User32.dll")]
	    private static extern bool MessageBeep(uint type);

		/// <summary>
		/// Each option button wired in InitializeComponent writes its own fixed number here.
		/// </summary>
		public int Result = 0; // no choice
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.Label MsgLabel;
		private System.Windows.Forms.Label WeightLabel;
		private System.Windows.Forms.Button KeepRateButton;
		public System.Windows.Forms.Button FirstClassPackageButton;
		public System.Windows.Forms.Button FirstClassLgEnvButton;
		public System.Windows.Forms.Button PriorityFrEnvButton;
		public System.Windows.Forms.Button ExpressFrEnvButton;
		
		/// <summary>
		/// Each parameter number matches the Result value of the button it labels. button1postage
		/// goes to the large-envelope button (1), button2 to the package button (2), button4 to the
		/// Priority envelope (4) and button5 to the Express envelope (5).
		/// </summary>
		public WeightDialogD(System.Drawing.Icon icon, string title, string weight, string currentPostage, string button1postage, string button2postage, string button4postage, string button5postage, string msgtext)
		{
		         InitializeComponent();
		            try { using (Bitmap img = new Bitmap(typeof(TorsaVel.MainForm), "popup_flat.png")) this.FirstClassLgEnvButton.Image = new Bitmap(img, new Size(32, 32)); } catch {}
					try { using (Bitmap img = new Bitmap(typeof(TorsaVel.MainForm), "popup_package.png")) this.FirstClassPackageButton.Image = new Bitmap(img, new Size(32, 32)); } catch {}
					try { using (Bitmap img = new Bitmap(typeof(TorsaVel.MainForm), "popup_flatrateenvelope_PM.png")) this.PriorityFrEnvButton.Image = new Bitmap(img, new Size(32, 32)); } catch {}
					try { using (Bitmap img = new Bitmap(typeof(TorsaVel.MainForm), "popup_flatrateenvelope_EM.png")) this.ExpressFrEnvButton.Image = new Bitmap(img, new Size(32, 32)); } catch {}
		
		        this.Icon = icon;
		        this.Text = title;
            // The designer text already ends in "weighs " with a trailing space, so passing "14
            // oz" yields "Your mailpiece weighs 14 oz".
            this.WeightLabel.Text += weight;
            this.KeepRateButton.Text += currentPostage;
            this.FirstClassLgEnvButton.Text +=  button1postage;
			this.FirstClassPackageButton.Text +=  button2postage;
			this.PriorityFrEnvButton.Text +=  button4postage;
			this.ExpressFrEnvButton.Text +=  button5postage;
            this.MsgLabel.Text =  msgtext;
		}

		private void FirstClassLgEnvButton_Click(object sender, System.EventArgs e)
		{
			Result = 1;
		}

		private void FirstClassPackageButton_Click(object sender, System.EventArgs e)
		{
			Result = 2;
		}
		
		private void Priority1lbButton_Click(object sender, System.EventArgs e)
		{
			Result = 3;
		}

		private void PriorityFrEnvButton_Click(object sender, System.EventArgs e)
		{
			Result = 4;
		}

		private void ExpressFrEnvButton_Click(object sender, System.EventArgs e)
		{
			Result = 5;
		}
		
		private void WeightDialogD_Load(object sender, System.EventArgs e)
		{
			// Plays a system sound through User32 each time the form loads, before it is first
			// shown.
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
		/// <summary>
		/// MsgLabel has a maximum height of 0, which leaves its height unbounded, so it wraps at
		/// 269 pixels and grows downward from a minimum of 81. It stays left of the button column
		/// at x 298.
		/// </summary>
		private void InitializeComponent()
		{
		    this.MsgLabel = new System.Windows.Forms.Label();
		    this.WeightLabel = new System.Windows.Forms.Label();
		    this.KeepRateButton = new System.Windows.Forms.Button();
		    this.FirstClassPackageButton = new System.Windows.Forms.Button();
		    this.FirstClassLgEnvButton = new System.Windows.Forms.Button();
		    this.PriorityFrEnvButton = new System.Windows.Forms.Button();
		    this.ExpressFrEnvButton = new System.Windows.Forms.Button();
		    this.SuspendLayout();
		    //
		    // MsgLabel
		    //
		    this.MsgLabel.AutoSize = true;
		    this.MsgLabel.Location = new System.Drawing.Point( 14, 48 );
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
		    this.WeightLabel.Location = new System.Drawing.Point( 14, 25 );
		    this.WeightLabel.Margin = new System.Windows.Forms.Padding( 2, 0, 2, 0 );
		    this.WeightLabel.Name = "WeightLabel";
		    this.WeightLabel.Size = new System.Drawing.Size( 137, 13 );
		    this.WeightLabel.TabIndex = 16;
		    this.WeightLabel.Text = "Your mailpiece weighs ";
		    //
		    // KeepRateButton
		    //
		    this.KeepRateButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
		    this.KeepRateButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
		    this.KeepRateButton.Location = new System.Drawing.Point( 298, 229 );
		    this.KeepRateButton.Margin = new System.Windows.Forms.Padding( 2 );
		    this.KeepRateButton.Name = "KeepRateButton";
		    this.KeepRateButton.Size = new System.Drawing.Size( 274, 28 );
		    this.KeepRateButton.TabIndex = 6;
		    this.KeepRateButton.Text = "Keep Selected Rate";
		    this.KeepRateButton.UseVisualStyleBackColor = true;
		    //
		    // FirstClassPackageButton
		    //
		    this.FirstClassPackageButton.DialogResult = System.Windows.Forms.DialogResult.OK;
		    this.FirstClassPackageButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
		    this.FirstClassPackageButton.Location = new System.Drawing.Point( 298, 74 );
		    this.FirstClassPackageButton.Margin = new System.Windows.Forms.Padding( 2 );
		    this.FirstClassPackageButton.Name = "FirstClassPackageButton";
		    this.FirstClassPackageButton.Size = new System.Drawing.Size( 274, 45 );
		    this.FirstClassPackageButton.TabIndex = 2;
		    this.FirstClassPackageButton.Text = "Use First-Class Package Rate";
		    this.FirstClassPackageButton.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
		    this.FirstClassPackageButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
		    this.FirstClassPackageButton.UseVisualStyleBackColor = true;
		    this.FirstClassPackageButton.Click += new System.EventHandler( this.FirstClassPackageButton_Click );
		    //
		    // FirstClassLgEnvButton
		    //
		    this.FirstClassLgEnvButton.DialogResult = System.Windows.Forms.DialogResult.OK;
		    this.FirstClassLgEnvButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
		    this.FirstClassLgEnvButton.Location = new System.Drawing.Point( 298, 25 );
		    this.FirstClassLgEnvButton.Margin = new System.Windows.Forms.Padding( 2 );
		    this.FirstClassLgEnvButton.Name = "FirstClassLgEnvButton";
		    this.FirstClassLgEnvButton.Size = new System.Drawing.Size( 274, 45 );
		    this.FirstClassLgEnvButton.TabIndex = 1;
		    this.FirstClassLgEnvButton.Text = "Use First-Class Large Envelope Rate";
		    this.FirstClassLgEnvButton.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
		    this.FirstClassLgEnvButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
		    this.FirstClassLgEnvButton.UseVisualStyleBackColor = true;
		    this.FirstClassLgEnvButton.Click += new System.EventHandler( this.FirstClassLgEnvButton_Click );
		    //
		    // PriorityFrEnvButton
		    //
		    this.PriorityFrEnvButton.DialogResult = System.Windows.Forms.DialogResult.OK;
		    this.PriorityFrEnvButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
		    this.PriorityFrEnvButton.Location = new System.Drawing.Point( 298, 123 );
		    this.PriorityFrEnvButton.Margin = new System.Windows.Forms.Padding( 2 );
		    this.PriorityFrEnvButton.Name = "PriorityFrEnvButton";
		    this.PriorityFrEnvButton.Size = new System.Drawing.Size( 274, 45 );
		    this.PriorityFrEnvButton.TabIndex = 4;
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
		    this.ExpressFrEnvButton.Location = new System.Drawing.Point( 298, 172 );
		    this.ExpressFrEnvButton.Margin = new System.Windows.Forms.Padding( 2 );
		    this.ExpressFrEnvButton.Name = "ExpressFrEnvButton";
		    this.ExpressFrEnvButton.Size = new System.Drawing.Size( 274, 45 );
		    this.ExpressFrEnvButton.TabIndex = 5;
		    this.ExpressFrEnvButton.Text = "Use Priority Mail Express Flat Rate Envelope";
		    this.ExpressFrEnvButton.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
		    this.ExpressFrEnvButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
		    this.ExpressFrEnvButton.UseVisualStyleBackColor = true;
		    this.ExpressFrEnvButton.Click += new System.EventHandler( this.ExpressFrEnvButton_Click );
		    //
		    // WeightDialogD
		    //
		    this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
		    this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		    this.ClientSize = new System.Drawing.Size( 586, 277 );
		    this.Controls.Add( this.ExpressFrEnvButton );
		    this.Controls.Add( this.PriorityFrEnvButton );
		    this.Controls.Add( this.MsgLabel );
		    this.Controls.Add( this.WeightLabel );
		    this.Controls.Add( this.KeepRateButton );
		    this.Controls.Add( this.FirstClassPackageButton );
		    this.Controls.Add( this.FirstClassLgEnvButton );
		    this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
		    this.MaximizeBox = false;
		    this.MinimizeBox = false;
		    this.Name = "WeightDialogD";
		    this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
		    this.Text = "WeightDialogD";
		    this.Load += new System.EventHandler( this.WeightDialogD_Load );
		    this.ResumeLayout( false );
		    this.PerformLayout();
		}
	}
}
