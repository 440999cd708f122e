/*
 * Shows a modal window asking which flat-rate option to use, with one button per option plus a
 * button that keeps the current rate. The caller passes in the icon, title, header, message and
 * one postage string per button, and each string is appended to that button's label. The option
 * buttons close the dialog with DialogResult.OK, and their Click handlers record the choice in
 * Result as a number from 1 to 5. The keep-rate button closes with Cancel and leaves Result
 * unchanged.
 */
namespace TorsaVel {
    using System;
    using System.Drawing;
    using System.ComponentModel;
    using System.Windows.Forms;
    using System.Runtime.InteropServices;

    public class WeightDialogF : Form
    {
        /// <summary>
        /// Holds 0 until an option button is clicked, so it stays 0 if the user keeps the rate or
        /// closes the window. Read it only after ShowDialog returns OK.
        /// </summary>
        public int Result;
   
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label MsgLabel;
        private System.Windows.Forms.Label WeightLabel;
        private System.Windows.Forms.Button KeepRateButton;
        public System.Windows.Forms.Button PriorityFrBoxButton;
        public System.Windows.Forms.Button PriorityFrEnvButton;
        public System.Windows.Forms.Button ExpressFrEnvButton;
        public System.Windows.Forms.Button PriorityLgFrBoxButton;
        public System.Windows.Forms.Button PrioritySmFrBoxButton;

        // Beep sound
        [DllImport("user32.dll", EntryPoint = "MessageBeep", CharSet = CharSet.Auto)]
        static extern bool MessageBeep(uint type);

        /// <summary>
        /// The five postage strings map in order to the envelope, medium box, small box, large box
        /// and express envelope buttons. This matches Result values 1 to 5.
        /// </summary>
        public WeightDialogF(Icon icon, string title,
            string header, string currentPostage,
            string button1postage, string button2postage,
            string button3postage, string button4postage,
            string button5postage, string msgtext)
        {
            InitializeComponent();

            // Set button image
            try {
                // Each icon is read from an embedded resource found relative to MainForm's
                // namespace. It is copied at 32x32, and the using block then frees the full-size
                // original. If loading fails, the error is swallowed and the button shows only
                // text.
                using (Image img = new Bitmap(typeof(MainForm), "popup_flatrateenvelope_PM.png"))
                PriorityFrEnvButton.Image = new Bitmap(img, new Size(32, 32));
            } catch { }
            try {
                using (Image img = new Bitmap(typeof(MainForm), "popup_flatratebox_PM.png"))
                PriorityFrBoxButton.Image = new Bitmap(img, new Size(32, 32));
            } catch { }
            try {
                using (Image img = new Bitmap(typeof(MainForm), "popup_smallflatratebox.png"))
                PrioritySmFrBoxButton.Image = new Bitmap(img, new Size(32, 32));
            } catch { }
            try {
                using (Image img = new Bitmap(typeof(MainForm), "popup_largeflatratebox.png"))
                PriorityLgFrBoxButton.Image = new Bitmap(img, new Size(32, 32));
            } catch { }
            try {
                using (Image img = new Bitmap(typeof(MainForm), "popup_flatrateenvelope_EM.png"))
                ExpressFrEnvButton.Image = new Bitmap(img, new Size(32, 32));
            } catch { }

            this.Icon = icon;
            this.Text = title;
            this.WeightLabel.Text = header;

            // Format buttons
            this.KeepRateButton.Text += currentPostage;
            // Appending rather than assigning keeps the designer text, so "Use Priority Mail Flat
            // Rate Envelope" is followed by the passed postage.
            this.PriorityFrEnvButton.Text += button1postage;
            this.PriorityFrBoxButton.Text += button2postage;
            this.PrioritySmFrBoxButton.Text += button3postage;
            this.PriorityLgFrBoxButton.Text += button4postage;
            this.ExpressFrEnvButton.Text += button5postage;

            // Set Popup message
            this.MsgLabel.Text = msgtext;

        }

        private void WeightDialogF_Load(object sender, System.EventArgs e) {
            // Beep!
            MessageBeep(0x00000040);
        }

