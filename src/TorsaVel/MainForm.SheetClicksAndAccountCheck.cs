/*
 * Handles mouse input on a sheet of stamp cells and checks the postage account against remote
 * services. Mouse-down finds the clicked cell by hit-testing each stamp's Bounds, then changes the
 * Selected flags and redraws only the cells that changed before one refresh of the sheet. A plain
 * click sets bMouseDown, which makes mouse-move draw drag feedback until mouse-up clears it.
 * CheckAccount fetches account status and details, copies them into PostageAccount and picks the
 * account type. When bProcessingXML is set, most failures go to LastErrorCode and LastError
 * instead of dialogs, and balance labels are refreshed only in interactive runs.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using Microsoft.Win32;
using System.Windows;
using System.Threading;
using System.Security.Principal;
using System.Windows.Forms;
using System.Diagnostics;


namespace TorsaVel
{
	public partial class MainForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Runs on every mouse-down over the sheet. It records the point and cell for a later drag,
		/// and applies one of four left-click selection rules or opens the context menu on
		/// right-click. The selected-count label at the end is skipped by each early return, so a
		/// click that changes nothing leaves the old count in place.
		/// </summary>
		private void BlankSheet_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			int colIndex = -1;
			int rowIndex = -1;
			int shiftBlockFirstColIndex = -1;
			int shiftBlockLastColIndex = -1;
			int shiftBlockFirstRowIndex = -1;
			int shiftBlockLastRowIndex = -1;

			// Set this value so we can start drag/drop from here.
			MouseDownPoint.X = e.X;
			MouseDownPoint.Y = e.Y;

			// The result is a stamp index, int.MaxValue for a point outside the whole grid, or -1
			// for a gap between cells inside it.
			SheetStampClickedIndex = ReturnStampIndexFromClick(e.X, e.Y);

			MouseDownIndex = SheetStampClickedIndex;

			if (e.Button == MouseButtons.Left) // Left button clicks to select, deselect stamps.
			{
				// Shift-click selects the rectangle that encloses both the current selection and
				// the clicked cell, and deselects everything outside it. For example, with
				// MaxColumnCount 4, a selected index 1 (row 0, col 1) and a click on index 10 (row
				// 2, col 2) give rows 0 to 2 and cols 1 to 2, which selects 1, 2, 5, 6, 9 and 10.
				if ((Control.ModifierKeys & Keys.Shift) != 0) // Left click with shift to select/deselect a range of stamps.
				{
					// A click on the blank area gives int.MaxValue, which exceeds StampCount, so
					// shift-click outside the grid changes nothing.
					if (SheetStampClickedIndex < 0 || SheetStampClickedIndex > StampCount)
						return;

					// Find all the selected stamps
					for (int i = 0; i < StampCount; i++)
					{
						if (Stamp[i].Selected)
						{
							// Stamps are laid out row by row, so division and remainder by
							// MaxColumnCount give the grid row and column of index i.
							rowIndex = i / MaxColumnCount;
							colIndex = i % MaxColumnCount;

							if (colIndex >= 0 && (shiftBlockFirstColIndex > colIndex || shiftBlockFirstColIndex == -1))
								shiftBlockFirstColIndex = colIndex;

							if (colIndex >= 0 && (shiftBlockLastColIndex < colIndex || shiftBlockLastColIndex == -1))
								shiftBlockLastColIndex = colIndex;

							if (rowIndex >= 0 && (shiftBlockFirstRowIndex > rowIndex || shiftBlockFirstRowIndex == -1))
								shiftBlockFirstRowIndex = rowIndex;

							if (colIndex >= 0 && (shiftBlockLastRowIndex < rowIndex || shiftBlockLastRowIndex == -1))
								shiftBlockLastRowIndex = rowIndex;
						}
					}

					// With nothing selected the bounds stay at -1, and shift-click does nothing
					// rather than selecting a rectangle anchored at the grid origin.
					if (shiftBlockFirstColIndex < 0 || shiftBlockLastColIndex < 0 || shiftBlockFirstRowIndex < 0 || shiftBlockLastRowIndex < 0)
					{
						return;
					}

					// The clicked cell widens the rectangle on whichever side it falls outside the
					// current selection.
					rowIndex = SheetStampClickedIndex / MaxColumnCount;
					colIndex = SheetStampClickedIndex % MaxColumnCount;

					if (colIndex < shiftBlockFirstColIndex)
						shiftBlockFirstColIndex = colIndex;
					
					if (colIndex > shiftBlockLastColIndex)
						shiftBlockLastColIndex = colIndex;

					if (rowIndex < shiftBlockFirstRowIndex)
						shiftBlockFirstRowIndex = rowIndex;

					if (rowIndex > shiftBlockLastRowIndex)
						shiftBlockLastRowIndex = rowIndex;


					// Only cells whose state actually flips are redrawn, which keeps the number of
					// bitmap draws down on large sheets.
					for (int i = 0; i < StampCount; i++)
					{
						rowIndex = i / MaxColumnCount;
						colIndex = i % MaxColumnCount;

						if (rowIndex >= shiftBlockFirstRowIndex && rowIndex <= shiftBlockLastRowIndex && colIndex >= shiftBlockFirstColIndex && colIndex <= shiftBlockLastColIndex)
						{
							// If it wasn't selected then select it, repaint it.
							if (!Stamp[i].Selected)
							{
								Stamp[i].Selected = true;
								DrawOneSheetStamp(i);
							}
						}
						else // It wasn't in the selected range, deselect it.
						{
							if (Stamp[i].Selected)
							{
								Stamp[i].Selected = false;
								DrawOneSheetStamp(i);
							}
						}
					}

					// DrawOneSheetStamp paints into the image behind the control, so this refresh
					// is what makes all the batched changes visible at once.
					BlankSheet.Refresh();
				}
				else if ((Control.ModifierKeys & Keys.Control) != 0) // Left click with control to select/deselect individual stamps.
				{
					// Ctrl-click flips just the clicked cell and leaves every other selection
					// unchanged.
					if (SheetStampClickedIndex < 0 || SheetStampClickedIndex > StampCount)
						return;

					// Invert the selected state of the stamp just clicked on.
					Stamp[SheetStampClickedIndex].Selected = !Stamp[SheetStampClickedIndex].Selected;
					DrawOneSheetStamp(SheetStampClickedIndex);
					BlankSheet.Refresh();
				}
				else if (SheetStampClickedIndex == int.MaxValue) // Deselect all selected stamps if user clicked blank area.
				{
					// A plain click outside the grid clears the whole selection.
					for (int i = 0; i < StampCount; i++)
					{
						if (Stamp[i].Selected)
						{
							Stamp[i].Selected = false;
							DrawOneSheetStamp(i);
						}
					}
					BlankSheet.Refresh();
				}
				else // Left click on one stamp:  turn off all other stamps, turn on this one.
				{
					// A plain click in a gap between cells (-1) returns here and does not clear
					// the selection.
					if (SheetStampClickedIndex < 0 || SheetStampClickedIndex >= StampCount)
						return;

					// Arms drag mode for BlankSheet_MouseMove, and only a plain click on a cell
					// does this.
					bMouseDown = true;

					// Unselect all selected stamps.
					for (int i = 0; i < StampCount; i++)
					{
						if (Stamp[i].Selected)
						{
							Stamp[i].Selected = false;
							DrawOneSheetStamp(i);
						}
					}

					// Select the one stamp which was clicked.
					Stamp[SheetStampClickedIndex].Selected = true;
					DrawOneSheetStamp(SheetStampClickedIndex);
					BlankSheet.Refresh();
				}
			}
			// Show the right click menu options.
			else if (e.Button == MouseButtons.Right)
			{
				// The menu opens only over a cell, at the point stored above, and the selection is
				// left as it was.
				if (SheetStampClickedIndex >= 0 && SheetStampClickedIndex < StampCount)
				{
					SheetStampsContextMenu.Show(BlankSheet, MouseDownPoint);
				}
			}

			// Indicate in the panel how many stamps are selected.
			int SelectedCount = 0;
			// The count is rebuilt from the flags, so it is correct whatever branch ran above.
			for (int i = 0; i < StampCount; i++)
			{
				if (Stamp[i].Selected)
					SelectedCount++;
			}
			PrintSummaryLBL2.Text = SelectedCount.ToString() + " stamp" + (SelectedCount == 1 ? "" : "s") + " selected.";
		}

		/// <summary>
		/// Draws drag feedback only while the button that made a plain click on a cell is still
		/// down.
		/// </summary>
		private void BlankSheet_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (bMouseDown)
			{
				ReturnStampIndexFromClick(e.X, e.Y);
				DrawClickDragStamps(e);
			}
		}


		/// <summary>
		/// Clears the drag state set by mouse-down, so later moves draw nothing until the next
		/// plain click.
		/// </summary>
		private void BlankSheet_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			bMouseDown = false;
			MouseDownIndex = -1;
			MouseDownPoint = new Point(0, 0);
		}
		
		// Draw a single sheet stamp at the index stampIndex.
		//
		private void DrawOneSheetStamp(int stampIndex)
		{
			// If the blank sheet is blank.
			if(BlankSheet.Image == null)
				return;

			// Draw the selected stamp image onto the Blank Sheet in the correct grid location.
			Graphics gBlankSheet = Graphics.FromImage(BlankSheet.Image);
			// The stamp's display image is drawn at the top-left of its Bounds. The temporary
			// image and the Graphics are disposed right away because a new pair is made on each
			// call.
			Image b = Stamp[stampIndex].DrawDisplayImage356_2();
			gBlankSheet.DrawImage(b, new Point(Stamp[stampIndex].Bounds.X, Stamp[stampIndex].Bounds.Y));
			b.Dispose();
			gBlankSheet.Dispose();
		}

		/// <summary>
		/// Maps a column and row to an index with six cells per row, row by row; for example column
		/// 3, row 2 gives 6*2+3 = 15.
		/// </summary>
		private int ReturnStampSheetIndexFromXY(int colX, int rowY)
		{
			return 6 * rowY + colX;
		}

		/// <summary>
		/// First tests the rectangle from the first stamp's top-left corner to the last stamp's
		/// bottom-right corner, and then tests each stamp in order. Edges are inclusive, so a point
		/// on a border shared by two cells goes to the lower index.
		/// </summary>
		private int ReturnStampIndexFromClick(int X, int Y)
		{
			// Is the stamp clicked within the bounds of the x, y coordinates of any stamp on the entire blank sheet?
			//
			if (X < Stamp[0].Bounds.X || Y < Stamp[0].Bounds.Y || X > Stamp[StampCount - 1].Bounds.X + Stamp[StampCount - 1].Bounds.Width || Y > Stamp[StampCount - 1].Bounds.Y + Stamp[StampCount - 1].Bounds.Height)
			{
				// This value marks a point outside the whole grid, and mouse-down treats it as a
				// click on blank space.
				return int.MaxValue;
			}

			// Find exactly which stamp was clicked.
			//
			for (int i = 0; i < StampCount; i++)
			{
				if ((X >= Stamp[i].Bounds.X) && (X <= Stamp[i].Bounds.X + Stamp[i].Bounds.Width))
				{
					if ((Y >= Stamp[i].Bounds.Y) && (Y <= Stamp[i].Bounds.Y + Stamp[i].Bounds.Height))
					{
						return i;
					}
				}
			}

			// The point is inside the grid rectangle but in no cell, as in the margin between
			// stamps.
			return -1;
		}



		/// <summary>
		/// Processes pending window messages, which lets the UI repaint while long synchronous work
		/// runs.
		/// </summary>
		private void ApplicationDoEvents()
		{
			Application.DoEvents();
		}

		/// <summary>
		/// Calls the release-manager web service synchronously, with a 60-second timeout, the
		/// configured URL and the proxy. It stores the reply in VersionControlResponse and turns
		/// "&lt;br&gt;" tags in the reply's Description into newlines. Service exceptions are not
		/// caught here and go to the caller.
		/// </summary>
		public void CheckForReleaseManagerUpdates()
		{
			Stopwatch Timer = new Stopwatch();

			Cursor.Current = Cursors.WaitCursor;

			VersionControlService.ReleaseManager rm = new VersionControlService.ReleaseManager();

			rm.Timeout = 60000;

			rm.Url = ServiceUrls.ReleaseManagerUrl;

			rm.Proxy = GetWebProxy();

			VersionControlService.VersionControlRequest vcRequest = new VersionControlService.VersionControlRequest();

			// A fresh response object replaces the previous one before the call, and it is then
			// overwritten by the service's reply.
			VersionControlResponse = new VersionControlService.VersionControlResponse();

			// 12/16/11:  For some reason this seems to be a long, but AccountNumber is a string throughout the code.  Changing it to Convert.ToInt32 fixes this.
			vcRequest.AccountNumber = Convert.ToInt32(PostageAccount.AccountNumber);
			// The app name sent to the service depends on the executable's file name. One specific
			// file name, compared without regard to case, maps to the first name, and any other
			// name maps to the second.
			string appName = Path.GetFileName(Application.ExecutablePath);

			if (string.Equals(appName, "DYMO Stamps.EXE", StringComparison.CurrentCultureIgnoreCase))
				appName = "TorsaVel";
			else
				appName = "PrintablePostage";
				

			vcRequest.AppName = appName;
			// The request's account number is an int, so Convert.ToInt32 throws on an account
			// number that is not numeric, before any network call is made.
			vcRequest.AppVersion = AppVersion.ToString();

			// 11/16/11.  Log proxy settings before a potential exception is thrown.
			logger.Info("Checking for app update: URL: {0}, AppName: {1}, AppVersion: {2}, Proxy URL: {3}, Proxy Port: {4}, Proxy User: {5}",
				rm.Url,
				vcRequest.AppName,
				vcRequest.AppVersion,
				ProxyUrl.Length == 0 ? @"Bypass" : ProxyUrl,
				ProxyPort,
				ProxyUser);

			Timer.Start();

			// Call the web service
			VersionControlResponse = rm.CheckVersion(vcRequest);

			// 05/03/2012:  I moved this from the web service back into this instance, and it needs to be without adding a carriage return for the registry.
			VersionControlResponse.Description = VersionControlResponse.Description.Replace("<br>", Environment.NewLine);

			Timer.Stop();
			logger.Info("Checked for app update.  Time elapsed: {0}", Timer.Elapsed);

			Cursor.Current = Cursors.Default;
		}


		/// <summary>
		/// Shows the account-setup dialog. On OK it copies the new URLs and credentials and
		/// re-checks the account. The form is reconfigured afterwards whether or not the dialog was
		/// confirmed.
		/// </summary>
		private void DoAccountSetup(bool bAppStartUpLogin)
		{
			// The mode and account type are captured before the dialog, because CheckAccount can
			// change CurrentAccountType and SetMode needs the old mode to switch away from.
			int oldCurrentMode = CurrentMode;
			int oldCurentAccountType = CurrentAccountType;

			AccountSetupForm dlg = new AccountSetupForm(this);

			if (bAppStartUpLogin)
				dlg.Text = AppTitle;

			if (DialogResult.OK == dlg.ShowDialog())
			{
				Application.DoEvents();

				ServiceUrls = dlg.ServiceUrls;

				PostageAccount.AccountNumber = dlg.PostageAccount.AccountNumber;
				PostageAccount.PassPhrase = dlg.PostageAccount.PassPhrase;
				PostageAccount.MailingZip = dlg.PostageAccount.MailingZip;
				PostageAccount.Proxy = GetWebProxy();

				// The result is not checked here. A failed check leaves StatusOK false, and its
				// message has already been shown or recorded.
				CheckAccount(false);

				SetAppTitle();
			}

			// SetMode runs only when the mode or account type actually changed, to avoid a
			// needless rebuild of the form.
			if (oldCurrentMode != CurrentMode || oldCurentAccountType != CurrentAccountType)
				SetMode(CurrentMode, oldCurrentMode);

			EnableOrDisableReferenceID();

			SetFormSize();
		}


		/// <summary>
		/// Returns true only when the account check reached the final title update. Along the way
		/// it fills PostageAccount, downloads price files and, in interactive mode, refreshes the
		/// balance labels. A pass-phrase reset inside this method calls CheckAccount again, and
		/// that call's result becomes the result here.
		/// </summary>
		public bool CheckAccount(bool ShowSplash)
		{
			SplashForm splashForm = null;


			// Check account and update Balance

			string BackCaption = "";

			Stopwatch Timer = new Stopwatch();

			// The wait cursor is set before the splash and the network calls, and every exit path
			// sets it back to the default.
			Cursor = Cursors.WaitCursor;
			Application.DoEvents();

			BackCaption = "  " + AppTitle;

			// No splash is shown while processing XML, because those runs report through LastError
			// and show no UI.
			if (ShowSplash && !bProcessingXML)
			{
				splashForm = new SplashForm(this.Icon, "Checking Account Status...", BackCaption);
				splashForm.Show();
				splashForm.Refresh();
			}

			// StatusOK is reset first, so it becomes true only if both service calls below
			// succeed.
			PostageAccount.StatusOK = false;

			QuatalixLabelServer els = new QuatalixLabelServer(ServiceUrls.LabelServerUrl);

			els.AppVersion = AppVersion;
			els.Proxy = PostageAccount.Proxy;
			els.AccountNumber = PostageAccount.AccountNumber;
			els.PassPhrase = PostageAccount.PassPhrase;

			QuatalixAccountInformationService eais = new QuatalixAccountInformationService(ServiceUrls.AccountInformationUrl);

			eais.AppVersion = AppVersion;
			eais.Proxy = PostageAccount.Proxy;
			eais.AccountNumber = PostageAccount.AccountNumber;
			eais.PassPhrase = PostageAccount.PassPhrase;
			eais.TrackClientVersion = AIS_TrackClientVersion;
			eais.ActivityDate = ForcedRateDate;

			// Both the account number and the pass phrase must be non-empty. Otherwise no service
			// is called and the method returns false from the else branch at the bottom.
			if (PostageAccount.AccountNumber.Length > 0 && PostageAccount.PassPhrase.Length > 0)
			{
				try
				{
					Timer.Start();
					logger.Info("Checking account status");
					els.GetAccountStatus();
					
					// Account details are requested only when the status call reports success, so
					// later status checks can still see a non-success code.
					if (els.AccountStatus.Status == (int)QuatalixLabelServer.CGIReturnCodes.Success)
					{
						// WebPassword is taken from the status reply's ReferenceID. It is later
						// used to build the login link, and GetAccountInfo needs it to be
						// non-empty.
						PostageAccount.WebPassword = els.AccountStatus.CertifiedIntermediary.ReferenceID.Trim();
						PostageAccount.Balance = els.AccountStatus.CertifiedIntermediary.PostageBalance;

						// New for connect 2.0
						PostageAccount.DeviceID = els.AccountStatus.CertifiedIntermediary.DeviceID;

						eais.GetAccountInformation();

						// An information status of 0 is what sets StatusOK true. Any other value
						// leaves the account details from a previous check in place.
						if (eais.AccountInformation.Status == 0)
						{
							AIS_TrackClientVersion = false;

							PostageAccount.StatusOK = true;

							PostageAccount.AccountAndContractInformation = eais.AccountInformation;
							PostageAccount.MeterType = eais.AccountInformation.MeterType;
							PostageAccount.LicenseZip = eais.AccountInformation.AdditionalAccountInfo.LicenseZip;

							// The mailing ZIP from the service takes priority. The license ZIP is
							// used only when it is empty.
							PostageAccount.MailingZip = eais.AccountInformation.LicenseZip5;
							if (PostageAccount.MailingZip.Length == 0)
								PostageAccount.MailingZip = PostageAccount.LicenseZip;

							PostageAccount.PieceCount = eais.AccountInformation.AdditionalAccountInfo.PieceCount;
							PostageAccount.CreditCardType = eais.AccountInformation.AdditionalAccountInfo.CreditCardType;
							PostageAccount.CurrentDateTime = Convert.ToDateTime(eais.AccountInformation.ActivityDate);
							// The rate date follows the service's activity date, so rates are
							// looked up for the server's date rather than the local clock.
							PostageRateDateTime = PostageAccount.CurrentDateTime;

							// Store this as a global variable so the postage auto-update can access it.
							PostageAccount.TorsaVelLW400Upgrade = eais.AccountInformation.TorsaVelLW400Upgrade;
							// A missing or empty message ID becomes 0 and a missing URL becomes an
							// empty string. A non-numeric ID makes Convert.ToInt32 throw into the
							// catch below.
							ClientNotificationMessageID = eais.AccountInformation.MessageID == null || eais.AccountInformation.MessageID.Length == 0 ? 0 : Convert.ToInt32(eais.AccountInformation.MessageID);
							ClientNotificationMessageURL = eais.AccountInformation.MessageURL == null ? string.Empty : eais.AccountInformation.MessageURL;
						}
					}
				}
				catch (Exception e)
				{
					// 11/15/12.  Logging.
					TorsaVel.MainForm.logger.Error("Couldn't check account. Exception: {0}", 
						e.Message + ((e.InnerException != null && e.InnerException.ToString().Length > 0) ? " (" + e.InnerException + ")" : string.Empty));

					if (splashForm != null)
						splashForm.Close();

					this.Cursor = Cursors.Default;

					string appErrorMessage = "An error occurred checking the account status.  Please contact Quatalix technical support for more information." +
						Environment.NewLine + Environment.NewLine + "Phone: (555) 555-0100 ext. 100\nEmail: support@postage.example";

					// The exception text is cut to 1024 characters so the detail box stays a
					// usable size.
					string appExceptionMessage = (e.Message.Length > 1024) ? e.Message.Substring(0, 1024) : e.Message;

					appExceptionMessage = appExceptionMessage.Replace("LabelServer@postage.example", "support@postage.example");

					// In XML mode the error is recorded with code -2 and no dialog is shown. In
					// interactive mode a detail box shows the message and the exception text.
					if (bProcessingXML)
					{
						LastErrorCode = -2;
						LastError = "An error occurred while checking the account status: " + appExceptionMessage;
					}

					else
					{
						SYLATRO.Utilities.DetailMessageBox dmb = new SYLATRO.Utilities.DetailMessageBox(appErrorMessage, appExceptionMessage, AppTitle, Icon);
						dmb.Owner = this;
						dmb.ShowDialog();
					}
					
					Application.DoEvents();
					return false;
				}

				// Price files are downloaded whatever status the server returned, and a different
				// routine is used depending on the Windows version check.
				if (IsWin7())
					DownloadAndRegisterPriceFiles();
				else
					DownloadAndRegisterPriceFilesXP();

				Timer.Stop();
				logger.Info("Completed account check. Time elapsed: {0}", Timer.Elapsed);
				// The ZIP comes from a successful check (the registry value is never filled), so a
				// failed check skips the zone chart and reaches its status message below.
				if (PostageAccount.MailingZip.Length > 0)
					GetZoneChart(PostageAccount.MailingZip);

				if (splashForm != null)
					splashForm.Close();

				// Set status to default
				this.Cursor = Cursors.Default;
				Application.DoEvents();

				// The status code is examined only now, after the downloads and the splash are
				// closed, so any dialog below appears over the main form.
				if (els.AccountStatus.Status == (int)QuatalixLabelServer.CGIReturnCodes.RequestedPassPhraseChange)
				{
					if (bProcessingXML)
					{
						LastErrorCode = -2;
						LastError = @"The Pass Phrase must be changed.";
						return false;
					}

					MessageBox.Show("Your Pass Phrase must be changed.", AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
					Application.DoEvents();
					// A successful pass-phrase change falls through to the account-type and label
					// updates below, and a failed change returns false.
					if ( !DoPassPhraseChange() )
						return false;
				}
				else if (els.AccountStatus.Status == (int)QuatalixLabelServer.CGIReturnCodes.RequestedPassPhraseReset ||
					els.AccountStatus.Status == (int)QuatalixLabelServer.CGIReturnCodes.AccountSuspendedMultiFailedLogins)
				{
					if (bProcessingXML)
					{
						LastErrorCode = -2;
						LastError = @"Account has been suspended due to multiple login attempts with an incorrect Pass Phrase.";
						return false;
					}

					else
					{
						if (DialogResult.Yes == MessageBox.Show("This account has been suspended due to multiple login attempts with an incorrect Pass Phrase." + Environment.NewLine + Environment.NewLine + "Would you like to reset the Pass Phrase? You will then be prompted to enter a new Pass Phrase.",
							AppTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question))
						{
							// After a confirmed reset the whole check runs again with no splash,
							// and its result is returned directly.
							if (DoPassPhraseReset())
							{
								if (!CheckAccount(false))
									return false;
								else
									return true;
							}
						}
						return false;
					}
				}
				else if (els.AccountStatus.Status == (int)QuatalixLabelServer.CGIReturnCodes.AccountClosedByAdmin)
				{
					// This message box is shown even in XML mode, because this branch does not
					// check bProcessingXML.
					MessageBox.Show(els.AccountStatus.ErrorMessage, AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
					return false;
				}
				else if (els.AccountStatus.Status == (int)QuatalixLabelServer.CGIReturnCodes.AccountClosed ||
					els.AccountStatus.Status == (int)QuatalixLabelServer.CGIReturnCodes.AccountClosedSelfRequested)
				{
					// The closed, server-error, invalid-number, inactive and busy branches below
					// all follow the same pattern. Each sets LastError with code -2 in XML mode or
					// shows an error box otherwise, then returns false.
					if (bProcessingXML)
					{
						LastErrorCode = -2;
						LastError = "This account is closed. Please contact Quatalix technical support for more information. Phone: (555) 555-0100 ext. 100. Email: support@postage.example.";
					}
					else
					{
						MessageBox.Show("This account is closed. Please contact Quatalix technical support for more information.  \n\nPhone: (555) 555-0100 ext. 100\nEmail: support@postage.example",
							AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
					Application.DoEvents();
					return false;
				}
				else if (els.AccountStatus.Status == (int)QuatalixLabelServer.CGIReturnCodes.DatabaseConnectError ||
					els.AccountStatus.Status == (int)QuatalixLabelServer.CGIReturnCodes.GeneralFailedProcess ||
					els.AccountStatus.Status == (int)QuatalixLabelServer.CGIReturnCodes.DatabaseUpdateError)
				{
					if (bProcessingXML)
					{
						LastErrorCode = -2;
						LastError = "Postage server error. Please contact Quatalix technical support for more information. Phone: (555) 555-0100 ext. 100. Email: support@postage.example.";
					}
					else
					{
						MessageBox.Show("Postage server error. Please contact Quatalix technical support for more information.  \n\nPhone: (555) 555-0100 ext. 100\nEmail: support@postage.example",
							AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
					Application.DoEvents();
					return false;
				}
				
				else if (els.AccountStatus.Status == (int)QuatalixLabelServer.CGIReturnCodes.SerialNumberInvalid)
				{
					string sMessage = "The account number is invalid. Please contact Quatalix technical support for more information.  \n\nPhone: (555) 555-0100 ext. 100\nEmail: support@postage.example";
					if (bProcessingXML)
					{
						LastErrorCode = -2;
						LastError = sMessage;
					}
					else
					{
						MessageBox.Show(sMessage,
							AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
					Application.DoEvents();
					return false;
				}
				
				else if (els.AccountStatus.Status == (int)QuatalixLabelServer.CGIReturnCodes.AccountInactive)
				{
					string sMessage = "The account is inactive. Please contact Quatalix technical support for more information.  \n\nPhone: (555) 555-0100 ext. 100\nEmail: support@postage.example";
					if (bProcessingXML)
					{
						LastErrorCode = -2;
						LastError = sMessage;
					}
					else
					{
						MessageBox.Show(sMessage,
							AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
					Application.DoEvents();
					return false;
				}

				else if (els.AccountStatus.Status == (int)QuatalixLabelServer.CGIReturnCodes.ServerBusy)
				{
					string sMessage = "The account is busy. Please contact Quatalix technical support for more information.  \n\nPhone: (555) 555-0100 ext. 100\nEmail: support@postage.example";
					if (bProcessingXML)
					{
						LastErrorCode = -2;
						LastError = sMessage;
					}
					else
					{
						MessageBox.Show(sMessage,
							AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
					Application.DoEvents();
					return false;
				}
				else if (els.AccountStatus.Status == (int)QuatalixLabelServer.CGIReturnCodes.PassPhraseInvalid)
				{
					if (bProcessingXML)
					{
						LastErrorCode = -2;
						LastError = "The Pass Phrase is incorrect.";
						return false;
					}

					else
					{
						MessageBox.Show("The Pass Phrase is incorrect.", AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
						return false;
					}
				}
				else if (els.AccountStatus.Status == (int)QuatalixLabelServer.CGIReturnCodes.AccountEmailInvalid ||
					(eais.AccountInformation != null && eais.AccountInformation.AdditionalAccountInfo != null
					&& eais.AccountInformation.AdditionalAccountInfo.Flags.Length > 3
					&& (eais.AccountInformation.AdditionalAccountInfo.Flags.Substring(3, 1) == "N"
							|| eais.AccountInformation.AdditionalAccountInfo.Flags.Substring(3, 1) == "U")))
				{
					// This check is included for 1.0 clients migrated to connect 2.0.
					if (bProcessingXML)
					{
						// This branch returns nothing, so after the prompt the method goes on to
						// set the account type and returns true. It fires either on an explicit
						// status code or on flag character 3 being "N" or "U".
						LastErrorCode = -2;
						LastError = "The email address that is associated with your Quatalix account is not valid (messages are being rejected).";
					}

					else
					{
						string sMessage = "The email address that is associated with your Quatalix account is not valid (messages are being rejected). In order to receive postage receipts, service fee receipts, and other information regarding Quatalix postage, please correct your email address by clicking OK or visit our website (www.postage.example) and log in to your account." + Environment.NewLine + Environment.NewLine +
							"Click OK to log in to your account. ";

						// The menu path given in the message depends on which of the two
						// flag-based account types is active.
						if (CurrentAccountType == ACCOUNT_TYPE_DYMO || CurrentAccountType == ACCOUNT_TYPE_DYMO_2D)
							sMessage += "From the My Account tab, select Contact Info on the tool bar.";
						else
							sMessage += "From the My Account tab, select Update Profile > Contact Information.";

						// OK opens the site's login page with the account number and WebPassword
						// passed in the query string.
						if (DialogResult.OK == MessageBox.Show(sMessage, AppTitle, MessageBoxButtons.OKCancel, MessageBoxIcon.Question))
						{
							OpenWebPage(
								ServiceUrls.QuatalixWebsiteServerUrl
								+ "/Account/LogIn/?SerialNumber=" + PostageAccount.AccountNumber + "&AccountPW=" + PostageAccount.WebPassword);
						}
					}
				}
				else if (els.AccountStatus.Status != (int)QuatalixLabelServer.CGIReturnCodes.Success) // If not good, then some other error.
				{
					string appErrorMessage = "An error occurred.  Please contact Quatalix technical support for more information.  \n\nPhone: (555) 555-0100 ext. 100" +
						"\nEmail: support@postage.example";
					if (bProcessingXML)
					{
						LastErrorCode = -2;
						LastError = appErrorMessage;
					}
					else
					{
						MessageBox.Show(appErrorMessage, AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
					Application.DoEvents();
					return false;
				}
				// 12/19/11.  Added an if-statement above.  If someone is logging in with this account type and has migrated to
				// LW400 refund stamps.exe needs to pass the software model is 1S or 1V.
				else if (eais.AccountInformation.AdditionalAccountInfo != null && 
					!eais.AccountInformation.AdditionalAccountInfo.SoftwareModel.StartsWith("1V") && 
					!eais.AccountInformation.AdditionalAccountInfo.SoftwareModel.StartsWith("1S"))
				{
					// Reached only on success when the software model starts with neither "1V" nor
					// "1S". Only the interactive branch resets StatusOK before returning false.
					if (bProcessingXML)
					{
						LastErrorCode = -2;
						LastError = AppTitle + " requires an Quatalix account for Windows applications.";
					}

					else
					{
						PostageAccount.StatusOK = false;

						MessageBox.Show("Check your account setup.  " + AppTitle + 
							" requires an Quatalix account for Windows applications.", AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
					Application.DoEvents();
					return false;
				}

				// Determine the account type from the account flags.
				if (eais.AccountInformation != null && eais.AccountInformation.AdditionalAccountInfo != null && eais.AccountInformation.AdditionalAccountInfo.Flags.Substring(2, 1) == "Y")
					CurrentAccountType = ACCOUNT_TYPE_DYMO;
				else if (eais.AccountInformation != null && eais.AccountInformation.AdditionalAccountInfo != null && eais.AccountInformation.AdditionalAccountInfo.Flags.Substring(2, 1) == "E")
					CurrentAccountType = ACCOUNT_TYPE_DYMO_2D;
				else
					CurrentAccountType = ACCOUNT_TYPE_NOT_DYMO;

				// The account type has just been set from flag character 2: "Y" gives the first
				// type, "E" the second, and anything else or missing information gives the third.
				// The print controls are enabled only after that.
				EnablePrintControls();

				if (!bProcessingXML)
				{
					// The single-stamp mode updates its labels and redraws the preview with the
					// device ID, ZIP and piece count. The sheet mode updates the sheet labels and
					// shows the balance to three decimals.
					if (CurrentMode == TORSAVEL)
					{
						UpdateBalanceLabels();
						OneStampPictureBox.Image = OneStamp.DrawDymoDisplayImage(PostageAccount.DeviceID, PostageAccount.MailingZip, PostageAccount.PieceCount);
					}
					else
					{
						UpdateSheetStampsBalanceLabels();
						toolStripBalanceLabel.Text = "Account " + PostageAccount.AccountNumber + " Balance: " + PostageAccount.Balance.ToString("c3");
					}

					// Offer to buy postage when the balance is used up.
					if (els.AccountStatus != null && els.AccountStatus.CertifiedIntermediary != null && els.AccountStatus.CertifiedIntermediary.PostageBalance <= 0)
					{
						// A balance of zero or below closes any splash and offers a purchase.
						// Declining still lets the method return true.
						if (splashForm != null)
							splashForm.Close();

						this.Cursor = Cursors.Default;

						if (DialogResult.Yes == MessageBox.Show("Your postage account has a zero balance. Would you like to buy postage now?", BackCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question))
							DoBuyPostage(0);
					}
				}
			}

			else // No account number.
			{
				if (splashForm != null)
					splashForm.Close();

				// Set status to default
				this.Cursor = Cursors.Default;
				Application.DoEvents();

				// With no credentials this returns false without calling any service and without
				// showing a message.
				return false;
			}



			// At this point, the account status has been checked.  Set the title to include the account number/contract id.
			SetAppTitle();


			this.Cursor = Cursors.Default;

			// Reached after success, a completed pass-phrase change, or the invalid-email prompt.
			return true;
		}


		/// <summary>
		/// Refreshes only the notification fields and the upgrade flag from the account-information
		/// service. It returns silently until CheckAccount has filled WebPassword.
		/// </summary>
		private void GetAccountInfo()
		{
			// No account?
			if (PostageAccount.AccountNumber.Trim().Length == 0 || PostageAccount.WebPassword.Length == 0)
				return;

			// The MAC address lookup is guarded so that a failure leaves an empty string instead
			// of stopping the account query.
			Stopwatch Timer = new Stopwatch();

			string hexMACAddress = string.Empty;

			try
			{
				hexMACAddress = Utilities.GetMacAddress();
			}

			catch
			{
				hexMACAddress = string.Empty;
			}

			QuatalixAccountInformationService eais = new QuatalixAccountInformationService(ServiceUrls.AccountInformationUrl);

			eais.AppVersion = AppVersion;
			eais.Proxy = PostageAccount.Proxy;
			eais.AccountNumber = PostageAccount.AccountNumber;
			eais.PassPhrase = PostageAccount.PassPhrase;
			eais.TrackClientVersion = AIS_TrackClientVersion;

			try
			{
				// 11/16/11.  Log proxy settings before a potential exception is thrown.
				logger.Info("Checking account information: URL: {0}, Account: {1}, Proxy URL: {2}, Proxy Port: {3}, Proxy User: {4}",
					ServiceUrls.AccountInformationUrl,
					PostageAccount.AccountNumber.Trim(),
					ProxyUrl.Length == 0 ? @"Bypass" : ProxyUrl,
					ProxyPort,
					ProxyUser);

				Timer.Start();
				eais.GetAccountInformation();
				Timer.Stop();
				logger.Info("Checked account information.  Time elapsed: {0}", Timer.Elapsed);

				// Store this as a global variable so the postage auto-update can access it.
				PostageAccount.TorsaVelLW400Upgrade = eais.AccountInformation.TorsaVelLW400Upgrade;
				ClientNotificationMessageID = eais.AccountInformation.MessageID == null || eais.AccountInformation.MessageID.Length == 0 ? 0 : Convert.ToInt32(eais.AccountInformation.MessageID);
				ClientNotificationMessageURL = eais.AccountInformation.MessageURL == null ? string.Empty : eais.AccountInformation.MessageURL;

				// Cleared only after a successful call, so each later request, here or in
				// CheckAccount, reports the tracking flag as false.
				AIS_TrackClientVersion = false;
			}
			catch (Exception e)
			{
				logger.Error("GetAccountInfo() exception: {0}", e.Message);
				// The original exception message goes only to the log. The caller gets a generic
				// message that names the application.
				throw new Exception(AppTitle + " could not check the account information.");
			}
		}


		/// <summary>
		/// Escapes the five XML special characters in place, replacing the caller's string through
		/// the ref parameter.
		/// </summary>
		private void EscapeXmlSpecialChars(ref string input)
		{
			// The ampersand must be replaced first, or the ampersands added by the other
			// replacements would be escaped a second time.
			input = input.Replace("&", @"&amp;").Replace("<", @"&lt;").Replace(">", @"&gt;").Replace("'", @"&apos;").Replace("\"", @"&quot;");
			// This undoes the double escaping of text that already held "&amp;". For example,
			// "&amp;" becomes "&amp;amp;" above and is turned back into "&amp;" here.
			input = input.Replace(@"&amp;amp;", @"&amp;");
		}

		/********************************************************************************************************************************************************
		 * Balance Labels and Buy Postage
		 ********************************************************************************************************************************************************/
		private void UpdateBalanceLabels()
		{
			// Routine to update the Balance and total postage amounts shown on the app.
			// Actually I think this routine updates both labels just to make one call all times.

			decimal postageRate = 0;
			decimal totalCost = 0;
			decimal postageBalanceDecimal = 0;

			// Without a single-stamp object there is no rate, and both labels keep their old text.
			if (OneStamp == null)
				return;

			try
			{
				// The quantity is at least 1, so an up-down value of zero or below still shows the
				// cost of one stamp.
				int StampQuantity = 1;

				if (QuantityUpDown.Value > 0)
					StampQuantity = (int)QuantityUpDown.Value;

				postageBalanceDecimal = PostageAccount.Balance;
				postageRate = OneStamp.PostageRate.Rate;

				// The empty catch means any exception keeps the values assigned before it and
				// leaves the rest at zero, so the labels still get text.
				totalCost = Convert.ToDecimal(StampQuantity * postageRate);
			}
			catch
			{
				;
			}

			// Three decimals are shown only when there is a fraction of a cent. For example,
			// 12.345 % 0.01 is 0.005, which shows $12.345, while 12.30 shows $12.30.
			BalanceLabel2.Text = postageBalanceDecimal.ToString((postageBalanceDecimal % 0.01m) > 0 ? @"c3" : @"c2");

			PostageTotalLabel2.Text = totalCost.ToString((totalCost % 0.01m) > 0 ? @"c3" : @"c2");
		}

		/// <summary>
		/// Totals the rates of every stamp on the sheet, selected or not, and counts the stamps
		/// whose rate is above zero. It then writes the balance, the cost of all the sheets to
		/// print, and a summary.
		/// </summary>
		private void UpdateSheetStampsBalanceLabels()
		{
			// Routine to update the Balance and total postage amounts shown on the app.
			// Actually I think this routine updates both labels just to make one call all times.

			decimal HoldTotal = 0;

			for (int i = 0; i < StampCount; i++)
			{
				HoldTotal += Stamp[i].PostageRate.Rate;
			}

			decimal postageRate = 0;
			decimal totalCost = 0;
			decimal postageBalanceDecimal = 0;

			int StampsSelected = 0;

			for (int i = 0; i < StampCount; i++)
				if (Stamp[i].PostageRate.Rate > 0)
					StampsSelected++;

			try
			{
				int StampQuantity = 1;

				// Combo index n means n+1 sheets. Index 0 and no selection (-1) both mean one
				// sheet.
				if (SheetStampsNumberPrintCB.SelectedIndex > 0)
					StampQuantity = SheetStampsNumberPrintCB.SelectedIndex + 1;

				postageBalanceDecimal = PostageAccount.Balance;
				// The balance is rounded in its third decimal place to zero or five before
				// formatting, and the sheet label shows that rounded value.
				postageBalanceDecimal = Utilities.RoundThirdDecimalPlaceToZeroOrFive(postageBalanceDecimal);

				postageRate = Convert.ToDecimal(HoldTotal);

				totalCost = Convert.ToDecimal(StampQuantity * postageRate);
			}
			catch
			{
				;
			}

			// The custom format puts the dollar sign before a minus sign for negative balances and
			// uses three decimals only when a fraction of a cent remains.
			CurrentBalanceLBL.Text = postageBalanceDecimal.ToString((postageBalanceDecimal % 0.01m) > 0 ? @"$#,###.000;-$#,###.000" : @"$#,###.00;-$#,###.00");

			TotalPrintCostLBL.Text = totalCost.ToString((totalCost % 0.01m) > 0 ? @"c3" : @"c2");

			string s = StampsSelected.ToString() + " stamp";
			// A count of zero takes the plural, so the summary reads "0 stamps" but "1 stamp".
			s += StampsSelected > 1 || StampsSelected == 0 ? @"s" : "";
			s += ", " + HoldTotal.ToString((HoldTotal % 0.01m) > 0 ? @"c3" : @"c2") + " total.";
			PrintSummaryLBL.Text = s;
		}


		/// <summary>
		/// Shows the reset dialog and, on OK, stores the new pass phrase in memory and in the
		/// registry. It returns true only on OK, and the caller then re-checks the account with the
		/// new phrase.
		/// </summary>
		private bool DoPassPhraseReset()
		{
			ResetPassPhraseForm dlg = new ResetPassPhraseForm(this);

			if (DialogResult.OK == dlg.ShowDialog())
			{
				PostageAccount.PassPhrase = dlg.NewPassPhrase;

				// The phrase is saved before the confirmation box, so it persists even if the
				// later account check fails.
				SavePassPhraseToRegistry();

				Refresh();
				Cursor = Cursors.Default;

				MessageBox.Show(@"Your Pass Phrase has been changed to:" + Environment.NewLine + Environment.NewLine + PostageAccount.PassPhrase +
					Environment.NewLine + Environment.NewLine + @"Be sure to remember your Pass Phrase -- you cannot access your postage account without it.   ",
					AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
				Application.DoEvents();
				return true;
			}

			else
			{
				return false;
			}
		}


	}
}
