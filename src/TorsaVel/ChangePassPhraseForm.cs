/*
 * A modal dialog that collects the current pass phrase and a new one entered twice, then hands
 * both back to the caller through the public fields OldPassPhrase and NewPassPhrase. The caller
 * passes a visibility flag to the constructor and may set OldPassPhrase before the form loads, so
 * that it appears already filled in. While the user types, a label shows whether the two new
 * entries match, and a checkbox switches all three boxes between masked and plain text. The OK
 * handler checks the input, trims it, cuts both phrases to 64 characters and sets DialogResult to
 * OK. Cancel closes the form without changing the fields.
 */
#region Using directives

using System;
using System.IO;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;

#endregion

namespace TorsaVel
{
/// <summary>
/// Summary description for ChangePassPhraseForm.
/// </summary>
public class ChangePassPhraseForm : Form
{
	/// <summary>
	/// Mode numbers compared with mainform.CurrentMode; here only TORSAVELONLY is tested, to decide
	/// whether help opens.
	/// </summary>
	private const int SHEETSTAMPS = 1;
    private const int TORSAVEL = 2;
    private const int TORSAVELONLY = 3;
    private const int SHEETSTAMPSONLY = 4;

	private System.Windows.Forms.Button OkButton;
	private System.Windows.Forms.Label label1;
	private System.Windows.Forms.Label label2;
	private System.Windows.Forms.TextBox OldPassPhraseTB;
	private System.Windows.Forms.TextBox NewPassPhraseTB;
	private MainForm mainform;
	/// <summary>
	/// When false, the Closing handler blocks one close attempt and then sets the flag back to
	/// true.
	/// </summary>
	private bool bCanClose;
	public string OldPassPhrase;
    public string NewPassPhrase;
    private bool bPassPhraseVisible;
    private string AppTitle;
	private System.Windows.Forms.Button CncelButton;
	private System.Windows.Forms.GroupBox groupBox1;
	public System.Windows.Forms.CheckBox VisiblePassPhraseCB;
    private System.Windows.Forms.Label label3;
    private System.Windows.Forms.TextBox NewPassPhraseTB2;
    private Label InstructionsLBL2;
    private Label InstructionsLBL1;
    private Label PasswordMatchLBL;
	/// <summary>
	/// Required designer variable.
	/// </summary>
	private System.ComponentModel.Container components = null;

    [DllImport("user32.dll", EntryPoint = "MessageBeep", CharSet = CharSet.Auto)]
    static extern bool MessageBeep(uint type);
	public ChangePassPhraseForm(MainForm mf, bool bpassphrasevisible)
	{
		//
		// Required for Windows Form Designer support
		//
        InitializeComponent();
		mainform = mf;
		bCanClose = true;
		Icon = mainform.Icon;
        AppTitle = mainform.AppTitle;
        bPassPhraseVisible = bpassphrasevisible;

        // Overwrites the placeholder text set in InitializeComponent; InstructionsLBL2 gets a
        // blank line between each pair of bullets.
        InstructionsLBL1.Text = "For your security, we recommend that you follow these rules:";

        InstructionsLBL2.Text =
        "• The password should contain a minimum of 10 characters." + System.Environment.NewLine +
        System.Environment.NewLine +
        "• Change your Pass Phrase regularly, at least every 90 days." + System.Environment.NewLine +
        System.Environment.NewLine +
        "• Include more than one word, and use at least one uppercase and one lowercase letter, one number, and one non-text character (such as punctuation).";

    }

