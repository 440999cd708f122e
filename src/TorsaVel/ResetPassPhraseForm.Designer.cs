namespace TorsaVel
{
    partial class ResetPassPhraseForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ResetPassPhraseForm));
            this.SecurityQuestionLBL = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.SecurityQuestionAnswerTB = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.EmailTB = new System.Windows.Forms.TextBox();
            this.SubmitButton = new System.Windows.Forms.Button();
            this.label4 = new System.Windows.Forms.Label();
            this.NewPassPhraseTB = new System.Windows.Forms.TextBox();
            this.CreatePassPhraseButton = new System.Windows.Forms.Button();
            this.CncelButton = new System.Windows.Forms.Button();
            this.NewPassPhraseNotesLBL = new System.Windows.Forms.Label();
            this.VisiblePassPhraseCB = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // SecurityQuestionLBL
            // 
            this.SecurityQuestionLBL.Enabled = false;
            this.SecurityQuestionLBL.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.SecurityQuestionLBL.Location = new System.Drawing.Point(55, 220);
            this.SecurityQuestionLBL.Name = "SecurityQuestionLBL";
            this.SecurityQuestionLBL.Size = new System.Drawing.Size(365, 41);
            this.SecurityQuestionLBL.TabIndex = 0;
            // 
            // label2
            // 
            this.label2.Enabled = false;
            this.label2.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(23, 167);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(431, 47);
            this.label2.TabIndex = 1;
            this.label2.Text = "Please answer your security question and create a new Pass Phrase:";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Enabled = false;
            this.label3.Location = new System.Drawing.Point(98, 276);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(42, 13);
            this.label3.TabIndex = 1;
            this.label3.Text = "Answer";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // SecurityQuestionAnswerTB
            // 
            this.SecurityQuestionAnswerTB.Enabled = false;
            this.SecurityQuestionAnswerTB.Location = new System.Drawing.Point(146, 273);
            this.SecurityQuestionAnswerTB.MaxLength = 50;
            this.SecurityQuestionAnswerTB.Name = "SecurityQuestionAnswerTB";
            this.SecurityQuestionAnswerTB.Size = new System.Drawing.Size(274, 20);
            this.SecurityQuestionAnswerTB.TabIndex = 6;
            this.SecurityQuestionAnswerTB.TextChanged += new System.EventHandler(this.SecurityQuestionAnswerTB_TextChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(23, 45);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(382, 21);
            this.label1.TabIndex = 1;
            this.label1.Text = "What is the email address on file for account 123456?";
            // 
            // EmailTB
            // 
            this.EmailTB.Location = new System.Drawing.Point(146, 78);
            this.EmailTB.MaxLength = 64;
            this.EmailTB.Name = "EmailTB";
            this.EmailTB.Size = new System.Drawing.Size(274, 20);
            this.EmailTB.TabIndex = 2;
            this.EmailTB.TextChanged += new System.EventHandler(this.EmailTB_TextChanged);
            // 
            // SubmitButton
            // 
            this.SubmitButton.Enabled = false;
            this.SubmitButton.Location = new System.Drawing.Point(345, 104);
            this.SubmitButton.Name = "SubmitButton";
            this.SubmitButton.Size = new System.Drawing.Size(75, 23);
            this.SubmitButton.TabIndex = 4;
            this.SubmitButton.Text = "Continue";
            this.SubmitButton.UseVisualStyleBackColor = true;
            this.SubmitButton.Click += new System.EventHandler(this.SubmitButton_Click);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Enabled = false;
            this.label4.Location = new System.Drawing.Point(52, 302);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(91, 13);
            this.label4.TabIndex = 1;
            this.label4.Text = "New Pass Phrase";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // NewPassPhraseTB
            // 
            this.NewPassPhraseTB.Enabled = false;
            this.NewPassPhraseTB.Location = new System.Drawing.Point(146, 299);
            this.NewPassPhraseTB.MaxLength = 64;
            this.NewPassPhraseTB.Name = "NewPassPhraseTB";
            this.NewPassPhraseTB.Size = new System.Drawing.Size(274, 20);
            this.NewPassPhraseTB.TabIndex = 8;
            this.NewPassPhraseTB.UseSystemPasswordChar = true;
            this.NewPassPhraseTB.TextChanged += new System.EventHandler(this.NewPassPhraseTB_TextChanged);
            // 
            // CreatePassPhraseButton
            // 
            this.CreatePassPhraseButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.CreatePassPhraseButton.Enabled = false;
            this.CreatePassPhraseButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.CreatePassPhraseButton.Location = new System.Drawing.Point(160, 449);
            this.CreatePassPhraseButton.Name = "CreatePassPhraseButton";
            this.CreatePassPhraseButton.Size = new System.Drawing.Size(246, 41);
            this.CreatePassPhraseButton.TabIndex = 12;
            this.CreatePassPhraseButton.Text = "Create New Pass Phrase";
            this.CreatePassPhraseButton.UseVisualStyleBackColor = true;
            this.CreatePassPhraseButton.Click += new System.EventHandler(this.CreatePassPhraseButton_Click);
            // 
            // CncelButton
            // 
            this.CncelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.CncelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CncelButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.CncelButton.Location = new System.Drawing.Point(436, 533);
            this.CncelButton.Name = "CncelButton";
            this.CncelButton.Size = new System.Drawing.Size(80, 24);
            this.CncelButton.TabIndex = 14;
            this.CncelButton.Text = "Cancel";
            this.CncelButton.Click += new System.EventHandler(this.CncelButton_Click);
            // 
            // NewPassPhraseNotesLBL
            // 
            this.NewPassPhraseNotesLBL.Enabled = false;
            this.NewPassPhraseNotesLBL.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.NewPassPhraseNotesLBL.Location = new System.Drawing.Point(143, 348);
            this.NewPassPhraseNotesLBL.Name = "NewPassPhraseNotesLBL";
            this.NewPassPhraseNotesLBL.Size = new System.Drawing.Size(311, 98);
            this.NewPassPhraseNotesLBL.TabIndex = 15;
            this.NewPassPhraseNotesLBL.Text = resources.GetString("NewPassPhraseNotesLBL.Text");
            // 
            // VisiblePassPhraseCB
            // 
            this.VisiblePassPhraseCB.AutoSize = true;
            this.VisiblePassPhraseCB.Location = new System.Drawing.Point(153, 324);
            this.VisiblePassPhraseCB.Name = "VisiblePassPhraseCB";
            this.VisiblePassPhraseCB.Size = new System.Drawing.Size(147, 17);
            this.VisiblePassPhraseCB.TabIndex = 10;
            this.VisiblePassPhraseCB.Text = "Make Pass Phrase visible";
            this.VisiblePassPhraseCB.CheckedChanged += new System.EventHandler(this.VisiblePassPhraseCB_CheckedChanged);
            // 
            // ResetPassPhraseForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(528, 569);
            this.Controls.Add(this.VisiblePassPhraseCB);
            this.Controls.Add(this.NewPassPhraseNotesLBL);
            this.Controls.Add(this.CncelButton);
            this.Controls.Add(this.CreatePassPhraseButton);
            this.Controls.Add(this.SubmitButton);
            this.Controls.Add(this.EmailTB);
            this.Controls.Add(this.NewPassPhraseTB);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.SecurityQuestionAnswerTB);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.SecurityQuestionLBL);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ResetPassPhraseForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Forgot Pass Phrase";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ResetPassPhraseForm_FormClosing);
            this.Load += new System.EventHandler(this.ResetPassPhraseForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label SecurityQuestionLBL;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox SecurityQuestionAnswerTB;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox EmailTB;
        private System.Windows.Forms.Button SubmitButton;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox NewPassPhraseTB;
        private System.Windows.Forms.Button CreatePassPhraseButton;
        private System.Windows.Forms.Button CncelButton;
        private System.Windows.Forms.Label NewPassPhraseNotesLBL;
        private System.Windows.Forms.CheckBox VisiblePassPhraseCB;
    }
}
