namespace TorsaVel
{
	partial class MainForm
	{
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.toolStripContainer1 = new System.Windows.Forms.ToolStripContainer();
			this.panel1 = new System.Windows.Forms.Panel();
			this.OneStampPictureBox = new System.Windows.Forms.PictureBox();
			this.PrinterLabel1 = new System.Windows.Forms.Label();
			this.PrinterCB = new System.Windows.Forms.ComboBox();
			this.PrinterPaperLabel1 = new System.Windows.Forms.Label();
			this.PrinterLabelCB = new System.Windows.Forms.ComboBox();
			this.PrinterLabel2 = new System.Windows.Forms.Label();
			this.AboutPostageRatesPB = new System.Windows.Forms.PictureBox();
			this.AboutPostageRatesLinkLabel = new System.Windows.Forms.LinkLabel();
			this.MailpiecePB = new System.Windows.Forms.PictureBox();
			this.MailpieceLBL = new System.Windows.Forms.Label();
			this.MailPieceImageCB = new TorsaVel.ImageComboBox();
			this.MailpieceGuideMeButton = new System.Windows.Forms.Button();
			this.PostageValuePB = new System.Windows.Forms.PictureBox();
			this.PostageValueLBL = new System.Windows.Forms.Label();
			this.PostageValueCB = new TorsaVel.PostageValueIndentComboBox();
			this.WeighButton = new System.Windows.Forms.Button();
			this.ZIPCodeTB = new System.Windows.Forms.TextBox();
			this.ZIPCodeReqLBL = new System.Windows.Forms.Label();
			this.WeighLabel = new System.Windows.Forms.Label();
			this.NumberSheetsPB = new System.Windows.Forms.PictureBox();
			this.NumberPrintLBL = new System.Windows.Forms.Label();
			this.QuantityUpDown = new System.Windows.Forms.NumericUpDown();
			this.ReferenceIdPB = new System.Windows.Forms.PictureBox();
			this.ReferenceIdLBL = new System.Windows.Forms.Label();
			this.ReferenceIdCB = new System.Windows.Forms.ComboBox();
			this.ReviewAndPrintPB = new System.Windows.Forms.PictureBox();
			this.ReviewAndPrintLBL = new System.Windows.Forms.Label();
			this.AccountShadowPanel = new ShadowPanel.ShadowPanel();
			this.BalanceLabel1 = new System.Windows.Forms.Label();
			this.BalanceLabel2 = new System.Windows.Forms.Label();
			this.PostageTotalLabel1 = new System.Windows.Forms.Label();
			this.PostageTotalLabel2 = new System.Windows.Forms.Label();
			this.TestPrintButton = new System.Windows.Forms.Button();
			this.PrintButton = new System.Windows.Forms.Button();
			this.menuStrip1 = new System.Windows.Forms.MenuStrip();
			this.fileRollsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.menuDymoPrint = new System.Windows.Forms.ToolStripMenuItem();
			this.testPrintToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
			this.menuSwitchtoSheetStamps = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
			this.exitToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
			this.accountToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.buyPostageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.manageAccountToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.viewUsageReportsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.requestRefundToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator9 = new System.Windows.Forms.ToolStripSeparator();
			this.preferencesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.suppliesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.buyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.buyMailingToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.helpDYMOToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.torsaVelHelpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.chatWithASupportSpecialistToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.PipTorsaVelToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.checkForUpdatesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.aboutTorsaVelToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStrip1 = new System.Windows.Forms.ToolStrip();
			this.buyPostageButton = new System.Windows.Forms.ToolStripButton();
			this.buySuppliesButton = new System.Windows.Forms.ToolStripButton();
			this.accountButton = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
			this.quickStampsButton = new System.Windows.Forms.ToolStripButton();
			this.switchToSheetsButton = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.switchToRollsDisabledButton = new System.Windows.Forms.ToolStripButton();
			this.QuickStampsToolStrip = new System.Windows.Forms.ToolStrip();
			this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
			this.quickStampButton1 = new System.Windows.Forms.ToolStripButton();
			this.quickStampButton2 = new System.Windows.Forms.ToolStripButton();
			this.quickStampButton3 = new System.Windows.Forms.ToolStripButton();
			this.MailPieceImageList = new System.Windows.Forms.ImageList(this.components);
			this.SheetStampsContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.itemPostcard = new System.Windows.Forms.ToolStripMenuItem();
			this.itemLetterEnvelope = new System.Windows.Forms.ToolStripMenuItem();
			this.itemLetterFirstClass = new System.Windows.Forms.ToolStripMenuItem();
			this.itemLetterIntl = new System.Windows.Forms.ToolStripMenuItem();
			this.itemLargeEnvelope = new System.Windows.Forms.ToolStripMenuItem();
			this.itemLargeEnvelopeFirstClass = new System.Windows.Forms.ToolStripMenuItem();
			this.itemLargeEnvelopePriorityMail = new System.Windows.Forms.ToolStripMenuItem();
			this.itemLargeEnvelopeIntl = new System.Windows.Forms.ToolStripMenuItem();
			this.itemPackage = new System.Windows.Forms.ToolStripMenuItem();
			this.itemPackageFirstClass = new System.Windows.Forms.ToolStripMenuItem();
			this.itemPackagePriorityMail = new System.Windows.Forms.ToolStripMenuItem();
			this.itemPackageIntl = new System.Windows.Forms.ToolStripMenuItem();
			this.itemFlatRateEnvelope = new System.Windows.Forms.ToolStripMenuItem();
			this.itemFlatRateEnvelopePriorityMail = new System.Windows.Forms.ToolStripMenuItem();
			this.itemFlatRateEnvelopeExpressMail = new System.Windows.Forms.ToolStripMenuItem();
			this.itemSmallFlatRateBox = new System.Windows.Forms.ToolStripMenuItem();
			this.itemSmallFlatRateBoxPriorityMail = new System.Windows.Forms.ToolStripMenuItem();
			this.itemFlatRateBox = new System.Windows.Forms.ToolStripMenuItem();
			this.itemFlatRateBoxPriorityMail = new System.Windows.Forms.ToolStripMenuItem();
			this.itemFlatRateBoxExpressMail = new System.Windows.Forms.ToolStripMenuItem();
			this.itemLargeFlatRateBox = new System.Windows.Forms.ToolStripMenuItem();
			this.itemLargeFlatRateBoxPriorityMail = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
			this.itemMakeYourOwn = new System.Windows.Forms.ToolStripMenuItem();
			this.itemBlankStamp = new System.Windows.Forms.ToolStripMenuItem();
			this.CheckUspsPriceTimer = new System.Windows.Forms.Timer(this.components);
			this.NewDayTimer = new System.Windows.Forms.Timer(this.components);
			this.SafetyPdfWorker = new System.ComponentModel.BackgroundWorker();
			this.toolStripContainer1.ContentPanel.SuspendLayout();
			this.toolStripContainer1.TopToolStripPanel.SuspendLayout();
			this.toolStripContainer1.SuspendLayout();
			this.panel1.SuspendLayout();
			this.AccountShadowPanel.SuspendLayout();
			this.menuStrip1.SuspendLayout();
			this.toolStrip1.SuspendLayout();
			this.QuickStampsToolStrip.SuspendLayout();
			this.SheetStampsContextMenu.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.OneStampPictureBox)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.AboutPostageRatesPB)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.MailpiecePB)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.PostageValuePB)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.NumberSheetsPB)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ReferenceIdPB)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ReviewAndPrintPB)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.QuantityUpDown)).BeginInit();
			this.SuspendLayout();
			// 
			// toolStripContainer1
			// 
			this.toolStripContainer1.BottomToolStripPanelVisible = false;
			// 
			// toolStripContainer1.ContentPanel
			// 
			this.toolStripContainer1.ContentPanel.Controls.Add(this.panel1);
			this.toolStripContainer1.ContentPanel.Size = new System.Drawing.Size(649, 456);
			this.toolStripContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.toolStripContainer1.LeftToolStripPanelVisible = false;
			this.toolStripContainer1.Location = new System.Drawing.Point(0, 0);
			this.toolStripContainer1.Name = "toolStripContainer1";
			this.toolStripContainer1.RightToolStripPanelVisible = false;
			this.toolStripContainer1.Size = new System.Drawing.Size(649, 597);
			this.toolStripContainer1.TabIndex = 0;
			// 
			// toolStripContainer1.TopToolStripPanel
			// 
			this.toolStripContainer1.TopToolStripPanel.BackColor = System.Drawing.SystemColors.ControlLight;
			this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.menuStrip1);
			this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.toolStrip1);
			this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.QuickStampsToolStrip);
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.OneStampPictureBox);
			this.panel1.Controls.Add(this.PrinterLabel1);
			this.panel1.Controls.Add(this.PrinterCB);
			this.panel1.Controls.Add(this.PrinterPaperLabel1);
			this.panel1.Controls.Add(this.PrinterLabelCB);
			this.panel1.Controls.Add(this.PrinterLabel2);
			this.panel1.Controls.Add(this.AboutPostageRatesPB);
			this.panel1.Controls.Add(this.AboutPostageRatesLinkLabel);
			this.panel1.Controls.Add(this.MailpiecePB);
			this.panel1.Controls.Add(this.MailpieceLBL);
			this.panel1.Controls.Add(this.MailPieceImageCB);
			this.panel1.Controls.Add(this.MailpieceGuideMeButton);
			this.panel1.Controls.Add(this.PostageValuePB);
			this.panel1.Controls.Add(this.PostageValueLBL);
			this.panel1.Controls.Add(this.PostageValueCB);
			this.panel1.Controls.Add(this.WeighButton);
			this.panel1.Controls.Add(this.ZIPCodeTB);
			this.panel1.Controls.Add(this.ZIPCodeReqLBL);
			this.panel1.Controls.Add(this.WeighLabel);
			this.panel1.Controls.Add(this.NumberSheetsPB);
			this.panel1.Controls.Add(this.NumberPrintLBL);
			this.panel1.Controls.Add(this.QuantityUpDown);
			this.panel1.Controls.Add(this.ReferenceIdPB);
			this.panel1.Controls.Add(this.ReferenceIdLBL);
			this.panel1.Controls.Add(this.ReferenceIdCB);
			this.panel1.Controls.Add(this.ReviewAndPrintPB);
			this.panel1.Controls.Add(this.ReviewAndPrintLBL);
			this.panel1.Controls.Add(this.AccountShadowPanel);
			this.panel1.Controls.Add(this.TestPrintButton);
			this.panel1.Controls.Add(this.PrintButton);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(649, 456);
			this.panel1.TabIndex = 0;
			this.panel1.Paint += new System.Windows.Forms.PaintEventHandler(this.panel1_Paint);
			// 
			// OneStampPictureBox
			// 
			this.OneStampPictureBox.Location = new System.Drawing.Point(15, 15);
			this.OneStampPictureBox.Name = "OneStampPictureBox";
			this.OneStampPictureBox.Size = new System.Drawing.Size(300, 190);
			this.OneStampPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
			this.OneStampPictureBox.TabIndex = 1;
			this.OneStampPictureBox.TabStop = false;
			// 
			// PrinterLabel1
			// 
			this.PrinterLabel1.AutoSize = true;
			this.PrinterLabel1.Location = new System.Drawing.Point(15, 222);
			this.PrinterLabel1.Name = "PrinterLabel1";
			this.PrinterLabel1.TabIndex = 2;
			this.PrinterLabel1.Text = "Printer:";
			// 
			// PrinterCB
			// 
			this.PrinterCB.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.PrinterCB.FormattingEnabled = true;
			this.PrinterCB.Location = new System.Drawing.Point(70, 218);
			this.PrinterCB.Name = "PrinterCB";
			this.PrinterCB.Size = new System.Drawing.Size(245, 23);
			this.PrinterCB.TabIndex = 3;
			this.PrinterCB.SelectedIndexChanged += new System.EventHandler(this.PrinterCB_SelectedIndexChanged);
			// 
			// PrinterPaperLabel1
			// 
			this.PrinterPaperLabel1.AutoSize = true;
			this.PrinterPaperLabel1.Location = new System.Drawing.Point(15, 253);
			this.PrinterPaperLabel1.Name = "PrinterPaperLabel1";
			this.PrinterPaperLabel1.TabIndex = 4;
			this.PrinterPaperLabel1.Text = "Roll:";
			// 
			// PrinterLabelCB
			// 
			this.PrinterLabelCB.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.PrinterLabelCB.FormattingEnabled = true;
			this.PrinterLabelCB.Location = new System.Drawing.Point(70, 249);
			this.PrinterLabelCB.Name = "PrinterLabelCB";
			this.PrinterLabelCB.Size = new System.Drawing.Size(120, 23);
			this.PrinterLabelCB.TabIndex = 5;
			this.PrinterLabelCB.SelectedIndexChanged += new System.EventHandler(this.PrinterLabelCB_SelectedIndexChanged);
			// 
			// PrinterLabel2
			// 
			this.PrinterLabel2.AutoSize = true;
			this.PrinterLabel2.ForeColor = System.Drawing.SystemColors.GrayText;
			this.PrinterLabel2.Location = new System.Drawing.Point(15, 280);
			this.PrinterLabel2.Name = "PrinterLabel2";
			this.PrinterLabel2.TabIndex = 6;
			this.PrinterLabel2.Text = "Print on 2 1/4\" x 1 1/4\" postage labels.";
			// 
			// AboutPostageRatesPB
			// 
			this.AboutPostageRatesPB.Image = new System.Drawing.Bitmap(typeof(MainForm), "QuestionMark.png");
			this.AboutPostageRatesPB.Location = new System.Drawing.Point(15, 303);
			this.AboutPostageRatesPB.Name = "AboutPostageRatesPB";
			this.AboutPostageRatesPB.Size = new System.Drawing.Size(16, 16);
			this.AboutPostageRatesPB.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
			this.AboutPostageRatesPB.TabIndex = 7;
			this.AboutPostageRatesPB.TabStop = false;
			this.AboutPostageRatesPB.Click += new System.EventHandler(this.MailPieceHelpPB_Click);
			// 
			// AboutPostageRatesLinkLabel
			// 
			this.AboutPostageRatesLinkLabel.AutoSize = true;
			this.AboutPostageRatesLinkLabel.Location = new System.Drawing.Point(35, 303);
			this.AboutPostageRatesLinkLabel.Name = "AboutPostageRatesLinkLabel";
			this.AboutPostageRatesLinkLabel.TabIndex = 8;
			this.AboutPostageRatesLinkLabel.TabStop = true;
			this.AboutPostageRatesLinkLabel.Text = "About postage rates";
			this.AboutPostageRatesLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
			// 
			// MailpiecePB
			// 
			this.MailpiecePB.Location = new System.Drawing.Point(335, 8);
			this.MailpiecePB.Name = "MailpiecePB";
			this.MailpiecePB.Size = new System.Drawing.Size(29, 29);
			this.MailpiecePB.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
			this.MailpiecePB.TabIndex = 9;
			this.MailpiecePB.TabStop = false;
			// 
			// MailpieceLBL
			// 
			this.MailpieceLBL.AutoSize = true;
			this.MailpieceLBL.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.MailpieceLBL.Location = new System.Drawing.Point(368, 10);
			this.MailpieceLBL.Name = "MailpieceLBL";
			this.MailpieceLBL.TabIndex = 10;
			this.MailpieceLBL.Text = "Select the type of mailpiece";
			// 
			// MailPieceImageCB
			// 
			this.MailPieceImageCB.DropDownHeight = 360;
			this.MailPieceImageCB.DropDownWidth = 340;
			this.MailPieceImageCB.ImageList = this.MailPieceImageList;
			this.MailPieceImageCB.IntegralHeight = false;
			this.MailPieceImageCB.Location = new System.Drawing.Point(370, 38);
			this.MailPieceImageCB.Name = "MailPieceImageCB";
			this.MailPieceImageCB.Size = new System.Drawing.Size(195, 42);
			this.MailPieceImageCB.TabIndex = 11;
			this.MailPieceImageCB.SelectedIndexChanged += new System.EventHandler(this.MailPieceImageCB_SelectedIndexChanged);
			// 
			// MailpieceGuideMeButton
			// 
			this.MailpieceGuideMeButton.Location = new System.Drawing.Point(571, 46);
			this.MailpieceGuideMeButton.Name = "MailpieceGuideMeButton";
			this.MailpieceGuideMeButton.Size = new System.Drawing.Size(70, 26);
			this.MailpieceGuideMeButton.TabIndex = 12;
			this.MailpieceGuideMeButton.Text = "Guide Me";
			this.MailpieceGuideMeButton.UseVisualStyleBackColor = true;
			this.MailpieceGuideMeButton.Click += new System.EventHandler(this.SheetStampsMailpieceGuideMeButton_Click);
			// 
			// PostageValuePB
			// 
			this.PostageValuePB.Location = new System.Drawing.Point(335, 86);
			this.PostageValuePB.Name = "PostageValuePB";
			this.PostageValuePB.Size = new System.Drawing.Size(29, 29);
			this.PostageValuePB.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
			this.PostageValuePB.TabIndex = 13;
			this.PostageValuePB.TabStop = false;
			// 
			// PostageValueLBL
			// 
			this.PostageValueLBL.AutoSize = true;
			this.PostageValueLBL.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.PostageValueLBL.Location = new System.Drawing.Point(368, 88);
			this.PostageValueLBL.Name = "PostageValueLBL";
			this.PostageValueLBL.TabIndex = 14;
			this.PostageValueLBL.Text = "Select the postage value";
			// 
			// PostageValueCB
			// 
			this.PostageValueCB.DropDownHeight = 360;
			this.PostageValueCB.DropDownWidth = 260;
			this.PostageValueCB.IntegralHeight = false;
			this.PostageValueCB.Location = new System.Drawing.Point(370, 116);
			this.PostageValueCB.Name = "PostageValueCB";
			this.PostageValueCB.Size = new System.Drawing.Size(195, 24);
			this.PostageValueCB.TabIndex = 15;
			this.PostageValueCB.SelectedIndexChanged += new System.EventHandler(this.PostageValueCB_SelectedIndexChanged);
			// 
			// WeighButton
			// 
			this.WeighButton.Location = new System.Drawing.Point(571, 115);
			this.WeighButton.Name = "WeighButton";
			this.WeighButton.Size = new System.Drawing.Size(70, 26);
			this.WeighButton.TabIndex = 16;
			this.WeighButton.Text = "Weigh";
			this.WeighButton.UseVisualStyleBackColor = true;
			this.WeighButton.Click += new System.EventHandler(this.WeighButton_Click);
			// 
			// ZIPCodeTB
			// 
			this.ZIPCodeTB.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.ZIPCodeTB.ForeColor = System.Drawing.Color.DarkGray;
			this.ZIPCodeTB.Location = new System.Drawing.Point(370, 145);
			this.ZIPCodeTB.MaxLength = 10;
			this.ZIPCodeTB.Name = "ZIPCodeTB";
			this.ZIPCodeTB.Size = new System.Drawing.Size(80, 23);
			this.ZIPCodeTB.TabIndex = 17;
			this.ZIPCodeTB.Text = "ZIP Code";
			this.ZIPCodeTB.Visible = false;
			this.ZIPCodeTB.TextChanged += new System.EventHandler(this.ZIPCodeTB_TextChanged);
			this.ZIPCodeTB.Enter += new System.EventHandler(this.ZIPCodeTB_Enter);
			this.ZIPCodeTB.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.ZIPCodeTB_KeyPress);
			this.ZIPCodeTB.Leave += new System.EventHandler(this.ZIPCodeTB_Leave);
			this.ZIPCodeTB.VisibleChanged += new System.EventHandler(this.ZIPCodeTB_VisibleChanged);
			// 
			// ZIPCodeReqLBL
			// 
			this.ZIPCodeReqLBL.ForeColor = System.Drawing.Color.Red;
			this.ZIPCodeReqLBL.Location = new System.Drawing.Point(455, 149);
			this.ZIPCodeReqLBL.Name = "ZIPCodeReqLBL";
			this.ZIPCodeReqLBL.Size = new System.Drawing.Size(48, 15);
			this.ZIPCodeReqLBL.TabIndex = 18;
			this.ZIPCodeReqLBL.Text = "Required";
			this.ZIPCodeReqLBL.Visible = false;
			// 
			// WeighLabel
			// 
			this.WeighLabel.Location = new System.Drawing.Point(504, 145);
			this.WeighLabel.Name = "WeighLabel";
			this.WeighLabel.Size = new System.Drawing.Size(137, 20);
			this.WeighLabel.TabIndex = 19;
			this.WeighLabel.Text = "";
			this.WeighLabel.TextAlign = System.Drawing.ContentAlignment.BottomRight;
			// 
			// NumberSheetsPB
			// 
			this.NumberSheetsPB.Location = new System.Drawing.Point(335, 172);
			this.NumberSheetsPB.Name = "NumberSheetsPB";
			this.NumberSheetsPB.Size = new System.Drawing.Size(29, 29);
			this.NumberSheetsPB.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
			this.NumberSheetsPB.TabIndex = 20;
			this.NumberSheetsPB.TabStop = false;
			// 
			// NumberPrintLBL
			// 
			this.NumberPrintLBL.AutoSize = true;
			this.NumberPrintLBL.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.NumberPrintLBL.Location = new System.Drawing.Point(368, 174);
			this.NumberPrintLBL.Name = "NumberPrintLBL";
			this.NumberPrintLBL.TabIndex = 21;
			this.NumberPrintLBL.Text = "Select the number of stamps";
			// 
			// QuantityUpDown
			// 
			this.QuantityUpDown.Location = new System.Drawing.Point(370, 202);
			this.QuantityUpDown.Maximum = new decimal(new int[] {
				99,
				0,
				0,
				0});
			this.QuantityUpDown.Minimum = new decimal(new int[] {
				1,
				0,
				0,
				0});
			this.QuantityUpDown.Name = "QuantityUpDown";
			this.QuantityUpDown.Size = new System.Drawing.Size(60, 23);
			this.QuantityUpDown.TabIndex = 22;
			this.QuantityUpDown.Value = new decimal(new int[] {
				1,
				0,
				0,
				0});
			this.QuantityUpDown.ValueChanged += new System.EventHandler(this.QuantitySpinner_ValueChanged);
			// 
			// ReferenceIdPB
			// 
			this.ReferenceIdPB.Location = new System.Drawing.Point(335, 232);
			this.ReferenceIdPB.Name = "ReferenceIdPB";
			this.ReferenceIdPB.Size = new System.Drawing.Size(29, 29);
			this.ReferenceIdPB.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
			this.ReferenceIdPB.TabIndex = 23;
			this.ReferenceIdPB.TabStop = false;
			// 
			// ReferenceIdLBL
			// 
			this.ReferenceIdLBL.AutoSize = true;
			this.ReferenceIdLBL.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.ReferenceIdLBL.Location = new System.Drawing.Point(368, 234);
			this.ReferenceIdLBL.Name = "ReferenceIdLBL";
			this.ReferenceIdLBL.TabIndex = 24;
			this.ReferenceIdLBL.Text = "Enter a Reference ID (optional)";
			// 
			// ReferenceIdCB
			// 
			this.ReferenceIdCB.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
			this.ReferenceIdCB.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
			this.ReferenceIdCB.FormattingEnabled = true;
			this.ReferenceIdCB.Location = new System.Drawing.Point(370, 262);
			this.ReferenceIdCB.MaxDropDownItems = 10;
			this.ReferenceIdCB.MaxLength = 50;
			this.ReferenceIdCB.Name = "ReferenceIdCB";
			this.ReferenceIdCB.Size = new System.Drawing.Size(195, 23);
			this.ReferenceIdCB.TabIndex = 25;
			this.ReferenceIdCB.DropDown += new System.EventHandler(this.ReferenceIdCB_DropDown);
			this.ReferenceIdCB.SelectionChangeCommitted += new System.EventHandler(this.ReferenceIdCB_SelectionChangeCommitted);
			this.ReferenceIdCB.DropDownClosed += new System.EventHandler(this.ReferenceIdCB_DropDownClosed);
			this.ReferenceIdCB.Leave += new System.EventHandler(this.ReferenceIdCB_Leave);
			// 
			// ReviewAndPrintPB
			// 
			this.ReviewAndPrintPB.Location = new System.Drawing.Point(335, 292);
			this.ReviewAndPrintPB.Name = "ReviewAndPrintPB";
			this.ReviewAndPrintPB.Size = new System.Drawing.Size(29, 29);
			this.ReviewAndPrintPB.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
			this.ReviewAndPrintPB.TabIndex = 26;
			this.ReviewAndPrintPB.TabStop = false;
			// 
			// ReviewAndPrintLBL
			// 
			this.ReviewAndPrintLBL.AutoSize = true;
			this.ReviewAndPrintLBL.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.ReviewAndPrintLBL.Location = new System.Drawing.Point(368, 294);
			this.ReviewAndPrintLBL.Name = "ReviewAndPrintLBL";
			this.ReviewAndPrintLBL.TabIndex = 27;
			this.ReviewAndPrintLBL.Text = "Review postage total and print";
			// 
			// AccountShadowPanel
			// 
			this.AccountShadowPanel.Controls.Add(this.BalanceLabel1);
			this.AccountShadowPanel.Controls.Add(this.BalanceLabel2);
			this.AccountShadowPanel.Controls.Add(this.PostageTotalLabel1);
			this.AccountShadowPanel.Controls.Add(this.PostageTotalLabel2);
			this.AccountShadowPanel.BackColor = System.Drawing.Color.Transparent;
			this.AccountShadowPanel.BorderColor = System.Drawing.Color.DarkSlateGray;
			this.AccountShadowPanel.Location = new System.Drawing.Point(370, 322);
			this.AccountShadowPanel.Name = "AccountShadowPanel";
			this.AccountShadowPanel.PanelColor = System.Drawing.SystemColors.ControlLightLight;
			this.AccountShadowPanel.Size = new System.Drawing.Size(271, 62);
			this.AccountShadowPanel.TabIndex = 28;
			// 
			// BalanceLabel1
			// 
			this.BalanceLabel1.BackColor = System.Drawing.Color.Transparent;
			this.BalanceLabel1.Location = new System.Drawing.Point(8, 8);
			this.BalanceLabel1.Name = "BalanceLabel1";
			this.BalanceLabel1.Size = new System.Drawing.Size(125, 20);
			this.BalanceLabel1.TabIndex = 0;
			this.BalanceLabel1.Text = "Current Balance:";
			this.BalanceLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// BalanceLabel2
			// 
			this.BalanceLabel2.BackColor = System.Drawing.Color.Transparent;
			this.BalanceLabel2.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.BalanceLabel2.Location = new System.Drawing.Point(135, 8);
			this.BalanceLabel2.Name = "BalanceLabel2";
			this.BalanceLabel2.Size = new System.Drawing.Size(120, 20);
			this.BalanceLabel2.TabIndex = 1;
			this.BalanceLabel2.Text = "";
			this.BalanceLabel2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// PostageTotalLabel1
			// 
			this.PostageTotalLabel1.BackColor = System.Drawing.Color.Transparent;
			this.PostageTotalLabel1.Location = new System.Drawing.Point(8, 31);
			this.PostageTotalLabel1.Name = "PostageTotalLabel1";
			this.PostageTotalLabel1.Size = new System.Drawing.Size(125, 20);
			this.PostageTotalLabel1.TabIndex = 2;
			this.PostageTotalLabel1.Text = "Postage Total:";
			this.PostageTotalLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// PostageTotalLabel2
			// 
			this.PostageTotalLabel2.BackColor = System.Drawing.Color.Transparent;
			this.PostageTotalLabel2.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.PostageTotalLabel2.Location = new System.Drawing.Point(135, 31);
			this.PostageTotalLabel2.Name = "PostageTotalLabel2";
			this.PostageTotalLabel2.Size = new System.Drawing.Size(120, 20);
			this.PostageTotalLabel2.TabIndex = 3;
			this.PostageTotalLabel2.Text = "";
			this.PostageTotalLabel2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// TestPrintButton
			// 
			this.TestPrintButton.Location = new System.Drawing.Point(485, 392);
			this.TestPrintButton.Name = "TestPrintButton";
			this.TestPrintButton.Size = new System.Drawing.Size(75, 28);
			this.TestPrintButton.TabIndex = 29;
			this.TestPrintButton.Text = "Test Print";
			this.TestPrintButton.UseVisualStyleBackColor = true;
			this.TestPrintButton.Click += new System.EventHandler(this.testPrintToolStripMenuItem1_Click);
			// 
			// PrintButton
			// 
			this.PrintButton.Enabled = false;
			this.PrintButton.Location = new System.Drawing.Point(566, 392);
			this.PrintButton.Name = "PrintButton";
			this.PrintButton.Size = new System.Drawing.Size(75, 28);
			this.PrintButton.TabIndex = 30;
			this.PrintButton.Text = "Print";
			this.PrintButton.UseVisualStyleBackColor = true;
			this.PrintButton.Click += new System.EventHandler(this.menuDymoPrint_Click);
			// 
			// menuStrip1
			// 
			this.menuStrip1.BackColor = System.Drawing.SystemColors.ControlLight;
			this.menuStrip1.Dock = System.Windows.Forms.DockStyle.None;
			this.menuStrip1.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.fileRollsToolStripMenuItem,
				this.accountToolStripMenuItem,
				this.suppliesToolStripMenuItem,
				this.helpDYMOToolStripMenuItem});
			this.menuStrip1.Location = new System.Drawing.Point(0, 0);
			this.menuStrip1.Name = "menuStrip1";
			this.menuStrip1.Size = new System.Drawing.Size(649, 24);
			this.menuStrip1.TabIndex = 0;
			this.menuStrip1.Text = "menuStrip1";
			// 
			// fileRollsToolStripMenuItem
			// 
			this.fileRollsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.menuDymoPrint,
				this.testPrintToolStripMenuItem1,
				this.toolStripSeparator5,
				this.menuSwitchtoSheetStamps,
				this.toolStripSeparator6,
				this.exitToolStripMenuItem1});
			this.fileRollsToolStripMenuItem.Name = "fileRollsToolStripMenuItem";
			this.fileRollsToolStripMenuItem.Size = new System.Drawing.Size(37, 20);
			this.fileRollsToolStripMenuItem.Text = "&File";
			// 
			// menuDymoPrint
			// 
			this.menuDymoPrint.Enabled = false;
			this.menuDymoPrint.Name = "menuDymoPrint";
			this.menuDymoPrint.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.P)));
			this.menuDymoPrint.Size = new System.Drawing.Size(200, 22);
			this.menuDymoPrint.Text = "&Print...";
			this.menuDymoPrint.Click += new System.EventHandler(this.menuDymoPrint_Click);
			// 
			// testPrintToolStripMenuItem1
			// 
			this.testPrintToolStripMenuItem1.Name = "testPrintToolStripMenuItem1";
			this.testPrintToolStripMenuItem1.Size = new System.Drawing.Size(200, 22);
			this.testPrintToolStripMenuItem1.Text = "&Test Print...";
			this.testPrintToolStripMenuItem1.Click += new System.EventHandler(this.testPrintToolStripMenuItem1_Click);
			// 
			// toolStripSeparator5
			// 
			this.toolStripSeparator5.Name = "toolStripSeparator5";
			this.toolStripSeparator5.Size = new System.Drawing.Size(197, 6);
			// 
			// menuSwitchtoSheetStamps
			// 
			this.menuSwitchtoSheetStamps.Name = "menuSwitchtoSheetStamps";
			this.menuSwitchtoSheetStamps.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.M)));
			this.menuSwitchtoSheetStamps.Size = new System.Drawing.Size(200, 22);
			this.menuSwitchtoSheetStamps.Text = "Switch to Stamp Sheets...";
			this.menuSwitchtoSheetStamps.Click += new System.EventHandler(this.menuSwitchtoSheetStamps_Click);
			// 
			// toolStripSeparator6
			// 
			this.toolStripSeparator6.Name = "toolStripSeparator6";
			this.toolStripSeparator6.Size = new System.Drawing.Size(197, 6);
			// 
			// exitToolStripMenuItem1
			// 
			this.exitToolStripMenuItem1.Name = "exitToolStripMenuItem1";
			this.exitToolStripMenuItem1.Size = new System.Drawing.Size(200, 22);
			this.exitToolStripMenuItem1.Text = "E&xit";
			this.exitToolStripMenuItem1.Click += new System.EventHandler(this.exitToolStripMenuItem1_Click);
			// 
			// accountToolStripMenuItem
			// 
			this.accountToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.buyPostageToolStripMenuItem,
				this.toolStripSeparator1,
				this.manageAccountToolStripMenuItem,
				this.viewUsageReportsToolStripMenuItem,
				this.requestRefundToolStripMenuItem,
				this.toolStripSeparator9,
				this.preferencesToolStripMenuItem});
			this.accountToolStripMenuItem.Name = "accountToolStripMenuItem";
			this.accountToolStripMenuItem.Size = new System.Drawing.Size(64, 20);
			this.accountToolStripMenuItem.Text = "&Account";
			// 
			// buyPostageToolStripMenuItem
			// 
			this.buyPostageToolStripMenuItem.Name = "buyPostageToolStripMenuItem";
			this.buyPostageToolStripMenuItem.Size = new System.Drawing.Size(200, 22);
			this.buyPostageToolStripMenuItem.Text = "&Buy Postage...";
			this.buyPostageToolStripMenuItem.Click += new System.EventHandler(this.buyPostageToolStripMenuItem_Click);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(197, 6);
			// 
			// manageAccountToolStripMenuItem
			// 
			this.manageAccountToolStripMenuItem.Name = "manageAccountToolStripMenuItem";
			this.manageAccountToolStripMenuItem.Size = new System.Drawing.Size(200, 22);
			this.manageAccountToolStripMenuItem.Text = "&Manage Account...";
			this.manageAccountToolStripMenuItem.Click += new System.EventHandler(this.manageAccountToolStripMenuItem_Click);
			// 
			// viewUsageReportsToolStripMenuItem
			// 
			this.viewUsageReportsToolStripMenuItem.Name = "viewUsageReportsToolStripMenuItem";
			this.viewUsageReportsToolStripMenuItem.Size = new System.Drawing.Size(200, 22);
			this.viewUsageReportsToolStripMenuItem.Text = "View &Transaction Reports...";
			this.viewUsageReportsToolStripMenuItem.Click += new System.EventHandler(this.viewUsageReportsToolStripMenuItem_Click);
			// 
			// requestRefundToolStripMenuItem
			// 
			this.requestRefundToolStripMenuItem.Name = "requestRefundToolStripMenuItem";
			this.requestRefundToolStripMenuItem.Size = new System.Drawing.Size(200, 22);
			this.requestRefundToolStripMenuItem.Text = "Request &Refund...";
			this.requestRefundToolStripMenuItem.Click += new System.EventHandler(this.requestRefundToolStripMenuItem_Click);
			// 
			// toolStripSeparator9
			// 
			this.toolStripSeparator9.Name = "toolStripSeparator9";
			this.toolStripSeparator9.Size = new System.Drawing.Size(197, 6);
			// 
			// preferencesToolStripMenuItem
			// 
			this.preferencesToolStripMenuItem.Name = "preferencesToolStripMenuItem";
			this.preferencesToolStripMenuItem.Size = new System.Drawing.Size(200, 22);
			this.preferencesToolStripMenuItem.Text = "&Preferences...";
			this.preferencesToolStripMenuItem.Click += new System.EventHandler(this.preferencesToolStripMenuItem_Click);
			// 
			// suppliesToolStripMenuItem
			// 
			this.suppliesToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.buyToolStripMenuItem,
				this.buyMailingToolStripMenuItem});
			this.suppliesToolStripMenuItem.Name = "suppliesToolStripMenuItem";
			this.suppliesToolStripMenuItem.Size = new System.Drawing.Size(62, 20);
			this.suppliesToolStripMenuItem.Text = "&Supplies";
			// 
			// buyToolStripMenuItem
			// 
			this.buyToolStripMenuItem.Name = "buyToolStripMenuItem";
			this.buyToolStripMenuItem.Size = new System.Drawing.Size(200, 22);
			this.buyToolStripMenuItem.Text = "Buy Postage &Labels...";
			this.buyToolStripMenuItem.Click += new System.EventHandler(this.buyToolStripMenuItem_Click);
			// 
			// buyMailingToolStripMenuItem
			// 
			this.buyMailingToolStripMenuItem.Name = "buyMailingToolStripMenuItem";
			this.buyMailingToolStripMenuItem.Size = new System.Drawing.Size(200, 22);
			this.buyMailingToolStripMenuItem.Text = "USPS &Shipping Supplies...";
			this.buyMailingToolStripMenuItem.Click += new System.EventHandler(this.buyMailingToolStripMenuItem_Click);
			// 
			// helpDYMOToolStripMenuItem
			// 
			this.helpDYMOToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.torsaVelHelpToolStripMenuItem,
				this.chatWithASupportSpecialistToolStripMenuItem,
				this.PipTorsaVelToolStripMenuItem,
				this.checkForUpdatesToolStripMenuItem,
				this.aboutTorsaVelToolStripMenuItem});
			this.helpDYMOToolStripMenuItem.Name = "helpDYMOToolStripMenuItem";
			this.helpDYMOToolStripMenuItem.Size = new System.Drawing.Size(44, 20);
			this.helpDYMOToolStripMenuItem.Text = "&Help";
			// 
			// torsaVelHelpToolStripMenuItem
			// 
			this.torsaVelHelpToolStripMenuItem.Name = "torsaVelHelpToolStripMenuItem";
			this.torsaVelHelpToolStripMenuItem.Size = new System.Drawing.Size(200, 22);
			this.torsaVelHelpToolStripMenuItem.Text = "Online &Help...";
			this.torsaVelHelpToolStripMenuItem.Click += new System.EventHandler(this.torsaVelHelpToolStripMenuItem_Click);
			// 
			// chatWithASupportSpecialistToolStripMenuItem
			// 
			this.chatWithASupportSpecialistToolStripMenuItem.Name = "chatWithASupportSpecialistToolStripMenuItem";
			this.chatWithASupportSpecialistToolStripMenuItem.Size = new System.Drawing.Size(200, 22);
			this.chatWithASupportSpecialistToolStripMenuItem.Text = "&Chat with a support specialist...";
			this.chatWithASupportSpecialistToolStripMenuItem.Click += new System.EventHandler(this.chatWithASupportSpecialistToolStripMenuItem_Click);
			// 
			// PipTorsaVelToolStripMenuItem
			// 
			this.PipTorsaVelToolStripMenuItem.Name = "PipTorsaVelToolStripMenuItem";
			this.PipTorsaVelToolStripMenuItem.Size = new System.Drawing.Size(200, 22);
			this.PipTorsaVelToolStripMenuItem.Text = "&Personalize stamps with your photo...";
			this.PipTorsaVelToolStripMenuItem.Click += new System.EventHandler(this.PipTorsaVelToolStripMenuItem_Click);
			// 
			// checkForUpdatesToolStripMenuItem
			// 
			this.checkForUpdatesToolStripMenuItem.Name = "checkForUpdatesToolStripMenuItem";
			this.checkForUpdatesToolStripMenuItem.Size = new System.Drawing.Size(200, 22);
			this.checkForUpdatesToolStripMenuItem.Text = "Check for &Updates...";
			this.checkForUpdatesToolStripMenuItem.Click += new System.EventHandler(this.checkForUpdatesToolStripMenuItem_Click);
			// 
			// aboutTorsaVelToolStripMenuItem
			// 
			this.aboutTorsaVelToolStripMenuItem.Name = "aboutTorsaVelToolStripMenuItem";
			this.aboutTorsaVelToolStripMenuItem.Size = new System.Drawing.Size(200, 22);
			this.aboutTorsaVelToolStripMenuItem.Text = "&About...";
			this.aboutTorsaVelToolStripMenuItem.Click += new System.EventHandler(this.aboutTorsaVelToolStripMenuItem_Click);
			// 
			// toolStrip1
			// 
			this.toolStrip1.BackColor = System.Drawing.SystemColors.ControlLight;
			this.toolStrip1.Dock = System.Windows.Forms.DockStyle.None;
			this.toolStrip1.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolStrip1.ImageScalingSize = new System.Drawing.Size(32, 32);
			this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.buyPostageButton,
				this.buySuppliesButton,
				this.accountButton,
				this.toolStripSeparator4,
				this.quickStampsButton,
				this.switchToSheetsButton,
				this.toolStripSeparator2,
				this.switchToRollsDisabledButton});
			this.toolStrip1.Location = new System.Drawing.Point(0, 24);
			this.toolStrip1.Name = "toolStrip1";
			this.toolStrip1.Size = new System.Drawing.Size(649, 55);
			this.toolStrip1.Stretch = true;
			this.toolStrip1.TabIndex = 1;
			// 
			// buyPostageButton
			// 
			this.buyPostageButton.Margin = new System.Windows.Forms.Padding(0, 1, 0, 2);
			this.buyPostageButton.Name = "buyPostageButton";
			this.buyPostageButton.Text = "Buy Postage";
			this.buyPostageButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			this.buyPostageButton.ToolTipText = "Buy postage";
			this.buyPostageButton.Click += new System.EventHandler(this.buyPostageButton_Click);
			// 
			// buySuppliesButton
			// 
			this.buySuppliesButton.Margin = new System.Windows.Forms.Padding(0, 1, 0, 2);
			this.buySuppliesButton.Name = "buySuppliesButton";
			this.buySuppliesButton.Text = "Buy Supplies";
			this.buySuppliesButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			this.buySuppliesButton.ToolTipText = "Buy label rolls and stamp sheets";
			this.buySuppliesButton.Click += new System.EventHandler(this.buySuppliesButton_Click);
			// 
			// accountButton
			// 
			this.accountButton.Margin = new System.Windows.Forms.Padding(0, 1, 0, 2);
			this.accountButton.Name = "accountButton";
			this.accountButton.Text = "My Account";
			this.accountButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			this.accountButton.ToolTipText = "Manage your account online";
			this.accountButton.Click += new System.EventHandler(this.accountButton_Click);
			// 
			// toolStripSeparator4
			// 
			this.toolStripSeparator4.Name = "toolStripSeparator4";
			this.toolStripSeparator4.Size = new System.Drawing.Size(6, 52);
			// 
			// quickStampsButton
			// 
			this.quickStampsButton.Margin = new System.Windows.Forms.Padding(0, 1, 0, 2);
			this.quickStampsButton.Name = "quickStampsButton";
			this.quickStampsButton.Text = "Quick Stamps";
			this.quickStampsButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			this.quickStampsButton.ToolTipText = "Hide Quick Stamps";
			this.quickStampsButton.Click += new System.EventHandler(this.quickStampsButton_Click);
			// 
			// switchToSheetsButton
			// 
			this.switchToSheetsButton.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this.switchToSheetsButton.Image = new System.Drawing.Bitmap(typeof(MainForm), "SheetMode.png");
			this.switchToSheetsButton.Margin = new System.Windows.Forms.Padding(0, 1, 0, 2);
			this.switchToSheetsButton.Name = "switchToSheetsButton";
			this.switchToSheetsButton.Text = "Stamp Sheets";
			this.switchToSheetsButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			this.switchToSheetsButton.ToolTipText = "Switch to Stamp Sheets";
			this.switchToSheetsButton.Click += new System.EventHandler(this.SheetTypeButton_Click);
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			this.toolStripSeparator2.Size = new System.Drawing.Size(6, 52);
			// 
			// switchToRollsDisabledButton
			// 
			this.switchToRollsDisabledButton.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this.switchToRollsDisabledButton.Enabled = false;
			this.switchToRollsDisabledButton.Image = new System.Drawing.Bitmap(typeof(MainForm), "RollMode.png");
			this.switchToRollsDisabledButton.Margin = new System.Windows.Forms.Padding(0, 1, 0, 2);
			this.switchToRollsDisabledButton.Name = "switchToRollsDisabledButton";
			this.switchToRollsDisabledButton.Text = "Label Rolls";
			this.switchToRollsDisabledButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			this.switchToRollsDisabledButton.ToolTipText = "Label Rolls (showing)";
			this.switchToRollsDisabledButton.Click += new System.EventHandler(this.switchToRollsDisabledButton_Click);
			// 
			// QuickStampsToolStrip
			// 
			this.QuickStampsToolStrip.BackColor = System.Drawing.SystemColors.ControlLight;
			this.QuickStampsToolStrip.Dock = System.Windows.Forms.DockStyle.None;
			this.QuickStampsToolStrip.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.QuickStampsToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.QuickStampsToolStrip.ImageScalingSize = new System.Drawing.Size(48, 40);
			this.QuickStampsToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.toolStripLabel1,
				this.quickStampButton1,
				this.quickStampButton2,
				this.quickStampButton3});
			this.QuickStampsToolStrip.Location = new System.Drawing.Point(0, 79);
			this.QuickStampsToolStrip.Name = "QuickStampsToolStrip";
			this.QuickStampsToolStrip.Size = new System.Drawing.Size(649, 62);
			this.QuickStampsToolStrip.Stretch = true;
			this.QuickStampsToolStrip.TabIndex = 2;
			// 
			// toolStripLabel1
			// 
			this.toolStripLabel1.Name = "toolStripLabel1";
			this.toolStripLabel1.Text = "Quick Stamps:";
			// 
			// quickStampButton1
			// 
			this.quickStampButton1.Enabled = false;
			this.quickStampButton1.Name = "quickStampButton1";
			this.quickStampButton1.Tag = "0";
			this.quickStampButton1.Text = "quickStampButton1";
			this.quickStampButton1.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			this.quickStampButton1.Click += new System.EventHandler(this.QkStampButton_Click);
			// 
			// quickStampButton2
			// 
			this.quickStampButton2.Enabled = false;
			this.quickStampButton2.Name = "quickStampButton2";
			this.quickStampButton2.Tag = "1";
			this.quickStampButton2.Text = "quickStampButton2";
			this.quickStampButton2.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			this.quickStampButton2.Click += new System.EventHandler(this.QkStampButton_Click);
			// 
			// quickStampButton3
			// 
			this.quickStampButton3.Enabled = false;
			this.quickStampButton3.Name = "quickStampButton3";
			this.quickStampButton3.Tag = "2";
			this.quickStampButton3.Text = "quickStampButton3";
			this.quickStampButton3.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			this.quickStampButton3.Click += new System.EventHandler(this.QkStampButton_Click);
			// 
			// MailPieceImageList
			// 
			this.MailPieceImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			this.MailPieceImageList.ImageSize = new System.Drawing.Size(32, 32);
			this.MailPieceImageList.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// SheetStampsContextMenu
			// 
			this.SheetStampsContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.itemPostcard,
				this.itemLetterEnvelope,
				this.itemLargeEnvelope,
				this.itemPackage,
				this.itemFlatRateEnvelope,
				this.itemSmallFlatRateBox,
				this.itemFlatRateBox,
				this.itemLargeFlatRateBox,
				this.toolStripSeparator3,
				this.itemMakeYourOwn,
				this.itemBlankStamp});
			this.SheetStampsContextMenu.Name = "SheetStampsContextMenu";
			this.SheetStampsContextMenu.Size = new System.Drawing.Size(201, 230);
			this.SheetStampsContextMenu.Opening += new System.ComponentModel.CancelEventHandler(this.SheetStampsContextMenu_Opening);
			this.SheetStampsContextMenu.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.SheetStampsContextMenu_ItemClicked);
			// 
			// itemPostcard
			// 
			this.itemPostcard.Name = "itemPostcard";
			this.itemPostcard.Size = new System.Drawing.Size(200, 22);
			this.itemPostcard.Text = "Postcard";
			// 
			// itemLetterEnvelope
			// 
			this.itemLetterEnvelope.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.itemLetterFirstClass,
				this.itemLetterIntl});
			this.itemLetterEnvelope.Name = "itemLetterEnvelope";
			this.itemLetterEnvelope.Size = new System.Drawing.Size(200, 22);
			this.itemLetterEnvelope.Text = "Letter Envelope";
			// 
			// itemLetterFirstClass
			// 
			this.itemLetterFirstClass.Name = "itemLetterFirstClass";
			this.itemLetterFirstClass.Size = new System.Drawing.Size(200, 22);
			this.itemLetterFirstClass.Text = "First-Class";
			// 
			// itemLetterIntl
			// 
			this.itemLetterIntl.Name = "itemLetterIntl";
			this.itemLetterIntl.Size = new System.Drawing.Size(200, 22);
			this.itemLetterIntl.Text = "First-Class International";
			// 
			// itemLargeEnvelope
			// 
			this.itemLargeEnvelope.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.itemLargeEnvelopeFirstClass,
				this.itemLargeEnvelopePriorityMail,
				this.itemLargeEnvelopeIntl});
			this.itemLargeEnvelope.Name = "itemLargeEnvelope";
			this.itemLargeEnvelope.Size = new System.Drawing.Size(200, 22);
			this.itemLargeEnvelope.Text = "Large Envelope (Flat)";
			// 
			// itemLargeEnvelopeFirstClass
			// 
			this.itemLargeEnvelopeFirstClass.Name = "itemLargeEnvelopeFirstClass";
			this.itemLargeEnvelopeFirstClass.Size = new System.Drawing.Size(200, 22);
			this.itemLargeEnvelopeFirstClass.Text = "First-Class";
			// 
			// itemLargeEnvelopePriorityMail
			// 
			this.itemLargeEnvelopePriorityMail.Name = "itemLargeEnvelopePriorityMail";
			this.itemLargeEnvelopePriorityMail.Size = new System.Drawing.Size(200, 22);
			this.itemLargeEnvelopePriorityMail.Text = "Priority Mail";
			// 
			// itemLargeEnvelopeIntl
			// 
			this.itemLargeEnvelopeIntl.Name = "itemLargeEnvelopeIntl";
			this.itemLargeEnvelopeIntl.Size = new System.Drawing.Size(200, 22);
			this.itemLargeEnvelopeIntl.Text = "First-Class International";
			// 
			// itemPackage
			// 
			this.itemPackage.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.itemPackageFirstClass,
				this.itemPackagePriorityMail,
				this.itemPackageIntl});
			this.itemPackage.Name = "itemPackage";
			this.itemPackage.Size = new System.Drawing.Size(200, 22);
			this.itemPackage.Text = "Package";
			// 
			// itemPackageFirstClass
			// 
			this.itemPackageFirstClass.Name = "itemPackageFirstClass";
			this.itemPackageFirstClass.Size = new System.Drawing.Size(200, 22);
			this.itemPackageFirstClass.Text = "First-Class";
			// 
			// itemPackagePriorityMail
			// 
			this.itemPackagePriorityMail.Name = "itemPackagePriorityMail";
			this.itemPackagePriorityMail.Size = new System.Drawing.Size(200, 22);
			this.itemPackagePriorityMail.Text = "Priority Mail";
			// 
			// itemPackageIntl
			// 
			this.itemPackageIntl.Name = "itemPackageIntl";
			this.itemPackageIntl.Size = new System.Drawing.Size(200, 22);
			this.itemPackageIntl.Text = "First-Class International";
			// 
			// itemFlatRateEnvelope
			// 
			this.itemFlatRateEnvelope.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.itemFlatRateEnvelopePriorityMail,
				this.itemFlatRateEnvelopeExpressMail});
			this.itemFlatRateEnvelope.Name = "itemFlatRateEnvelope";
			this.itemFlatRateEnvelope.Size = new System.Drawing.Size(200, 22);
			this.itemFlatRateEnvelope.Text = "Flat Rate Envelope";
			// 
			// itemFlatRateEnvelopePriorityMail
			// 
			this.itemFlatRateEnvelopePriorityMail.Name = "itemFlatRateEnvelopePriorityMail";
			this.itemFlatRateEnvelopePriorityMail.Size = new System.Drawing.Size(200, 22);
			this.itemFlatRateEnvelopePriorityMail.Text = "Priority Mail";
			// 
			// itemFlatRateEnvelopeExpressMail
			// 
			this.itemFlatRateEnvelopeExpressMail.Name = "itemFlatRateEnvelopeExpressMail";
			this.itemFlatRateEnvelopeExpressMail.Size = new System.Drawing.Size(200, 22);
			this.itemFlatRateEnvelopeExpressMail.Text = "Priority Mail Express";
			// 
			// itemSmallFlatRateBox
			// 
			this.itemSmallFlatRateBox.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.itemSmallFlatRateBoxPriorityMail});
			this.itemSmallFlatRateBox.Name = "itemSmallFlatRateBox";
			this.itemSmallFlatRateBox.Size = new System.Drawing.Size(200, 22);
			this.itemSmallFlatRateBox.Text = "Small Flat Rate Box";
			// 
			// itemSmallFlatRateBoxPriorityMail
			// 
			this.itemSmallFlatRateBoxPriorityMail.Name = "itemSmallFlatRateBoxPriorityMail";
			this.itemSmallFlatRateBoxPriorityMail.Size = new System.Drawing.Size(200, 22);
			this.itemSmallFlatRateBoxPriorityMail.Text = "Priority Mail";
			// 
			// itemFlatRateBox
			// 
			this.itemFlatRateBox.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.itemFlatRateBoxPriorityMail,
				this.itemFlatRateBoxExpressMail});
			this.itemFlatRateBox.Name = "itemFlatRateBox";
			this.itemFlatRateBox.Size = new System.Drawing.Size(200, 22);
			this.itemFlatRateBox.Text = "Medium Flat Rate Box";
			// 
			// itemFlatRateBoxPriorityMail
			// 
			this.itemFlatRateBoxPriorityMail.Name = "itemFlatRateBoxPriorityMail";
			this.itemFlatRateBoxPriorityMail.Size = new System.Drawing.Size(200, 22);
			this.itemFlatRateBoxPriorityMail.Text = "Priority Mail";
			// 
			// itemFlatRateBoxExpressMail
			// 
			this.itemFlatRateBoxExpressMail.Name = "itemFlatRateBoxExpressMail";
			this.itemFlatRateBoxExpressMail.Size = new System.Drawing.Size(200, 22);
			this.itemFlatRateBoxExpressMail.Text = "Priority Mail Express";
			// 
			// itemLargeFlatRateBox
			// 
			this.itemLargeFlatRateBox.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.itemLargeFlatRateBoxPriorityMail});
			this.itemLargeFlatRateBox.Name = "itemLargeFlatRateBox";
			this.itemLargeFlatRateBox.Size = new System.Drawing.Size(200, 22);
			this.itemLargeFlatRateBox.Text = "Large Flat Rate Box";
			// 
			// itemLargeFlatRateBoxPriorityMail
			// 
			this.itemLargeFlatRateBoxPriorityMail.Name = "itemLargeFlatRateBoxPriorityMail";
			this.itemLargeFlatRateBoxPriorityMail.Size = new System.Drawing.Size(200, 22);
			this.itemLargeFlatRateBoxPriorityMail.Text = "Priority Mail";
			// 
			// toolStripSeparator3
			// 
			this.toolStripSeparator3.Name = "toolStripSeparator3";
			this.toolStripSeparator3.Size = new System.Drawing.Size(197, 6);
			// 
			// itemMakeYourOwn
			// 
			this.itemMakeYourOwn.Name = "itemMakeYourOwn";
			this.itemMakeYourOwn.Size = new System.Drawing.Size(200, 22);
			this.itemMakeYourOwn.Text = "Make Your Own...";
			this.itemMakeYourOwn.Click += new System.EventHandler(this.itemMakeYourOwn_Click);
			// 
			// itemBlankStamp
			// 
			this.itemBlankStamp.Name = "itemBlankStamp";
			this.itemBlankStamp.Size = new System.Drawing.Size(200, 22);
			this.itemBlankStamp.Text = "Blank Stamp";
			this.itemBlankStamp.Click += new System.EventHandler(this.itemBlankStamp_Click);
			// 
			// CheckUspsPriceTimer
			// 
			this.CheckUspsPriceTimer.Enabled = true;
			this.CheckUspsPriceTimer.Interval = 3600000;
			this.CheckUspsPriceTimer.Tick += new System.EventHandler(this.CheckUspsPriceTimer_Tick);
			// 
			// NewDayTimer
			// 
			this.NewDayTimer.Enabled = true;
			this.NewDayTimer.Interval = 60000;
			this.NewDayTimer.Tick += new System.EventHandler(this.NewDayTimer_Tick);
			// 
			// SafetyPdfWorker
			// 
			this.SafetyPdfWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.SafetyPdfWorker_DoWork);
			this.SafetyPdfWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.SafetyPdfWorker_RunWorkerCompleted);
			// 
			// MainForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.ClientSize = new System.Drawing.Size(649, 597);
			this.Controls.Add(this.toolStripContainer1);
			this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.KeyPreview = true;
			this.MainMenuStrip = this.menuStrip1;
			this.MaximizeBox = false;
			this.Name = "MainForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
			this.Load += new System.EventHandler(this.MainForm_Load);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.MainForm_KeyDown);
			this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.MainForm_KeyPress);
			((System.ComponentModel.ISupportInitialize)(this.OneStampPictureBox)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.AboutPostageRatesPB)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.MailpiecePB)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.PostageValuePB)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.NumberSheetsPB)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ReferenceIdPB)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ReviewAndPrintPB)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.QuantityUpDown)).EndInit();
			this.toolStripContainer1.ContentPanel.ResumeLayout(false);
			this.toolStripContainer1.TopToolStripPanel.ResumeLayout(false);
			this.toolStripContainer1.TopToolStripPanel.PerformLayout();
			this.toolStripContainer1.ResumeLayout(false);
			this.toolStripContainer1.PerformLayout();
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			this.AccountShadowPanel.ResumeLayout(false);
			this.menuStrip1.ResumeLayout(false);
			this.menuStrip1.PerformLayout();
			this.toolStrip1.ResumeLayout(false);
			this.toolStrip1.PerformLayout();
			this.QuickStampsToolStrip.ResumeLayout(false);
			this.QuickStampsToolStrip.PerformLayout();
			this.SheetStampsContextMenu.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
