/*
 * Shows and loads a proxy server settings dialog. The constructor reads the current user's
 * registry subkey and picks one of three radio buttons from the stored mode. It then fills the
 * server, port and user name boxes, and decodes the stored password with EncryptDecrypt, using the
 * server string as the key. RadioButton_CheckedChanged is shared by all three radio buttons and
 * enables the manual proxy fields only while the "use these settings" option is checked.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.Win32;

namespace TorsaVel
{
	public class AdvancedSettingsForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label50;
		public System.Windows.Forms.TextBox ProxyPasswordTB;
		public System.Windows.Forms.TextBox ProxyPortTB;
		private System.Windows.Forms.Label label48;
		private System.Windows.Forms.Label label49;
		public System.Windows.Forms.TextBox ProxyUserNameTB;
		private System.Windows.Forms.Label label47;
		private System.Windows.Forms.Button ClButton;
		private System.Windows.Forms.Button OkButton;
		private System.Windows.Forms.GroupBox groupBox1;
		/// <summary>
		/// Subkey opened under rk in the constructor and closed before the constructor returns.
		/// </summary>
		private RegistryKey sk;
		private RegistryKey rk;
		private MainForm MF;
		public System.Windows.Forms.TextBox ProxyServerTB;
		public System.Windows.Forms.RadioButton UseProxyServerRB;
		public System.Windows.Forms.RadioButton BypassProxyServerRB;
		private System.Windows.Forms.RadioButton UseIeProxyServerRB;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components;

		public AdvancedSettingsForm(MainForm mf)
		{
			// Must run before the registry code, because that code sets the controls created here.
			InitializeComponent();

			MF = mf;
			this.Icon = MF.Icon;
			rk = Registry.CurrentUser;
			sk = rk.CreateSubKey(@"Software\Quatalix\InstaPostage");

			// READ REGISTRY settings for Proxy Server
			string ProxyServer, ProxyUserName, ProxyPassword, ProxyPortNumber;
			string use = "";
			string password = "";

			try
			{
				// Only "true" turns on the manual settings and "disable" selects bypass, both
				// compared case-insensitively. Any other text selects the Internet Options choice,
				// including the default "False".
				use = (string)sk.GetValue("Use Proxy Server", "False");

				if(use.ToLower() == "true")
				{
					UseProxyServerRB.Checked = true;
					ProxyServerTB.Enabled = true;
					ProxyPortTB.Enabled = true;
					ProxyUserNameTB.Enabled = true;
					ProxyPasswordTB.Enabled = true;
					label47.Enabled = true;
					label48.Enabled = true;
					label49.Enabled = true;
					label50.Enabled = true;
				}
				else if(use.ToLower() == "disable")
				{
					BypassProxyServerRB.Checked = true;
				}
				else
				{
					UseIeProxyServerRB.Checked = true;
				}

				ProxyServer = (string)sk.GetValue("ProxyServer", "");
				ProxyServerTB.Text = ProxyServer;
				// The value must be stored as an integer, because the cast throws otherwise and
				// control jumps to the catch block.
				int ProxyPortNumberInt = (int)sk.GetValue("ProxyPort", 8080);
				ProxyPortNumber = ProxyPortNumberInt.ToString();
				ProxyPortTB.Text = ProxyPortNumber;
				ProxyUserName = (string)sk.GetValue("ProxyUserName", "");
				ProxyUserNameTB.Text = ProxyUserName;
				password = (string)sk.GetValue("ProxyPassword", "");
				// The server string is the key, so a password only decodes correctly with the
				// server name it was saved with.
				ProxyPassword = EncryptDecrypt(password, ProxyServer);  // password kept in the registry is encrypted
				ProxyPasswordTB.Text = ProxyPassword;
	
			}
			catch
			{
				// Boxes filled before the failing read keep their values, and the rest keep their
				// designer defaults.
				MessageBox.Show("Could not read values from Windows registry.", MF.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			sk.Close();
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
			this.label50 = new System.Windows.Forms.Label();
			this.ProxyPasswordTB = new System.Windows.Forms.TextBox();
			this.ProxyPortTB = new System.Windows.Forms.TextBox();
			this.label48 = new System.Windows.Forms.Label();
			this.label49 = new System.Windows.Forms.Label();
			this.ProxyUserNameTB = new System.Windows.Forms.TextBox();
			this.ProxyServerTB = new System.Windows.Forms.TextBox();
			this.label47 = new System.Windows.Forms.Label();
			this.ClButton = new System.Windows.Forms.Button();
			this.OkButton = new System.Windows.Forms.Button();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.UseProxyServerRB = new System.Windows.Forms.RadioButton();
			this.BypassProxyServerRB = new System.Windows.Forms.RadioButton();
			this.UseIeProxyServerRB = new System.Windows.Forms.RadioButton();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// label50
			// 
			this.label50.AutoSize = true;
			this.label50.Enabled = false;
			this.label50.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.label50.Location = new System.Drawing.Point(63, 172);
			this.label50.Name = "label50";
			this.label50.Size = new System.Drawing.Size(53, 13);
			this.label50.TabIndex = 10;
			this.label50.Text = "Password";
			this.label50.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// ProxyPasswordTB
			// 
			this.ProxyPasswordTB.Enabled = false;
			this.ProxyPasswordTB.Location = new System.Drawing.Point(120, 168);
			this.ProxyPasswordTB.Name = "ProxyPasswordTB";
			this.ProxyPasswordTB.PasswordChar = '*';
			this.ProxyPasswordTB.Size = new System.Drawing.Size(87, 20);
			this.ProxyPasswordTB.TabIndex = 5;
			// 
			// ProxyPortTB
			// 
			this.ProxyPortTB.Enabled = false;		
			this.ProxyPortTB.Location = new System.Drawing.Point(120, 120);
			this.ProxyPortTB.Name = "ProxyPortTB";
			this.ProxyPortTB.Size = new System.Drawing.Size(47, 20);
			this.ProxyPortTB.TabIndex = 3;
			// 
			// label48
			// 
			this.label48.AutoSize = true;
			this.label48.Enabled = false;
			this.label48.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.label48.Location = new System.Drawing.Point(90, 124);
			this.label48.Name = "label48";
			this.label48.Size = new System.Drawing.Size(26, 13);
			this.label48.TabIndex = 9;
			this.label48.Text = "Port";
			this.label48.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label49
			// 
			this.label49.AutoSize = true;
			this.label49.Enabled = false;
			this.label49.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.label49.Location = new System.Drawing.Point(56, 148);
			this.label49.Name = "label49";
			this.label49.Size = new System.Drawing.Size(60, 13);
			this.label49.TabIndex = 6;
			this.label49.Text = "User Name";
			this.label49.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// ProxyUserNameTB
			// 
			this.ProxyUserNameTB.Enabled = false;
			this.ProxyUserNameTB.Location = new System.Drawing.Point(120, 144);
			this.ProxyUserNameTB.Name = "ProxyUserNameTB";
			this.ProxyUserNameTB.Size = new System.Drawing.Size(87, 20);
			this.ProxyUserNameTB.TabIndex = 4;
			// 
			// ProxyServerTB
			// 
			this.ProxyServerTB.Enabled = false;
			this.ProxyServerTB.Location = new System.Drawing.Point(120, 96);
			this.ProxyServerTB.Name = "ProxyServerTB";
			this.ProxyServerTB.Size = new System.Drawing.Size(167, 20);
			this.ProxyServerTB.TabIndex = 2;
			// 
			// label47
			// 
			this.label47.AutoSize = true;
			this.label47.Enabled = false;
			this.label47.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.label47.Location = new System.Drawing.Point(37, 100);
			this.label47.Name = "label47";
			this.label47.Size = new System.Drawing.Size(79, 13);
			this.label47.TabIndex = 7;
			this.label47.Text = "Server Address";
			this.label47.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// ClButton
			// 
			this.ClButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.ClButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.ClButton.Location = new System.Drawing.Point(322, 229);
			this.ClButton.Name = "ClButton";
			this.ClButton.Size = new System.Drawing.Size(66, 24);
			this.ClButton.TabIndex = 7;
			this.ClButton.Text = "Cancel";
			// 
			// OkButton
			// 
			this.OkButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.OkButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.OkButton.Location = new System.Drawing.Point(242, 229);
			this.OkButton.Name = "OkButton";
			this.OkButton.Size = new System.Drawing.Size(66, 24);
			this.OkButton.TabIndex = 6;
			this.OkButton.Text = "OK";
			this.OkButton.Click += new System.EventHandler(this.OkButton_Click);
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.UseProxyServerRB);
			this.groupBox1.Controls.Add(this.label49);
			this.groupBox1.Controls.Add(this.ProxyUserNameTB);
			this.groupBox1.Controls.Add(this.ProxyServerTB);
			this.groupBox1.Controls.Add(this.label47);
			this.groupBox1.Controls.Add(this.label50);
			this.groupBox1.Controls.Add(this.ProxyPasswordTB);
			this.groupBox1.Controls.Add(this.ProxyPortTB);
			this.groupBox1.Controls.Add(this.label48);
			this.groupBox1.Controls.Add(this.BypassProxyServerRB);
			this.groupBox1.Controls.Add(this.UseIeProxyServerRB);
			this.groupBox1.Location = new System.Drawing.Point(14, 14);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(374, 201);
			this.groupBox1.TabIndex = 33;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Proxy Server";
			// 
			// UseProxyServerRB
			// 
			this.UseProxyServerRB.AutoSize = true;
			this.UseProxyServerRB.Location = new System.Drawing.Point(33, 69);
			this.UseProxyServerRB.Name = "UseProxyServerRB";
			this.UseProxyServerRB.Size = new System.Drawing.Size(175, 17);
			this.UseProxyServerRB.TabIndex = 11;
			this.UseProxyServerRB.TabStop = true;
			this.UseProxyServerRB.Text = "Use these proxy server settings:";
			this.UseProxyServerRB.CheckedChanged += new System.EventHandler(this.RadioButton_CheckedChanged);
			// 
			// BypassProxyServerRB
			// 
			this.BypassProxyServerRB.AutoSize = true;
			this.BypassProxyServerRB.Location = new System.Drawing.Point(33, 49);
			this.BypassProxyServerRB.Name = "BypassProxyServerRB";
			this.BypassProxyServerRB.Size = new System.Drawing.Size(294, 17);
			this.BypassProxyServerRB.TabIndex = 9;
			this.BypassProxyServerRB.TabStop = true;
			this.BypassProxyServerRB.Text = "Bypass proxy server settings in Windows Internet Options";
			this.BypassProxyServerRB.CheckedChanged +=new System.EventHandler(this.RadioButton_CheckedChanged);
			// 
			// UseIeProxyServerRB
			// 
			this.UseIeProxyServerRB.AutoSize = true;
			this.UseIeProxyServerRB.Location = new System.Drawing.Point(33, 28);
			this.UseIeProxyServerRB.Name = "UseIeProxyServerRB";
			this.UseIeProxyServerRB.Size = new System.Drawing.Size(279, 17);
			this.UseIeProxyServerRB.TabIndex = 8;
			this.UseIeProxyServerRB.TabStop = true;
			this.UseIeProxyServerRB.Text = "Use proxy server settings in Windows Internet Options";
			this.UseIeProxyServerRB.CheckedChanged += new System.EventHandler(this.RadioButton_CheckedChanged);
			// 
			// AdvancedSettingsForm
			// 
			this.AcceptButton = this.OkButton;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(403, 265);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.ClButton);
			this.Controls.Add(this.OkButton);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "AdvancedSettingsForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Advanced Settings";
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.ResumeLayout(false);
		}
		#endregion

		private void OkButton_Click(object sender, System.EventArgs e)
		{

		}

		/// <summary>
		/// Each character is XORed with the key character at the same position, cycling through the
		/// key. For example, text "AB" with key "A" gives 'A' (0 is replaced) and then the
		/// character 3. Empty text or an empty key returns the text unchanged.
		/// </summary>
		private string EncryptDecrypt(string text, string key)
		{
			if(text.Length == 0 || key.Length == 0)
			{
				return text;
			}

			char[] data = new char[text.Length];

			for(int i = 0; i < data.Length; i++)
			{
				data[i] = (char)(text[i] ^ key[i % key.Length]);
				// A character equal to its key character would become NUL, so it is kept as is.
				// Running the method twice still restores the input, since that character maps to
				// itself again.
				if(data[i] == 0x00)
				{
					data[i] = text[i];
				}
			}
			return new String(data);
		}

		private void RadioButton_CheckedChanged(object sender, System.EventArgs e)
		{
			if(UseProxyServerRB.Checked)
			{
				ProxyServerTB.Enabled = true;
				ProxyPortTB.Enabled = true;
				ProxyUserNameTB.Enabled = true;
				ProxyPasswordTB.Enabled = true;
				label47.Enabled = true;
				label48.Enabled = true;
				label49.Enabled = true;
				label50.Enabled = true;				
			}
			else
			{
				ProxyServerTB.Enabled = false;
				ProxyPortTB.Enabled = false;
				ProxyUserNameTB.Enabled = false;
				ProxyPasswordTB.Enabled = false;
				label47.Enabled = false;
				label48.Enabled = false;
				label49.Enabled = false;
				label50.Enabled = false;
			}
		}
	}
}