	/// <summary>
	/// Clean up any resources being used.
	/// </summary>
	protected override void Dispose( bool disposing )
	{
		if( disposing )
		{
			if(components != null)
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
            this.CncelButton = new System.Windows.Forms.Button();
            this.OkButton = new System.Windows.Forms.Button();
            this.OldPassPhraseTB = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.NewPassPhraseTB = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.PasswordMatchLBL = new System.Windows.Forms.Label();
            this.InstructionsLBL2 = new System.Windows.Forms.Label();
            this.InstructionsLBL1 = new System.Windows.Forms.Label();
            this.VisiblePassPhraseCB = new System.Windows.Forms.CheckBox();
            this.label3 = new System.Windows.Forms.Label();
            this.NewPassPhraseTB2 = new System.Windows.Forms.TextBox();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // CncelButton
            // 
            this.CncelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.CncelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CncelButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.CncelButton.Location = new System.Drawing.Point(227, 400);
            this.CncelButton.Name = "CncelButton";
            this.CncelButton.Size = new System.Drawing.Size(66, 24);
            this.CncelButton.TabIndex = 6;
            this.CncelButton.Text = "Cancel";
            // 
            // OkButton
            // 
            this.OkButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.OkButton.DialogResult = System.Windows.Forms.DialogResult.None;
            this.OkButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.OkButton.Location = new System.Drawing.Point(147, 400);
            this.OkButton.Name = "OkButton";
            this.OkButton.Size = new System.Drawing.Size(66, 24);
            this.OkButton.TabIndex = 5;
            this.OkButton.Text = "OK";
            this.OkButton.Click += new System.EventHandler(this.OkButton_Click);
            // 
            // OldPassPhraseTB
            // 
            this.OldPassPhraseTB.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.OldPassPhraseTB.Location = new System.Drawing.Point(20, 198);
            this.OldPassPhraseTB.Name = "OldPassPhraseTB";
            this.OldPassPhraseTB.Size = new System.Drawing.Size(233, 20);
            this.OldPassPhraseTB.TabIndex = 1;
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(20, 178);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(156, 13);
            this.label1.TabIndex = 25;
            this.label1.Text = "Enter your current Pass Phrase:";
            // 
            // NewPassPhraseTB
            // 
            this.NewPassPhraseTB.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.NewPassPhraseTB.Location = new System.Drawing.Point(20, 250);
            this.NewPassPhraseTB.Name = "NewPassPhraseTB";
            this.NewPassPhraseTB.Size = new System.Drawing.Size(233, 20);
            this.NewPassPhraseTB.TabIndex = 2;
            this.NewPassPhraseTB.TextChanged += new System.EventHandler(this.NewPassPhraseTB_TextChanged);
            // 
            // label2
            // 
            this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(20, 230);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(149, 13);
            this.label2.TabIndex = 25;
            this.label2.Text = "Enter your NEW Pass Phrase:";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.PasswordMatchLBL);
            this.groupBox1.Controls.Add(this.InstructionsLBL2);
            this.groupBox1.Controls.Add(this.InstructionsLBL1);
            this.groupBox1.Controls.Add(this.VisiblePassPhraseCB);
            this.groupBox1.Controls.Add(this.OldPassPhraseTB);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.NewPassPhraseTB2);
            this.groupBox1.Controls.Add(this.NewPassPhraseTB);
            this.groupBox1.Location = new System.Drawing.Point(13, 14);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(280, 380);
            this.groupBox1.TabIndex = 28;
            this.groupBox1.TabStop = false;
            // 
            // PasswordMatchLBL
            // 
            this.PasswordMatchLBL.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.PasswordMatchLBL.AutoSize = true;
            this.PasswordMatchLBL.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.PasswordMatchLBL.ForeColor = System.Drawing.Color.Green;
            this.PasswordMatchLBL.Location = new System.Drawing.Point(20, 325);
            this.PasswordMatchLBL.Name = "PasswordMatchLBL";
            this.PasswordMatchLBL.Size = new System.Drawing.Size(98, 13);
            this.PasswordMatchLBL.TabIndex = 33;
            this.PasswordMatchLBL.Text = "Pass Phrase match";
            this.PasswordMatchLBL.Visible = false;
            // 
            // InstructionsLBL2
            // 
            this.InstructionsLBL2.Location = new System.Drawing.Point(28, 49);
            this.InstructionsLBL2.Name = "InstructionsLBL2";
            this.InstructionsLBL2.Size = new System.Drawing.Size(225, 105);
            this.InstructionsLBL2.TabIndex = 29;
            this.InstructionsLBL2.Text = "• Change your Pass Phrase regularly, at least every 90 days.";
            // 
            // InstructionsLBL1
            // 
            this.InstructionsLBL1.Location = new System.Drawing.Point(12, 16);
            this.InstructionsLBL1.Name = "InstructionsLBL1";
            this.InstructionsLBL1.Size = new System.Drawing.Size(241, 33);
            this.InstructionsLBL1.TabIndex = 28;
            this.InstructionsLBL1.Text = "For your security, we recommend that you follow these rules:";
            // 
            // VisiblePassPhraseCB
            // 
            this.VisiblePassPhraseCB.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.VisiblePassPhraseCB.AutoSize = true;
            this.VisiblePassPhraseCB.Location = new System.Drawing.Point(25, 345);
            this.VisiblePassPhraseCB.Name = "VisiblePassPhraseCB";
            this.VisiblePassPhraseCB.Size = new System.Drawing.Size(152, 17);
            this.VisiblePassPhraseCB.TabIndex = 4;
            this.VisiblePassPhraseCB.Text = "Make Pass Phrases visible";
            this.VisiblePassPhraseCB.CheckedChanged += new System.EventHandler(this.VisiblePassPhraseCB_CheckedChanged);
            // 
            // label3
            // 
            this.label3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(20, 282);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(165, 13);
            this.label3.TabIndex = 25;
            this.label3.Text = "Re-enter your NEW Pass Phrase:";
            // 
            // NewPassPhraseTB2
            // 
            this.NewPassPhraseTB2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.NewPassPhraseTB2.Location = new System.Drawing.Point(20, 302);
            this.NewPassPhraseTB2.Name = "NewPassPhraseTB2";
            this.NewPassPhraseTB2.Size = new System.Drawing.Size(233, 20);
            this.NewPassPhraseTB2.TabIndex = 3;
            this.NewPassPhraseTB2.TextChanged += new System.EventHandler(this.NewPassPhraseTB_TextChanged);
            // 
            // ChangePassPhraseForm
            // 
            this.AcceptButton = this.OkButton;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.CncelButton;
            this.ClientSize = new System.Drawing.Size(307, 432);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.CncelButton);
            this.Controls.Add(this.OkButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ChangePassPhraseForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Change Pass Phrase";
            this.Load += new System.EventHandler(this.ChangePassPhraseForm_Load);
            this.Activated += new System.EventHandler(this.ChangePassPhraseForm_Activated);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.ChangePassPhraseForm_Closing);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.ChangePassPhraseForm_HelpRequested);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);

    }
	#endregion

	private void ChangePassPhraseForm_Load(object sender, System.EventArgs e)
	{
		OldPassPhraseTB.Text = OldPassPhrase;
		// Setting Checked fires CheckedChanged only if the value changes, so the branch below
		// applies the masking even when the box stays unchecked.
		VisiblePassPhraseCB.Checked = bPassPhraseVisible;
		if (VisiblePassPhraseCB.Checked)
		{
			OldPassPhraseTB.UseSystemPasswordChar = false;
			NewPassPhraseTB.UseSystemPasswordChar = false;
            NewPassPhraseTB2.UseSystemPasswordChar = false;
		}
		else
		{
			OldPassPhraseTB.UseSystemPasswordChar = true;
			NewPassPhraseTB.UseSystemPasswordChar = true;
            NewPassPhraseTB2.UseSystemPasswordChar = true;
        }
    }

    private void OkButton_Click(object sender, System.EventArgs e)
	{
		//no passphrase

        if (OldPassPhraseTB.Text.Trim().Length == 0 &&
            NewPassPhraseTB.Text.Trim().Length == 0 && 
            NewPassPhraseTB2.Text.Trim().Length == 0)
		{
			// OK carries no DialogResult (under Mono a button's DialogResult closes the dialog before
			// its Click handler runs); the dialog closes with OK only after every check below passes.
			MessageBox.Show("Enter your current Pass Phrase and a new Pass Phrase.   ", AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
			return;
		}

		// Empty is judged after trimming, so an entry of only spaces counts as empty.
		if (OldPassPhraseTB.Text.Trim().Length == 0)
		{
			MessageBox.Show("Enter your current Pass Phrase.   ", AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
			return;		
		}
		
		if (NewPassPhraseTB.Text.Trim().Length == 0)
		{
			MessageBox.Show("Enter your new Pass Phrase.   ", AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
			return;		
		}
        // Compares the raw text, so trailing spaces count here: "abc " and "abc" fail this check
        // even though the match label ignores them.
        if (NewPassPhraseTB.Text != NewPassPhraseTB2.Text)
        {
            MessageBox.Show("Your new Pass Phrase entries do not match. Make sure you enter    \nyour new Pass Phrase exactly the same in both boxes.  ", AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return;
        }

		// The phrase is trimmed, then cut to its first 64 characters: a 70-character entry keeps
		// characters 0 to 63.
		NewPassPhraseTB.Text = NewPassPhraseTB.Text.Trim();
		if (NewPassPhraseTB.Text.Length > 64)
		{
			NewPassPhraseTB.Text = NewPassPhraseTB.Text.Substring(0,64);
		}
		
		OldPassPhraseTB.Text = OldPassPhraseTB.Text.Trim();
		if (OldPassPhraseTB.Text.Length > 64)
		{
			OldPassPhraseTB.Text = OldPassPhraseTB.Text.Substring(0,64);
		}
		
		// The results are written back only after every check has passed, so returning early above
		// leaves both fields unchanged.
		OldPassPhrase = OldPassPhraseTB.Text;
		NewPassPhrase = NewPassPhraseTB.Text;
		DialogResult = DialogResult.OK;
	}

	private void ChangePassPhraseForm_Activated(object sender, System.EventArgs e)
	{
		// If Load already filled in the current phrase, focus goes straight to the first
		// new-phrase box.
		if (OldPassPhraseTB.Text.Length == 0)
		{
			OldPassPhraseTB.Focus();
		}
		else
		{
			NewPassPhraseTB.Focus();
		}
	}

	private void VisiblePassPhraseCB_CheckedChanged(object sender, System.EventArgs e)
	{
		if (VisiblePassPhraseCB.Checked)
		{
			OldPassPhraseTB.UseSystemPasswordChar = false;
			NewPassPhraseTB.UseSystemPasswordChar = false;
            NewPassPhraseTB2.UseSystemPasswordChar = false;
		}
		else
		{
			OldPassPhraseTB.UseSystemPasswordChar = true;
			NewPassPhraseTB.UseSystemPasswordChar = true;
            NewPassPhraseTB2.UseSystemPasswordChar = true;
        }
    }

    private void ChangePassPhraseForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
	{
		// Cancels one close request and re-arms, so the next close attempt goes through.
		if (!bCanClose)
		{
			e.Cancel = true;
            bCanClose = true;
        }
	}

	private void ChangePassPhraseForm_HelpRequested(object sender, HelpEventArgs hlpevent)
	{
        // Help opens only in TORSAVELONLY mode. Any failure to open the file is ignored.
        if (mainform.CurrentMode == TORSAVELONLY)
        {
            try
            {
                // Looks for the help file in the directory that holds the executable.
                Help.ShowHelp(this, Path.GetDirectoryName(Application.ExecutablePath) + @"\TorsaVel.chm");
            }
            catch {}
        }
	}

    private void NewPassPhraseTB_TextChanged(object sender, EventArgs e)
    {
        // Shared by both new-phrase boxes; the label shows only when both are non-blank and equal
        // after trimming.
        PasswordMatchLBL.Visible = NewPassPhraseTB.Text.Trim().Length > 0 && NewPassPhraseTB2.Text.Trim().Length > 0 && NewPassPhraseTB.Text.Trim() == NewPassPhraseTB2.Text.Trim();
    }
}
}