        private void PriorityFrEnvButton_Click(object sender, System.EventArgs e) {
            // Priority flat rate envelope
            Result = 1;
        }

        private void PriorityFrBoxButton_Click(object sender, System.EventArgs e) {
            // Priority Medium flat rate box
            Result = 2;
        }

        private void PrioritySmFrBoxButton_Click(object sender, System.EventArgs e) {
            // Priority Small flat rate box
            Result = 3;
        }

        private void PriorityLgFrBoxButton_Click(object sender, System.EventArgs e) {
            // Priority Large flat rate box
            Result = 4;
        }

        private void ExpressFrEnvButton_Click(object sender, System.EventArgs e) {
            // Priority Express flat rate envelope
            Result = 5;
        }
        
        protected override void Dispose( bool disposing ) {
            if( disposing ) {
                if (components != null) {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// Every option button has DialogResult set, so a click closes the modal form with no code
        /// needed. The Click handlers that set Result run before ShowDialog returns.
        /// </summary>
        private void InitializeComponent() {
            this.MsgLabel = new System.Windows.Forms.Label();
            this.WeightLabel = new System.Windows.Forms.Label();
            this.KeepRateButton = new System.Windows.Forms.Button();
            this.PriorityFrBoxButton = new System.Windows.Forms.Button();
            this.PriorityFrEnvButton = new System.Windows.Forms.Button();
            this.ExpressFrEnvButton = new System.Windows.Forms.Button();
            this.PriorityLgFrBoxButton = new System.Windows.Forms.Button();
            this.PrioritySmFrBoxButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // MsgLabel
            // 
            this.MsgLabel.AutoSize = true;
            this.MsgLabel.Location = new System.Drawing.Point(17, 41);
            this.MsgLabel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 20);
            this.MsgLabel.MaximumSize = new System.Drawing.Size(269, 0);
            this.MsgLabel.MinimumSize = new System.Drawing.Size(269, 81);
            this.MsgLabel.Name = "MsgLabel";
            this.MsgLabel.Size = new System.Drawing.Size(269, 81);
            this.MsgLabel.TabIndex = 17;
            // 
            // WeightLabel
            // 
            this.WeightLabel.AutoSize = true;
            this.WeightLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.WeightLabel.Location = new System.Drawing.Point(17, 18);
            this.WeightLabel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.WeightLabel.Name = "WeightLabel";
            this.WeightLabel.Size = new System.Drawing.Size(0, 13);
            this.WeightLabel.TabIndex = 16;
            // 
            // KeepRateButton
            // 
            this.KeepRateButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.KeepRateButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.KeepRateButton.Location = new System.Drawing.Point(301, 271);
            this.KeepRateButton.Margin = new System.Windows.Forms.Padding(2);
            this.KeepRateButton.Name = "KeepRateButton";
            this.KeepRateButton.Size = new System.Drawing.Size(274, 28);
            this.KeepRateButton.TabIndex = 6;
            this.KeepRateButton.Text = "Keep Selected Rate";
            this.KeepRateButton.UseVisualStyleBackColor = true;
            // 
            // PriorityFrBoxButton
            // 
            this.PriorityFrBoxButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.PriorityFrBoxButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.PriorityFrBoxButton.Location = new System.Drawing.Point(301, 67);
            this.PriorityFrBoxButton.Margin = new System.Windows.Forms.Padding(2);
            this.PriorityFrBoxButton.Name = "PriorityFrBoxButton";
            this.PriorityFrBoxButton.Size = new System.Drawing.Size(274, 45);
            this.PriorityFrBoxButton.TabIndex = 2;
            this.PriorityFrBoxButton.Text = "Use Priority Mail Medium Flat Rate Box";
            this.PriorityFrBoxButton.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.PriorityFrBoxButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.PriorityFrBoxButton.UseVisualStyleBackColor = true;
            this.PriorityFrBoxButton.Click += new System.EventHandler(this.PriorityFrBoxButton_Click);
            // 
            // PriorityFrEnvButton
            // 
            this.PriorityFrEnvButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.PriorityFrEnvButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.PriorityFrEnvButton.Location = new System.Drawing.Point(301, 18);
            this.PriorityFrEnvButton.Margin = new System.Windows.Forms.Padding(2);
            this.PriorityFrEnvButton.Name = "PriorityFrEnvButton";
            this.PriorityFrEnvButton.Size = new System.Drawing.Size(274, 45);
            this.PriorityFrEnvButton.TabIndex = 1;
            this.PriorityFrEnvButton.Text = "Use Priority Mail Flat Rate Envelope";
            this.PriorityFrEnvButton.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.PriorityFrEnvButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.PriorityFrEnvButton.UseVisualStyleBackColor = true;
            this.PriorityFrEnvButton.Click += new System.EventHandler(this.PriorityFrEnvButton_Click);
            // 
            // ExpressFrEnvButton
            // 
            this.ExpressFrEnvButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.ExpressFrEnvButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.ExpressFrEnvButton.Location = new System.Drawing.Point(301, 214);
            this.ExpressFrEnvButton.Margin = new System.Windows.Forms.Padding(2);
            this.ExpressFrEnvButton.Name = "ExpressFrEnvButton";
            this.ExpressFrEnvButton.Size = new System.Drawing.Size(274, 45);
            this.ExpressFrEnvButton.TabIndex = 5;
            this.ExpressFrEnvButton.Text = "Use Priority Mail Express Flat Rate Envelope";
            this.ExpressFrEnvButton.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.ExpressFrEnvButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.ExpressFrEnvButton.UseVisualStyleBackColor = true;
            this.ExpressFrEnvButton.Click += new System.EventHandler(this.ExpressFrEnvButton_Click);
            // 
            // PriorityLgFrBoxButton
            // 
            this.PriorityLgFrBoxButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.PriorityLgFrBoxButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.PriorityLgFrBoxButton.Location = new System.Drawing.Point(301, 165);
            this.PriorityLgFrBoxButton.Margin = new System.Windows.Forms.Padding(2);
            this.PriorityLgFrBoxButton.Name = "PriorityLgFrBoxButton";
            this.PriorityLgFrBoxButton.Size = new System.Drawing.Size(274, 45);
            this.PriorityLgFrBoxButton.TabIndex = 4;
            this.PriorityLgFrBoxButton.Text = "Use Priority Mail Large Flat Rate Box";
            this.PriorityLgFrBoxButton.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.PriorityLgFrBoxButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.PriorityLgFrBoxButton.UseVisualStyleBackColor = true;
            this.PriorityLgFrBoxButton.Click += new System.EventHandler(this.PriorityLgFrBoxButton_Click);
            // 
            // PrioritySmFrBoxButton
            // 
            this.PrioritySmFrBoxButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.PrioritySmFrBoxButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.PrioritySmFrBoxButton.Location = new System.Drawing.Point(301, 116);
            this.PrioritySmFrBoxButton.Margin = new System.Windows.Forms.Padding(2);
            this.PrioritySmFrBoxButton.Name = "PrioritySmFrBoxButton";
            this.PrioritySmFrBoxButton.Size = new System.Drawing.Size(274, 45);
            this.PrioritySmFrBoxButton.TabIndex = 3;
            this.PrioritySmFrBoxButton.Text = "Use Priority Mail Small Flat Rate Box";
            this.PrioritySmFrBoxButton.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.PrioritySmFrBoxButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.PrioritySmFrBoxButton.UseVisualStyleBackColor = true;
            this.PrioritySmFrBoxButton.Click += new System.EventHandler(this.PrioritySmFrBoxButton_Click);
            // 
            // WeightDialogF
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(586, 313);
            this.Controls.Add(this.MsgLabel);
            this.Controls.Add(this.WeightLabel);
            this.Controls.Add(this.KeepRateButton);
            this.Controls.Add(this.ExpressFrEnvButton);
            this.Controls.Add(this.PrioritySmFrBoxButton);
            this.Controls.Add(this.PriorityLgFrBoxButton);
            this.Controls.Add(this.PriorityFrBoxButton);
            this.Controls.Add(this.PriorityFrEnvButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "WeightDialogF";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "WeightDialogF";
            this.Load += new System.EventHandler(this.WeightDialogF_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
