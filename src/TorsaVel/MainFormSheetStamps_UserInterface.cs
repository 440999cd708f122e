/*
 * Builds the sheet-stamp view of MainForm in one pass. InitSheetStamps creates a toolbar and a
 * menu strip whose items reuse existing click handlers. It docks them with SheetStampsPanel in a
 * ToolStripContainer that fills the form, then fills the panel with a five-step layout marked by
 * numbered circle images. Most step controls copy font, colors, size and drop-down settings from a
 * matching control of the other view, at that control's position shifted right and down. Those
 * controls must therefore already exist and be laid out before this runs. The method ends by
 * setting StampCount and MaxColumnCount and calling InitStamps.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace TorsaVel
{
	public partial class MainForm : Form
	{
        /// <summary>
        /// Builds every control of the sheet view and wires its events; it must run after the
        /// controls it reads from (buyPostageButton, MailPieceImageCB, PostageValueCB, ZIPCodeTB,
        /// ReferenceIdCB, PrintButton and the like) are created and placed, since it reads their
        /// Text, Image, Font, Size and Location. The values are copied once, so later changes to
        /// those controls do not carry over. Running it twice would add a second container and a
        /// second set of controls to the form.
        /// </summary>
        private void InitSheetStamps()
        {
            // Initialize sheet stamps panel
            SheetStampsPanel.TabIndex = 0;
            // The panel itself is left out of the Tab order; tab indices of its child controls
            // start at 1 with the mail-piece combo box.
            SheetStampsPanel.TabStop  = false;
            // Clicks on the empty panel area go to SheetStampsPanel_Click; clicks on child
            // controls raise their own events instead.
            SheetStampsPanel.Click += new EventHandler(SheetStampsPanel_Click);

            // Sheet stamps toolbar
            toolStripContainerSheetStamps = new ToolStripContainer();
            // Only the top panel of the container is used, for the toolbar and menu strip; with
            // the bottom panel hidden, the content panel reaches the container's lower edge.
            toolStripContainerSheetStamps.BottomToolStripPanelVisible = false;
            toolStripContainerSheetStamps.Dock = DockStyle.Fill;
            // The top panel, toolbar and menu strip all use ControlLight, so the strip area reads
            // as one band.
            toolStripContainerSheetStamps.TopToolStripPanel.BackColor = SystemColors.ControlLight;
            toolbarSheetStamps = new ToolStrip();
            toolbarSheetStamps.GripStyle = ToolStripGripStyle.Hidden;
            toolbarSheetStamps.BackColor = SystemColors.ControlLight;
            // Toolbar images are scaled to 32 by 32 pixels, whatever size the source button images
            // have.
            toolbarSheetStamps.ImageScalingSize = new System.Drawing.Size(32, 32);
            toolbarSheetStamps.Stretch = true;
            // Dock is None because the strip is hosted in a ToolStripPanel, which lays out its own
            // strips.
            toolbarSheetStamps.Dock = DockStyle.None;
            // The toolbar button copies the text and image of buyPostageButton and calls the same
            // buyPostageButton_Click handler, so both controls act alike. The two buttons after it
            // follow the same pattern.
            ToolStripButton buyPostageButtonToolbar = new ToolStripButton(buyPostageButton.Text, buyPostageButton.Image, new EventHandler(buyPostageButton_Click));
            // A 1-pixel top and 2-pixel bottom margin, used on each toolbar button.
            buyPostageButtonToolbar.Margin = new Padding(0, 1, 0, 2);
            ToolStripButton buySuppliesButtonToolbar = new ToolStripButton(buySuppliesButton.Text, buySuppliesButton.Image, new EventHandler(buySuppliesButton_Click));
            buySuppliesButtonToolbar.Margin = new Padding(0, 1, 0, 2);
            ToolStripButton accountButtonToolbar = new ToolStripButton(accountButton.Text, accountButton.Image, new EventHandler(accountButton_Click));
            accountButtonToolbar.Margin = new Padding(0, 1, 0, 2);
            // Bitmap(Type, string) loads an embedded resource whose name is MainForm's namespace
            // followed by a dot and the given name, so the image must be embedded under that name.
            Image img1 = new Bitmap(typeof(MainForm), "RollMode.png");
            // Uses the same handler as the File menu's switch item, so the toolbar button and the
            // menu item act alike.
            ToolStripButton switchToRollsDisabledButtonToolbar = new ToolStripButton(switchToRollsDisabledButton.Text, img1, new EventHandler(this.toolStripMenuSheetStampsFileSwitchToRolls_Click));
            switchToRollsDisabledButtonToolbar.Text = switchToRollsDisabledButton.Text;
            switchToRollsDisabledButtonToolbar.TextAlign = switchToRollsDisabledButton.TextAlign;
            switchToRollsDisabledButtonToolbar.ToolTipText = switchToRollsDisabledButton.ToolTipText;
            switchToRollsDisabledButtonToolbar.Margin = new Padding(0, 1, 0, 2);
            switchToRollsDisabledButtonToolbar.TextImageRelation = TextImageRelation.ImageAboveText;
            // Right alignment groups this button, the separator and the sheets button at the far
            // end of the toolbar, apart from the three left-aligned buttons.
            switchToRollsDisabledButtonToolbar.Alignment = ToolStripItemAlignment.Right;
            // img1 is reused for the second image; the first bitmap stays referenced by the rolls
            // button.
            img1 = new Bitmap(typeof(MainForm), "SheetMode.png");
            // Shares the File menu switch handler. The button is disabled below, so at startup
            // only the rolls button can reach that handler from the toolbar.
            ToolStripButton switchToSheetsButtonToolbar = new ToolStripButton(switchToSheetsButton.Text, img1, new EventHandler(this.toolStripMenuSheetStampsFileSwitchToRolls_Click));
            switchToSheetsButtonToolbar.Text = switchToSheetsButton.Text;
            switchToSheetsButtonToolbar.TextAlign = switchToSheetsButton.TextAlign;
            switchToSheetsButtonToolbar.ToolTipText = switchToSheetsButton.ToolTipText;
            switchToSheetsButtonToolbar.Margin = new Padding(0, 1, 0, 2);
            switchToSheetsButtonToolbar.TextImageRelation = TextImageRelation.ImageAboveText;
            // Disabled at startup, unlike the rolls button, which starts enabled.
            switchToSheetsButtonToolbar.Enabled = false;
            switchToSheetsButtonToolbar.Alignment = ToolStripItemAlignment.Right;
            ToolStripSeparator toolStripSeparatorSheetStampsToolbar1 = new ToolStripSeparator();
            toolStripSeparatorSheetStampsToolbar1.Alignment = ToolStripItemAlignment.Right;
            // Items are added in this order; the three right-aligned ones are placed from the
            // right edge inward, so their on-screen order is decided by alignment, not only by
            // list position.
            toolbarSheetStamps.Items.AddRange(new ToolStripItem[] { buyPostageButtonToolbar,
                buySuppliesButtonToolbar, accountButtonToolbar, switchToSheetsButtonToolbar,
                toolStripSeparatorSheetStampsToolbar1, switchToRollsDisabledButtonToolbar });

            // Sheet stamps menu strip
            menuStripSheetStamps = new MenuStrip();
            // Matches the toolbar and top panel color set above.
            menuStripSheetStamps.BackColor         = SystemColors.ControlLight;

            /* FILE MENU ITEMS */
            toolStripMenuSheetStampsFile = new ToolStripMenuItem("File");
            toolStripMenuSheetStampsFilePrint = new ToolStripMenuItem("Print...");
            // Print starts disabled, like SheetStampsPrintButton, which calls the same handler;
            // both have to be enabled again elsewhere before printing is possible.
            toolStripMenuSheetStampsFilePrint.Enabled = false;
            toolStripMenuSheetStampsFilePrint.Click += new EventHandler(toolStripMenuSheetStampsFilePrint_Click);
            toolStripMenuSheetStampsFileTestPrint = new ToolStripMenuItem("Test Print...");
            toolStripMenuSheetStampsFileTestPrint.Click += new EventHandler(toolStripMenuSheetStampsFileTestPrint_Click);
            toolStripMenuSheetStampsFilePrintSelected = new ToolStripMenuItem("Print Selected...");
            toolStripMenuSheetStampsFilePrintSelected.Click += new EventHandler(toolStripMenuSheetStampsFilePrintSelected_Click);
            toolStripSeparatorSheetStamps1 = new ToolStripSeparator();
            toolStripMenuSheetStampsFileSwitchToRolls = new ToolStripMenuItem("Switch to DYMO Printable Postage Rolls");
            toolStripMenuSheetStampsFileSwitchToRolls.Click += new EventHandler(toolStripMenuSheetStampsFileSwitchToRolls_Click);
            toolStripSeparatorSheetStamps3 = new ToolStripSeparator();
            toolStripMenuSheetStampsFileExit = new ToolStripMenuItem("Exit");
            toolStripMenuSheetStampsFileExit.Click += new EventHandler(toolStripMenuSheetStampsFileExit_Click);

            // File is the first entry of the menu strip; Account, Supplies and Help are added
            // after it, in that order.
            menuStripSheetStamps.Items.Add(toolStripMenuSheetStampsFile);
            // The dropdown order set by these Add calls is what the user sees: three print
            // entries, a separator, the mode switch, a separator, Exit.
            toolStripMenuSheetStampsFile.DropDownItems.Add(toolStripMenuSheetStampsFilePrint);
            toolStripMenuSheetStampsFile.DropDownItems.Add(toolStripMenuSheetStampsFileTestPrint);
            toolStripMenuSheetStampsFile.DropDownItems.Add(toolStripMenuSheetStampsFilePrintSelected);
            toolStripMenuSheetStampsFile.DropDownItems.Add(toolStripSeparatorSheetStamps1);
            toolStripMenuSheetStampsFile.DropDownItems.Add(toolStripMenuSheetStampsFileSwitchToRolls);
            toolStripMenuSheetStampsFile.DropDownItems.Add(toolStripSeparatorSheetStamps3);
            toolStripMenuSheetStampsFile.DropDownItems.Add(toolStripMenuSheetStampsFileExit);

            /* POSTAGE MENU ITEMS */
            toolStripMenuSheetStampsPostage = new ToolStripMenuItem("Postage");
            toolStripMenuSheetStampsPostageSelectedStamps = new ToolStripMenuItem("Selected Stamps");
            toolStripMenuSheetStampsPostageAllStamps = new ToolStripMenuItem("All Stamps");
            toolStripSeparatorSheetStamps4 = new ToolStripSeparator();
            toolStripMenuSheetStampsPostageBuyPostage = new ToolStripMenuItem("Buy Postage...");
            toolStripMenuSheetStampsPostageBuyPostage.Click += new EventHandler(toolStripMenuSheetStampsPostageBuyPostage_Click);
            
            toolStripMenuSheetStampsPostage.DropDownItems.Add(toolStripSeparatorSheetStamps4);
            toolStripMenuSheetStampsPostage.DropDownItems.Add(toolStripMenuSheetStampsPostageBuyPostage);

            /* ACCOUNT MENU ITEMS */
            toolStripMenuSheetStampsAccount = new ToolStripMenuItem("Account");
            // Account has its own Buy Postage entry with its own handler, separate from the
            // toolbar's buyPostageButton_Click.
            toolStripMenuSheetStampsAccountBuyPostage = new ToolStripMenuItem("Buy Postage...");
            toolStripMenuSheetStampsAccountBuyPostage.Click += new EventHandler(toolStripMenuSheetStampsAccountBuyPostage_Click);
            toolStripSeparatorSheetStamps5 = new ToolStripSeparator();
            toolStripMenuSheetStampsAccountManage = new ToolStripMenuItem("Manage Account...");
            toolStripMenuSheetStampsAccountManage.Click += new EventHandler(toolStripMenuSheetStampsAccountManage_Click);
            toolStripMenuSheetStampsAccountUsage = new ToolStripMenuItem("View Transaction Reports...");
            toolStripMenuSheetStampsAccountUsage.Click += new EventHandler(toolStripMenuSheetStampsAccountUsage_Click);
            toolStripMenuSheetStampsRequestRefund = new ToolStripMenuItem("Request Refund...");
            toolStripMenuSheetStampsRequestRefund.Click += new EventHandler(toolStripMenuSheetStampsRequestRefund_Click);
            toolStripSeparatorSheetStamps6 = new ToolStripSeparator();
            toolStripMenuSheetStampsAccountPreferences = new ToolStripMenuItem("Preferences...");
            toolStripMenuSheetStampsAccountPreferences.Click += new EventHandler(toolStripMenuSheetStampsAccountPreferences_Click);

            // The strip order at this point is File, Account.
            menuStripSheetStamps.Items.Add(toolStripMenuSheetStampsAccount);
            // Dropdown order: Buy Postage, separator, Manage, Transaction Reports, Request Refund,
            // separator, Preferences.
            toolStripMenuSheetStampsAccount.DropDownItems.Add(toolStripMenuSheetStampsAccountBuyPostage);
            toolStripMenuSheetStampsAccount.DropDownItems.Add(toolStripSeparatorSheetStamps5);
            toolStripMenuSheetStampsAccount.DropDownItems.Add(toolStripMenuSheetStampsAccountManage);
            toolStripMenuSheetStampsAccount.DropDownItems.Add(toolStripMenuSheetStampsAccountUsage);
            toolStripMenuSheetStampsAccount.DropDownItems.Add(toolStripMenuSheetStampsRequestRefund);
            toolStripMenuSheetStampsAccount.DropDownItems.Add(toolStripSeparatorSheetStamps6);
            toolStripMenuSheetStampsAccount.DropDownItems.Add(toolStripMenuSheetStampsAccountPreferences);

            /* SUPPLIES MENU ITEMS */
            toolStripMenuSheetStampsSupplies = new ToolStripMenuItem("Supplies");
            // Supplies is attached to the strip before its items exist; items added to its
            // DropDownItems afterwards still show, since the collection is read when the menu
            // opens.
            menuStripSheetStamps.Items.Add(toolStripMenuSheetStampsSupplies);
            toolStripMenuSheetStampsSuppliesBuyLabels = new ToolStripMenuItem("Buy Postage Labels...");
            // Reuses buyToolStripMenuItem_Click and, two lines down,
            // buyMailingToolStripMenuItem_Click, so these entries behave like the matching entries
            // of the other menu.
            toolStripMenuSheetStampsSuppliesBuyLabels.Click += new System.EventHandler(buyToolStripMenuItem_Click);
            toolStripMenuSheetStampsSupplies.DropDownItems.Add(toolStripMenuSheetStampsSuppliesBuyLabels);
            toolStripMenuSheetStampsSuppliesGetUsps = new ToolStripMenuItem("USPS Shipping Supplies...");
            toolStripMenuSheetStampsSuppliesGetUsps.Click += new EventHandler(buyMailingToolStripMenuItem_Click);
            toolStripMenuSheetStampsSupplies.DropDownItems.Add(toolStripMenuSheetStampsSuppliesGetUsps);

            /* HELP MENU ITEMS */
            toolStripMenuSheetStampsHelp = new ToolStripMenuItem("Help");
            toolStripMenuSheetStampsHelpPip = new ToolStripMenuItem("Personalize stamps with your photo...");
            toolStripMenuSheetStampsHelpPip.Click += new EventHandler(toolStripMenuSheetStampsHelpPip_Click);
            toolStripMenuSheetStampsHelpChat = new ToolStripMenuItem("Chat with a support specialist...");
            // Chat and Check for Updates reuse handlers of the other view's menu; the other Help
            // items have sheet-specific handlers.
            toolStripMenuSheetStampsHelpChat.Click += new EventHandler(chatWithASupportSpecialistToolStripMenuItem_Click);
            toolStripMenuSheetStampsHelpWebHelp = new ToolStripMenuItem("DYMO Printable Postage Help...");
            toolStripMenuSheetStampsHelpWebHelp.Click += new EventHandler(toolStripMenuSheetStampsHelpWebHelp_Click);
            toolStripMenuSheetStampsHelpUpdates = new ToolStripMenuItem("Check for Updates...");
            toolStripMenuSheetStampsHelpUpdates.Click += new EventHandler(checkForUpdatesToolStripMenuItem_Click);
            toolStripMenuSheetStampsHelpAbout = new ToolStripMenuItem("About DYMO Printable Postage by Quatalix...");
            toolStripMenuSheetStampsHelpAbout.Click += new EventHandler(toolStripMenuSheetStampsHelpAbout_Click);

            // The items are created in one order but added in another: Web Help, Chat, Pip,
            // Updates, About is the order shown in the menu.
            menuStripSheetStamps.Items.Add(toolStripMenuSheetStampsHelp);
            toolStripMenuSheetStampsHelp.DropDownItems.Add(toolStripMenuSheetStampsHelpWebHelp);
            toolStripMenuSheetStampsHelp.DropDownItems.Add(toolStripMenuSheetStampsHelpChat);
            toolStripMenuSheetStampsHelp.DropDownItems.Add(toolStripMenuSheetStampsHelpPip);
            toolStripMenuSheetStampsHelp.DropDownItems.Add(toolStripMenuSheetStampsHelpUpdates);
            toolStripMenuSheetStampsHelp.DropDownItems.Add(toolStripMenuSheetStampsHelpAbout);

            // The panel moves into the container's content panel and is then docked to fill it, so
            // it resizes with the form.
            toolStripContainerSheetStamps.ContentPanel.Controls.Add(SheetStampsPanel);
            SheetStampsPanel.Dock = DockStyle.Fill;
            // AutoScroll is off, so controls placed beyond the panel's visible area cannot be
            // scrolled to.
            SheetStampsPanel.AutoScroll = false;
            // Toolbar and menu strip share the top ToolStripPanel, which arranges both.
            toolStripContainerSheetStamps.TopToolStripPanel.Controls.Add(toolbarSheetStamps);
            toolStripContainerSheetStamps.TopToolStripPanel.Controls.Add(menuStripSheetStamps);
            toolStripContainerSheetStamps.TopToolStripPanel.Margin = new Padding(0, 0, 0, 2);
            // The container is docked to fill, so it covers the form's client area that other
            // docked controls leave free.
            this.Controls.Add(toolStripContainerSheetStamps);

            // Stamps
            ShadowPanel.ShadowPanel sheetShadowPanel = new ShadowPanel.ShadowPanel();
            // Added before sizing and placing; the shadow panel's Location is relative to
            // SheetStampsPanel.
            SheetStampsPanel.Controls.Add(sheetShadowPanel);
            sheetShadowPanel.TabStop = false;
            // Sizes are scaled by the DPI factors and truncated by the int cast. At a factor of
            // 1.5, 355 gives 532 and 458 gives 687.
            sheetShadowPanel.Size = new Size((int)(355F * DpiXfactor), (int)(458F * DpiYfactor));
            // The panel sits 24 scaled units in from the left and top of SheetStampsPanel;
            // PrintSummaryLBL, PrintSummaryLBL2 and SelectAllButton are placed relative to it.
            sheetShadowPanel.Location = new Point((int)(24F * DpiXfactor), (int)(24F * DpiYfactor));

            BlankSheet = new PictureBox();
            // The sheet is 5 scaled units smaller than the shadow panel each way and sits at its
            // top-left corner. This leaves a strip on the right and bottom; at a factor of 1.5
            // that is 532 − 525 = 7 pixels wide.
            BlankSheet.Size = new Size((int)(350F * DpiXfactor),(int)(453F * DpiYfactor));
            BlankSheet.Location = new Point(0, 0);
            BlankSheet.BorderStyle = BorderStyle.FixedSingle;
            sheetShadowPanel.Controls.Add(BlankSheet);
            // All mouse handling on the blank sheet goes through these three handlers: down, move
            // and up.
            BlankSheet.MouseDown += new MouseEventHandler(BlankSheet_MouseDown);
            BlankSheet.MouseMove += new MouseEventHandler(BlankSheet_MouseMove);
            BlankSheet.MouseUp += new MouseEventHandler(BlankSheet_MouseUp);

            // Sheet stamps panel contents
            SheetStampsMailPieceImageCB = new ImageComboBox();
            // First tab stop of the sheet view; the controls after it chain their TabIndex from
            // this one.
            SheetStampsMailPieceImageCB.TabIndex = 1;
            SheetStampsMailPieceImageCB.Font = MailPieceImageCB.Font;
            SheetStampsMailPieceImageCB.BackColor = MailPieceImageCB.BackColor;
            SheetStampsMailPieceImageCB.ForeColor = MailPieceImageCB.ForeColor;
            SheetStampsMailPieceImageCB.DropDownStyle = MailPieceImageCB.DropDownStyle;
            // The same ImageList object is assigned, so both combo boxes draw their entries from
            // one list.
            SheetStampsMailPieceImageCB.ImageList = MailPieceImageCB.ImageList;
            SheetStampsMailPieceImageCB.DropDownHeight = MailPieceImageCB.DropDownHeight;
            SheetStampsMailPieceImageCB.DropDownWidth = MailPieceImageCB.DropDownWidth;
            SheetStampsMailPieceImageCB.DrawMode = MailPieceImageCB.DrawMode;
            // Size is copied from MailPieceImageCB; the combo box is then added to the panel, and
            // its location is computed from that control.
            SheetStampsMailPieceImageCB.Size = MailPieceImageCB.Size;
            SheetStampsPanel.Controls.Add(SheetStampsMailPieceImageCB);
            // Every control that mirrors one of the other view is moved 70 scaled units right and
            // 30 down from that control's location; both offsets are scaled with DpiXfactor. At
            // DpiXfactor 1.25 that is 87 right and 37 down.
            SheetStampsMailPieceImageCB.Location = new Point(MailPieceImageCB.Location.X + (int)(70 * DpiXfactor), MailPieceImageCB.Location.Y + (int)(30 * DpiXfactor));
            // Wired after Items and other settings are copied; no items are added here, so no
            // selection change fires during setup.
            SheetStampsMailPieceImageCB.SelectedIndexChanged += new EventHandler(SheetStampsMailPieceImageCB_SelectedIndexChanged);

            Label sheetStampsSelectMailPieceTypeLBL = new Label();
            SheetStampsPanel.Controls.Add(sheetStampsSelectMailPieceTypeLBL);
            sheetStampsSelectMailPieceTypeLBL.AutoSize = true;
            sheetStampsSelectMailPieceTypeLBL.TextAlign = ContentAlignment.MiddleLeft;
            // Each step heading uses Segoe UI 12 in VistaMainInstructionBlue, and a numbered
            // circle image sits beside it.
            sheetStampsSelectMailPieceTypeLBL.Font = new System.Drawing.Font("Segoe UI", 12F, FontStyle.Regular);
            // BackColor is copied once from the panel, so a later change to
            // SheetStampsPanel.BackColor does not reach this label.
            sheetStampsSelectMailPieceTypeLBL.BackColor = SheetStampsPanel.BackColor;
            sheetStampsSelectMailPieceTypeLBL.ForeColor = VistaMainInstructionBlue;
            sheetStampsSelectMailPieceTypeLBL.Text = "Select the type of mailpiece";
            sheetStampsSelectMailPieceTypeLBL.Location = new Point(MailpieceLBL.Location.X + (int)(70 * DpiXfactor), MailpieceLBL.Location.Y + (int)(30 * DpiXfactor));

            PictureBox pictureBoxSheetStampsCircle1 = new PictureBox();
            pictureBoxSheetStampsCircle1.SizeMode = PictureBoxSizeMode.Zoom;
            SheetStampsPanel.Controls.Add(pictureBoxSheetStampsCircle1);
            // Each circle image is loaded from an embedded resource in the same way as the toolbar
            // images.
            pictureBoxSheetStampsCircle1.Image = new Bitmap(typeof(MainForm), "Circle1.png");
            // 29 scaled units square, with Zoom keeping the image's aspect. At a factor of 1.25,
            // 36.25 truncates to 36 pixels.
            pictureBoxSheetStampsCircle1.Size = new Size((int)(29F * DpiXfactor), (int)(29F * DpiYfactor));
            pictureBoxSheetStampsCircle1.Location = new Point(MailpiecePB.Location.X + (int)(70 * DpiXfactor), MailpiecePB.Location.Y + (int)(30 * DpiXfactor));

            SelectAllButton = new Button();
            SelectAllButton.TabIndex = 6;
            SelectAllButton.Font = new System.Drawing.Font("Segoe UI", 9F, FontStyle.Regular);
            SelectAllButton.Text = "Select All";
            // Width and height of the button are scaled with DpiYfactor and DpiXfactor
            // respectively.
            SelectAllButton.Size = new Size((int)(70F * DpiYfactor), (int)(24F * DpiXfactor));
            SheetStampsPanel.Controls.Add(SelectAllButton);
            // Left-aligned with the shadow panel, with its bottom edge 2 scaled units above the
            // panel's top.
            SelectAllButton.Location = new Point(sheetShadowPanel.Left, sheetShadowPanel.Top - SelectAllButton.Height - (int)(2F * DpiXfactor));
            SelectAllButton.Click += new EventHandler(SelectAllButton_Click);
            // Hidden at startup; the button is created and wired now so it only needs to be made
            // visible later.
            SelectAllButton.Visible = false;

            SheetStampsMailpieceGuideMeButton = new Button();
            SheetStampsMailpieceGuideMeButton.Font = MailpieceGuideMeButton.Font;
            SheetStampsMailpieceGuideMeButton.Text = MailpieceGuideMeButton.Text;
            SheetStampsMailpieceGuideMeButton.Size = MailpieceGuideMeButton.Size;
            // Tab order continues from the mail-piece combo box: 1 there, 2 here.
            SheetStampsMailpieceGuideMeButton.TabIndex = SheetStampsMailPieceImageCB.TabIndex + 1;
            // The guide button has its own sheet-view handler, not MailpieceGuideMeButton's.
            SheetStampsMailpieceGuideMeButton.Click += new EventHandler(SheetStampsMailpieceGuideMeButton_Click);
            SheetStampsPanel.Controls.Add(SheetStampsMailpieceGuideMeButton);
            SheetStampsMailpieceGuideMeButton.Location = new Point(MailpieceGuideMeButton.Location.X + (int)(70 * DpiXfactor), MailpieceGuideMeButton.Location.Y + (int)(30 * DpiXfactor));

            SheetStampsPostageValueCB = new PostageValueIndentComboBox();
            // Becomes tab index 3.
            SheetStampsPostageValueCB.TabIndex = SheetStampsMailpieceGuideMeButton.TabIndex + 1;
            SheetStampsPostageValueCB.Font = PostageValueCB.Font;
            SheetStampsPostageValueCB.BackColor = PostageValueCB.BackColor;
            SheetStampsPostageValueCB.ForeColor = PostageValueCB.ForeColor;
            SheetStampsPostageValueCB.DropDownStyle = PostageValueCB.DropDownStyle;
            SheetStampsPostageValueCB.DropDownHeight = PostageValueCB.DropDownHeight;
            SheetStampsPostageValueCB.DropDownWidth = PostageValueCB.DropDownWidth;
            SheetStampsPostageValueCB.DrawMode = PostageValueCB.DrawMode;
            SheetStampsPostageValueCB.Size = PostageValueCB.Size;
            SheetStampsPanel.Controls.Add(SheetStampsPostageValueCB);
            SheetStampsPostageValueCB.Location = new Point(PostageValueCB.Location.X + (int)(70 * DpiXfactor), PostageValueCB.Location.Y + (int)(30 * DpiXfactor));
            SheetStampsPostageValueCB.SelectedIndexChanged += new EventHandler(SheetStampsPostageValueCB_SelectedIndexChanged);

            SheetStampsZIPCodeTB = new TextBox();
            // Starts with zipCodeCaption as its text, the same text the shared Enter and Leave
            // handlers deal with.
            SheetStampsZIPCodeTB.Text = zipCodeCaption;
            SheetStampsZIPCodeTB.ForeColor = ZIPCodeTB.ForeColor;
            SheetStampsZIPCodeTB.BackColor = ZIPCodeTB.BackColor;
            SheetStampsZIPCodeTB.Font = ZIPCodeTB.Font;
            // Visibility is copied once from ZIPCodeTB; later changes to that box do not reach
            // this one except through the handlers wired below.
            SheetStampsZIPCodeTB.Visible = ZIPCodeTB.Visible;
            SheetStampsZIPCodeTB.Size = ZIPCodeTB.Size;
            SheetStampsPanel.Controls.Add(SheetStampsZIPCodeTB);
            // Tab index 4, after the postage combo box.
            SheetStampsZIPCodeTB.TabIndex = SheetStampsPostageValueCB.TabIndex + 1;
            // Placed directly under the postage combo box, at the same X and 30 scaled units
            // lower.
            SheetStampsZIPCodeTB.Location = new Point(SheetStampsPostageValueCB.Location.X, SheetStampsPostageValueCB.Location.Y + (int)(30 * DpiXfactor));
            // These five handlers are the ones used by ZIPCodeTB, so they receive either text box
            // as sender.
            SheetStampsZIPCodeTB.TextChanged += new EventHandler(ZIPCodeTB_TextChanged);
            SheetStampsZIPCodeTB.VisibleChanged += new EventHandler(ZIPCodeTB_VisibleChanged);
            SheetStampsZIPCodeTB.Enter += new EventHandler(ZIPCodeTB_Enter);
            SheetStampsZIPCodeTB.Leave += new EventHandler(ZIPCodeTB_Leave);
            SheetStampsZIPCodeTB.KeyPress += new KeyPressEventHandler(ZIPCodeTB_KeyPress);

            SheetStampsZIPCodeReqLBL = new Label();
            SheetStampsZIPCodeReqLBL.Text = ZIPCodeReqLBL.Text;
            SheetStampsZIPCodeReqLBL.ForeColor = ZIPCodeReqLBL.ForeColor;
            SheetStampsZIPCodeReqLBL.BackColor = ZIPCodeReqLBL.BackColor;
            SheetStampsZIPCodeReqLBL.Font = ZIPCodeReqLBL.Font;
            SheetStampsZIPCodeReqLBL.Size = ZIPCodeReqLBL.Size;
            SheetStampsZIPCodeReqLBL.Visible = ZIPCodeReqLBL.Visible;
            SheetStampsPanel.Controls.Add(SheetStampsZIPCodeReqLBL);
            // Centers the label vertically on the text box: with a 23-pixel box and a 15-pixel
            // label the offset is (23 − 15) / 2 = 4. Integer division drops half pixels.
            int sheetStampsZipCodeReqLBLVerticalOffset = (SheetStampsZIPCodeTB.Height - SheetStampsZIPCodeReqLBL.Height) / 2;
            // The label starts 5 scaled units to the right of the text box's right edge.
            SheetStampsZIPCodeReqLBL.Location = new Point(SheetStampsZIPCodeTB.Location.X + SheetStampsZIPCodeTB.Width + (int)(5 * DpiXfactor), SheetStampsZIPCodeTB.Location.Y + sheetStampsZipCodeReqLBLVerticalOffset);

            Label sheetStampsPostageValueLBL = new Label();
            SheetStampsPanel.Controls.Add(sheetStampsPostageValueLBL);
            sheetStampsPostageValueLBL.AutoSize = true;
            sheetStampsPostageValueLBL.TextAlign = ContentAlignment.MiddleLeft;
            sheetStampsPostageValueLBL.Font = new System.Drawing.Font("Segoe UI", 12F, FontStyle.Regular);
            sheetStampsPostageValueLBL.BackColor = SheetStampsPanel.BackColor;
            sheetStampsPostageValueLBL.ForeColor = VistaMainInstructionBlue;
            sheetStampsPostageValueLBL.Text = "Select the postage value";
            sheetStampsPostageValueLBL.Location = new Point(PostageValueLBL.Location.X + (int)(70 * DpiXfactor), PostageValueLBL.Location.Y + (int)(30 * DpiXfactor));

            PictureBox pictureBoxSheetStampsCircle2 = new PictureBox();
            pictureBoxSheetStampsCircle2.SizeMode = PictureBoxSizeMode.Zoom;
            SheetStampsPanel.Controls.Add(pictureBoxSheetStampsCircle2);
            pictureBoxSheetStampsCircle2.Image = new Bitmap(typeof(MainForm), "Circle2.png");
            pictureBoxSheetStampsCircle2.Size = new Size((int)(29F * DpiXfactor), (int)(29F * DpiYfactor));
            pictureBoxSheetStampsCircle2.Location = new Point(PostageValuePB.Location.X + (int)(70 * DpiXfactor), PostageValuePB.Location.Y + (int)(30 * DpiXfactor));

            SheetStampsNumberPrintCB = new OwnerDrawComboBox();
            SheetStampsPanel.Controls.Add(SheetStampsNumberPrintCB);
            SheetStampsNumberPrintCB.TabIndex = SheetStampsZIPCodeTB.TabIndex + 1;
            // OwnerDrawVariable means items are drawn by the control's own drawing code rather
            // than the default.
            SheetStampsNumberPrintCB.DrawMode = DrawMode.OwnerDrawVariable;
            SheetStampsNumberPrintCB.DropDownStyle = ComboBoxStyle.DropDownList;
            SheetStampsNumberPrintCB.Size = SheetStampsPostageValueCB.Size;
            // Five visible rows, one for each of the five entries, so the whole list shows without
            // scrolling.
            SheetStampsNumberPrintCB.MaxDropDownItems = 5;
            SheetStampsNumberPrintCB.Items.AddRange(new object[] { "1 Sheet", "2 Sheets", "3 Sheets", "4 Sheets", "5 Sheets" });
            // Selected before the SelectedIndexChanged handler is attached, so setting the initial
            // value to "1 Sheet" does not run SheetStampsNumberPrintCB_SelectedIndexChanged.
            SheetStampsNumberPrintCB.SelectedIndex = 0;
            SheetStampsNumberPrintCB.Font = new System.Drawing.Font("Segoe UI", 9F, FontStyle.Regular);
            // Placed at the position of QuantityUpDown from the other view, shifted like the other
            // mirrored controls.
            SheetStampsNumberPrintCB.Location = new Point(QuantityUpDown.Location.X + (int)(70 * DpiXfactor), QuantityUpDown.Location.Y + (int)(30 * DpiXfactor));
            SheetStampsNumberPrintCB.SelectedIndexChanged += new EventHandler(SheetStampsNumberPrintCB_SelectedIndexChanged);

            Label sheetStampsNumberPrintLBL = new Label();
            SheetStampsPanel.Controls.Add(sheetStampsNumberPrintLBL);
            sheetStampsNumberPrintLBL.AutoSize = true;
            sheetStampsNumberPrintLBL.TextAlign = ContentAlignment.MiddleLeft;
            sheetStampsNumberPrintLBL.Font = new System.Drawing.Font("Segoe UI", 12F, FontStyle.Regular);
            sheetStampsNumberPrintLBL.BackColor = SheetStampsPanel.BackColor;
            sheetStampsNumberPrintLBL.ForeColor = VistaMainInstructionBlue;
            sheetStampsNumberPrintLBL.Text = "Select the number of sheets to print";
            sheetStampsNumberPrintLBL.Location = new Point(NumberPrintLBL.Location.X + (int)(70 * DpiXfactor), NumberPrintLBL.Location.Y + (int)(30 * DpiXfactor));

            PictureBox pictureBoxSheetStampsCircle3 = new PictureBox();
            pictureBoxSheetStampsCircle3.SizeMode = PictureBoxSizeMode.Zoom;
            SheetStampsPanel.Controls.Add(pictureBoxSheetStampsCircle3);
            pictureBoxSheetStampsCircle3.Image = new Bitmap(typeof(MainForm), "Circle3.png");
            pictureBoxSheetStampsCircle3.Size = new Size((int)(29F * DpiXfactor), (int)(29F * DpiYfactor));
            pictureBoxSheetStampsCircle3.Location = new Point(NumberSheetsPB.Location.X + (int)(70 * DpiXfactor), NumberSheetsPB.Location.Y + (int)(30 * DpiXfactor));

            SheetStampsReferenceIdCB = new System.Windows.Forms.ComboBox();
            // Follows the number-of-sheets combo box in tab order.
            SheetStampsReferenceIdCB.TabIndex = SheetStampsNumberPrintCB.TabIndex + 1;
            SheetStampsReferenceIdCB.Font = ReferenceIdCB.Font;
            SheetStampsReferenceIdCB.BackColor = ReferenceIdCB.BackColor;
            SheetStampsReferenceIdCB.ForeColor = ReferenceIdCB.ForeColor;
            SheetStampsReferenceIdCB.DropDownStyle = ReferenceIdCB.DropDownStyle;
            SheetStampsReferenceIdCB.DropDownHeight = ReferenceIdCB.DropDownHeight;
            SheetStampsReferenceIdCB.DropDownWidth = ReferenceIdCB.DropDownWidth;
            SheetStampsReferenceIdCB.MaxDropDownItems = 10;
            SheetStampsReferenceIdCB.DrawMode = ReferenceIdCB.DrawMode;
            SheetStampsReferenceIdCB.Size = ReferenceIdCB.Size;
            SheetStampsReferenceIdCB.MaximumSize = ReferenceIdCB.MaximumSize;
            // Auto-complete suggests from the combo box's own list, so it only knows the entries
            // copied in below.
            SheetStampsReferenceIdCB.AutoCompleteSource = AutoCompleteSource.ListItems;
            SheetStampsReferenceIdCB.AutoCompleteMode = AutoCompleteMode.Suggest;
            SheetStampsReferenceIdCB.MaxLength = ReferenceIdCB.MaxLength;
            SheetStampsPanel.Controls.Add(SheetStampsReferenceIdCB);
            SheetStampsReferenceIdCB.Location = new Point(ReferenceIdCB.Location.X + (int)(70 * DpiXfactor), ReferenceIdCB.Location.Y + (int)(30 * DpiXfactor));
            // Leave, DropDownClosed and SelectionChangeCommitted go to ReferenceIdCB's handlers,
            // shared with the other view.
            SheetStampsReferenceIdCB.Leave += new EventHandler(ReferenceIdCB_Leave);
            // Two DropDown handlers: SheetStampsReferenceIdCB_DropDown is subscribed first and so
            // runs before the shared ReferenceIdCB_DropDown each time the list opens.
            SheetStampsReferenceIdCB.DropDown += new EventHandler(SheetStampsReferenceIdCB_DropDown);
            SheetStampsReferenceIdCB.DropDown += new EventHandler(ReferenceIdCB_DropDown);
            SheetStampsReferenceIdCB.DropDownClosed += new EventHandler(ReferenceIdCB_DropDownClosed);
            SheetStampsReferenceIdCB.SelectionChangeCommitted += new EventHandler(ReferenceIdCB_SelectionChangeCommitted);
            // The array is sized to the current item count, so an empty list yields an empty array
            // and AddRange adds nothing.
            object[] items = new object[ReferenceIdCB.Items.Count];
            // Copies the item references as they stand now; afterwards the two combo boxes keep
            // separate item collections.
            ReferenceIdCB.Items.CopyTo(items, 0);
            SheetStampsReferenceIdCB.Items.AddRange(items);
            // Text is set after the items are added, so it can match an entry already in the list.
            SheetStampsReferenceIdCB.Text = ReferenceIdCB.Text;

            Step4LBL = new Label();
            SheetStampsPanel.Controls.Add(Step4LBL);
            Step4LBL.AutoSize = true;
            Step4LBL.TextAlign = ContentAlignment.MiddleLeft;
            Step4LBL.Font = new System.Drawing.Font("Segoe UI", 12F, FontStyle.Regular);
            Step4LBL.BackColor = SheetStampsPanel.BackColor;
            Step4LBL.ForeColor = VistaMainInstructionBlue;
            // The heading text is taken from ReferenceIdLBL rather than written out.
            Step4LBL.Text = ReferenceIdLBL.Text;
            Step4LBL.Location = new Point(ReferenceIdLBL.Location.X + (int)(70 * DpiXfactor), ReferenceIdLBL.Location.Y + (int)(30 * DpiXfactor));

            CircleNumberPB4 = new PictureBox();
            CircleNumberPB4.SizeMode = PictureBoxSizeMode.Zoom;
            SheetStampsPanel.Controls.Add(CircleNumberPB4);
            CircleNumberPB4.Image = new Bitmap(typeof(MainForm), "Circle4.png");
            CircleNumberPB4.Size = new Size((int)(29F * DpiXfactor), (int)(29F * DpiYfactor));
            CircleNumberPB4.Location = new Point(ReferenceIdPB.Location.X + (int)(70 * DpiXfactor), ReferenceIdPB.Location.Y + (int)(30 * DpiXfactor));

            // The account panel is a second ShadowPanel, sized like AccountShadowPanel and placed
            // at that panel's position shifted like the other mirrored controls.
            SheetStampsAccountPanel = new ShadowPanel.ShadowPanel();
            SheetStampsPanel.Controls.Add(SheetStampsAccountPanel);
            SheetStampsPanel.TabStop = false;
            SheetStampsAccountPanel.Size = AccountShadowPanel.Size;
            SheetStampsAccountPanel.PanelColor = SystemColors.ControlLightLight;
            // Transparent BackColor, while PanelColor sets the panel's own fill.
            SheetStampsAccountPanel.BackColor = Color.Transparent;
            SheetStampsAccountPanel.ForeColor = AccountShadowPanel.ForeColor;
            SheetStampsAccountPanel.BorderStyle = BorderStyle.None;
            SheetStampsAccountPanel.BorderColor = Color.DarkSlateGray;
            SheetStampsAccountPanel.Location = new Point(AccountShadowPanel.Location.X + (int)(70 * DpiXfactor), AccountShadowPanel.Location.Y + (int)(30 * DpiXfactor));

            Label newaccountbalanceLabel1 = new Label();
            newaccountbalanceLabel1.TextAlign = ContentAlignment.MiddleLeft;
            newaccountbalanceLabel1.Font = BalanceLabel1.Font;
            // Copies the account panel's transparent BackColor, so the label shows the panel's
            // fill.
            newaccountbalanceLabel1.BackColor = SheetStampsAccountPanel.BackColor;
            newaccountbalanceLabel1.ForeColor = BalanceLabel1.ForeColor;
            newaccountbalanceLabel1.Text = "Current Balance:";
            SheetStampsAccountPanel.Controls.Add(newaccountbalanceLabel1);
            newaccountbalanceLabel1.Size = BalanceLabel1.Size;
            // Child positions are relative to the account panel, so copying BalanceLabel1's
            // location puts this label where that label sits in its own panel.
            newaccountbalanceLabel1.Location = BalanceLabel1.Location;

            CurrentBalanceLBL = new Label();
            CurrentBalanceLBL.AutoSize = false;
            // Width is what remains right of the caption label less 15 scaled units; at factor 1
            // in a 250-wide panel with the caption ending at 120, that is 250 − 120 − 15 = 115.
            CurrentBalanceLBL.Size = new Size(SheetStampsAccountPanel.Width - newaccountbalanceLabel1.Right - (int)(15 * DpiXfactor), newaccountbalanceLabel1.Height);
            CurrentBalanceLBL.TextAlign = ContentAlignment.MiddleRight;
            CurrentBalanceLBL.Font = BalanceLabel2.Font;
            CurrentBalanceLBL.BackColor = SheetStampsAccountPanel.BackColor;
            CurrentBalanceLBL.ForeColor = BalanceLabel2.ForeColor;
            // Empty until the balance is filled in elsewhere.
            CurrentBalanceLBL.Text = string.Empty;
            SheetStampsAccountPanel.Controls.Add(CurrentBalanceLBL);
            // Size and Location are then taken from BalanceLabel2, so the label ends up with that
            // label's size and position inside the account panel.
            CurrentBalanceLBL.Size = BalanceLabel2.Size;
            CurrentBalanceLBL.Location = BalanceLabel2.Location;

            Label totalPrintCostCaptionLabel = new Label();
            totalPrintCostCaptionLabel.TextAlign = ContentAlignment.MiddleLeft;
            totalPrintCostCaptionLabel.Font = PostageTotalLabel1.Font;
            totalPrintCostCaptionLabel.BackColor = PostageTotalLabel1.BackColor;
            totalPrintCostCaptionLabel.ForeColor = PostageTotalLabel1.ForeColor;
            totalPrintCostCaptionLabel.Text = "Total Print Cost:";
            SheetStampsAccountPanel.Controls.Add(totalPrintCostCaptionLabel);
            totalPrintCostCaptionLabel.Size = PostageTotalLabel1.Size;
            totalPrintCostCaptionLabel.Location = PostageTotalLabel1.Location;

            TotalPrintCostLBL = new Label();
            // Computed like CurrentBalanceLBL's width, from the caption label's right edge and a
            // 15-unit margin.
            TotalPrintCostLBL.Size = new Size(SheetStampsAccountPanel.Width - totalPrintCostCaptionLabel.Right - (int)(15 * DpiXfactor), totalPrintCostCaptionLabel.Height);
            TotalPrintCostLBL.TextAlign = ContentAlignment.MiddleRight;
            TotalPrintCostLBL.Font = PostageTotalLabel2.Font;
            TotalPrintCostLBL.BackColor = PostageTotalLabel2.BackColor;
            TotalPrintCostLBL.ForeColor = PostageTotalLabel2.ForeColor;
            TotalPrintCostLBL.Text = string.Empty;
            SheetStampsAccountPanel.Controls.Add(TotalPrintCostLBL);
            // As with the balance label, the final size and position come from PostageTotalLabel2.
            TotalPrintCostLBL.Size = PostageTotalLabel2.Size;
            TotalPrintCostLBL.Location = PostageTotalLabel2.Location;

            Step5LBL = new Label();
            SheetStampsPanel.Controls.Add(Step5LBL);
            Step5LBL.AutoSize = true;
            Step5LBL.TextAlign = ContentAlignment.MiddleLeft;
            Step5LBL.Font = new System.Drawing.Font("Segoe UI", 12F, FontStyle.Regular);
            Step5LBL.BackColor = SheetStampsPanel.BackColor;
            Step5LBL.ForeColor = VistaMainInstructionBlue;
            Step5LBL.Text = "Review postage total and print";
            // Step 5 heading, positioned from ReviewAndPrintLBL like the other mirrored controls.
            Step5LBL.Location = new Point(ReviewAndPrintLBL.Location.X + (int)(70 * DpiXfactor), ReviewAndPrintLBL.Location.Y + (int)(30 * DpiXfactor));

            CircleNumberPB5 = new PictureBox();
            SheetStampsPanel.Controls.Add(CircleNumberPB5);
            CircleNumberPB5.SizeMode = PictureBoxSizeMode.Zoom;
            CircleNumberPB5.Image = new Bitmap(typeof(MainForm), "Circle5.png");
            CircleNumberPB5.Size = new Size((int)(29F * DpiXfactor), (int)(29F * DpiYfactor));
            CircleNumberPB5.Location = new Point(ReviewAndPrintPB.Location.X + (int)(70 * DpiXfactor), ReviewAndPrintPB.Location.Y + (int)(30 * DpiXfactor));

            SheetStampsPrintButton = new System.Windows.Forms.Button();
            // Tab index follows the number-of-sheets combo box.
            SheetStampsPrintButton.TabIndex = SheetStampsNumberPrintCB.TabIndex + 1;
            SheetStampsPrintButton.Size = PrintButton.Size;
            SheetStampsPrintButton.Font = PrintButton.Font;
            SheetStampsPrintButton.Text = PrintButton.Text;
            SheetStampsPrintButton.TextAlign = ContentAlignment.MiddleCenter;
            SheetStampsPrintButton.FlatStyle = PrintButton.FlatStyle;
            // Starts disabled, like the File menu's Print item, which uses the same handler.
            SheetStampsPrintButton.Enabled = false;
            SheetStampsPanel.Controls.Add(SheetStampsPrintButton);
            SheetStampsPrintButton.Location = new Point(PrintButton.Location.X + (int)(70 * DpiXfactor), PrintButton.Location.Y + (int)(30 * DpiXfactor));
            // Same handler as File > Print, so the button and the menu item behave alike.
            SheetStampsPrintButton.Click += new EventHandler(toolStripMenuSheetStampsFilePrint_Click);

            SheetStampsTestPrintButton = new System.Windows.Forms.Button();
            // Placed directly after the print button in tab order.
            SheetStampsTestPrintButton.TabIndex = SheetStampsPrintButton.TabIndex + 1;
            SheetStampsTestPrintButton.Size = TestPrintButton.Size;
            SheetStampsTestPrintButton.Font = TestPrintButton.Font;
            SheetStampsTestPrintButton.Text = TestPrintButton.Text;
            SheetStampsTestPrintButton.TextAlign = TestPrintButton.TextAlign;
            SheetStampsTestPrintButton.FlatStyle = TestPrintButton.FlatStyle;
            SheetStampsPanel.Controls.Add(SheetStampsTestPrintButton);
            SheetStampsTestPrintButton.Location = new Point(TestPrintButton.Location.X + (int)(70 * DpiXfactor), TestPrintButton.Location.Y + (int)(30 * DpiXfactor));
            // Same handler as File > Test Print. Unlike the print button, this one starts enabled,
            // as does its menu item.
            SheetStampsTestPrintButton.Click += new EventHandler(toolStripMenuSheetStampsFileTestPrint_Click);

            PrintSummaryLBL = new Label();
            SheetStampsPanel.Controls.Add(PrintSummaryLBL);
            PrintSummaryLBL.AutoSize = true;
            PrintSummaryLBL.TextAlign = ContentAlignment.MiddleLeft;
            // The font is set here, before PrintSummaryLBL2 measures text with it a few lines
            // down; the measured height depends on this order.
            PrintSummaryLBL.Font = new System.Drawing.Font("Segoe UI", 9F, FontStyle.Regular);
            PrintSummaryLBL.ForeColor = Color.DarkSlateGray;
            // Left-aligned with the shadow panel and 6 scaled units below its bottom edge. At
            // DpiYfactor 1.5, 6 × 1.5 = 9 pixels.
            PrintSummaryLBL.Location = new Point(sheetShadowPanel.Left, (int) (sheetShadowPanel.Bottom + 6*DpiYfactor));

            PrintSummaryLBL2 = new Label();
            SheetStampsPanel.Controls.Add(PrintSummaryLBL2);
            PrintSummaryLBL2.AutoSize = false;
            // The height is one line of the summary font. (PrintSummaryLBL has no text yet, and an
            // AutoSize label with no text is shorter than a line under Mono: the text would not show.)
            PrintSummaryLBL2.Size = new Size(sheetShadowPanel.Width / 2, TextRenderer.MeasureText("0", PrintSummaryLBL.Font).Height);
            // Right-aligned text in a fixed-width box keeps the count flush with the right end of
            // the label as its length changes.
            PrintSummaryLBL2.TextAlign = ContentAlignment.MiddleRight;
            PrintSummaryLBL2.Font = new System.Drawing.Font("Segoe UI", 9F, FontStyle.Regular);
            PrintSummaryLBL2.ForeColor = Color.DarkSlateGray;
            // Initial text for zero selected stamps.
            PrintSummaryLBL2.Text = "0 stamps selected.";
            // The label's right edge sits 5 pixels (not scaled) inside the shadow panel's right
            // edge, on the same line as PrintSummaryLBL. At factor 1 the panel spans 24 to 379 and
            // the label is 355 / 2 = 177 wide, giving X = 379 − 5 − 177 = 197.
            PrintSummaryLBL2.Location = new Point(sheetShadowPanel.Right - 5 - PrintSummaryLBL2.Width, PrintSummaryLBL.Top);

            StampCount    = 24;
            // MaxColumnCount is assigned before InitStamps runs, so it already holds 6 during that
            // call; StampCount is passed as the argument.
            MaxColumnCount = 6;
            InitStamps(StampCount);
        }
    }
}
