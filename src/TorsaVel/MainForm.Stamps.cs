/*
 * Prints a sheet of postage stamps. PrintStamps checks the sheet, the account, the funds and the
 * printer choice, gets a pre-print authorization through AuthorizePrinting, asks the stamp service
 * for the page images and then starts printSheet. _OnPrintSheetStampImages is a print-page handler
 * that draws those images one page at a time. It uses stampImages.PrintedLabelIndex as its page
 * cursor and sets HasMorePages from it. ConvertMailServiceToDAZzleXmlSpec supplies the class names
 * sent in the authorization request, and the two menu handlers exit the application or print on an
 * installed label printer.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Printing;
using System.Collections;
using System.Windows.Forms;
using System.IO;
using System.Net.Sockets;
using System.Runtime.Serialization.Formatters.Binary;
using System.Web;
using Microsoft.Win32;
using NLog;
using SYLATRO.Utilities;

namespace TorsaVel
{
	/// <summary>
	/// MainForm.Stamps - Contains the code for printing a sheet of stamps.
	/// </summary>
	/// 
	public partial class MainForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Prints the sheet of stamps.
		/// </summary>
		/// <param name="bPrintSelected">if set to <c>true</c> [b print selected].</param>
		private void PrintStamps(bool bPrintSelected)
		{
			// While the progress dialog is visible, a new print request is ignored.
			if (PrintProgressDialog != null && PrintProgressDialog.Visible)
				return;

			Stopwatch printStopwatch = new Stopwatch();

			// One formatter reads and writes the saved printer-settings files below.
			BinaryFormatter bfSettings = new BinaryFormatter();

			PrintDialog PrintStampsDialog = new PrintDialog();
			System.Drawing.Printing.PrinterSettings settings = new System.Drawing.Printing.PrinterSettings();
			PrinterDialog.clsPrinterSettings PrinterSettings = new PrinterDialog.clsPrinterSettings();
			string appDataFolder;

			decimal CompletePostageValue = 0;
			RegistryKey rkInstaPostage;
			RegistryKey rkReminders;
			RegistryKey rkPrinters;
			try
			{
				// CreateSubKey opens each key and creates it if it is missing. Any failure shows
				// the details and leaves before anything else runs.
				rkInstaPostage = Registry.CurrentUser.CreateSubKey("Software\\Quatalix\\InstaPostage");
				rkReminders = Registry.CurrentUser.CreateSubKey("Software\\Quatalix\\InstaPostage\\Reminders");
				rkPrinters = Registry.CurrentUser.CreateSubKey("Software\\Quatalix\\InstaPostage\\Printers");
			}
			catch (Exception ex)
			{
				Cursor = Cursors.Default;
				DetailMessageBox dlg = new DetailMessageBox("Could not open the Windows registry to read settings.", ex.Message, AppTitle, Icon);
				dlg.Owner = this;
				dlg.ShowDialog();
				Application.DoEvents();
				return;
			}

			// The flag is stored as text and compared case-insensitively. Its default "False"
			// means that a missing value never blocks printing.
			string requireReferenceId = (string)rkInstaPostage.GetValue("Require Reference ID", "False");
			if (requireReferenceId.ToLower() == "true" && SheetStampsReferenceIdCB.Text.Trim().Length == 0)
			{
				MessageBox.Show("Please enter a Reference ID before printing." + Environment.NewLine + Environment.NewLine
					+ "You can turn off the \"Require Reference ID when printing\" option in Account Preferences by selecting Account > Preferences.",
					AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return;
			}


			// Validation, authorization and printing happen only in this sheet mode. In any other
			// mode the method skips to the reset of the test flag, the cursor and the registry
			// keys at the end.
			if (CurrentMode == SHEETSTAMPS_356_2)
			{
				bool bStampsEntered = false, bPackagesSelected = false;
				int stampsSelectedCount = 0;
				// A single pass gathers three facts: whether any stamp has a mail service, how
				// many stamps are selected, and whether any stamp is a First-Class parcel with a
				// rate that is not user-defined.
				for (int intI = 0; intI < StampCount; intI++)
				{
					if (Stamp[intI].PostageRate.MailService != MailService.None)
						bStampsEntered = true;

					if (Stamp[intI].Selected)
						stampsSelectedCount++;

					if (Stamp[intI].PostageRate.MailService == MailService.First && Stamp[intI].PostageRate.Shape == Shape.Parcel && !Stamp[intI].PostageRate.UserDefinedRate)
						bPackagesSelected = true;
				}

				if (!bStampsEntered)
				{
					MessageBox.Show("The sheet is empty.  Please set values for some or all of the stamps before printing.",
						AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
					return;
				}

				if (bPrintSelected && stampsSelectedCount == 0)
				{
					MessageBox.Show("Please use the mouse to select stamps on the sheet before using Print Selected.",
						AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
					return;
				}

				PostageValueIndentComboBoxItem postageValueItem = (PostageValueIndentComboBoxItem)SheetStampsPostageValueCB.SelectedItem;

				// The ZIP Code rule is skipped when the chosen postage value item opens the custom
				// postage editor.
				if (!postageValueItem.OpenCustomPostageEditor)
				{					
					if (bPackagesSelected && zipCodeRegex.IsMatch(SheetStampsZIPCodeTB.Text.Trim()) == false)
					{
						//For package first class, all other stamps on the page are deselected
						for (int intI = 0; intI < StampCount; intI++)
						{
							// The selection is replaced so that only the First-Class package
							// stamps stay selected, and each stamp is redrawn. This shows the user
							// which stamps need the ZIP Code.
							Stamp[intI].Selected = Stamp[intI].PostageRate.MailService == MailService.First
								&& Stamp[intI].PostageRate.Shape == Shape.Parcel && !Stamp[intI].PostageRate.UserDefinedRate;
							DrawOneSheetStamp(intI);
						}
						BlankSheet.Refresh();
						SheetStampsMailPieceImageCB.SelectedItem = RateCollection_Package;
						MessageBox.Show("ZIP Code is required in order to print postage for First-Class Packages.",
							AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
						return;
					}
				}

				// The reminder appears only for a full-sheet, non-test print while some but not
				// all stamps are selected. For example, 3 of 10 selected triggers it, while 0 or
				// 10 selected does not. A stored "True" under the reminder name suppresses it.
				if (bPrintSelected == false
					&& bTestPrint == false
					&& stampsSelectedCount > 0
					&& stampsSelectedCount != StampCount)
				{
					string warningType = "Print Selected";
					string remindFlag = (string)rkReminders.GetValue(warningType, "False");

					if (remindFlag != "True")
					{
						YesNoRemindMsgBox msgbox = new YesNoRemindMsgBox(Icon,
							"You have a partial sheet selected.  To print only the selected stamps," + Environment.NewLine
							+ "choose Print Selected from the File menu." + Environment.NewLine + Environment.NewLine
							+ "Would you like to continue printing the complete sheet?", AppTitle, warningType);
						if (msgbox.ShowDialog() != DialogResult.Yes)
							return;
					}

				}

				// Without a usable account the setup flow runs and nothing is printed.
				if (!CheckAccount(false))
				{
					DoAccountSetup(false);
				}
				else
				{
					// A pending cancel request is used up here: the flag is cleared and the print
					// is abandoned.
					if (bCancelPrinting)
					{
						bCancelPrinting = false;
						return;
					}

					// For a test print the total stays zero, so the funds check below compares the
					// balance against zero.
					if (bTestPrint == false)
						CompletePostageValue = GetSheetPostageTotal(bPrintSelected);

					if (PostageAccount.Balance - CompletePostageValue < 0)
					{
						MessageBox.Show("Please purchase more postage.  There are not enough funds in your postage account to print these stamps.",
							AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
						// Only the shortfall is offered for purchase. For example, a balance of
						// 2.00 and a total of 5.50 asks for 3.50.
						DoBuyPostage(CompletePostageValue - PostageAccount.Balance);
						return;
					}


					// A sheetprinter.bin next to the executable triggers a reminder to check the
					// printer settings, and the file is then deleted. A failed delete is ignored.
					string sheetPrinterPath = Path.GetDirectoryName(Application.ExecutablePath) + @"\sheetprinter.bin";
					if (File.Exists(sheetPrinterPath)
						&& DialogResult.OK == MessageBox.Show("Please check your printer settings on the Print dialog.",
						AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning))
					{
						try
						{
							File.Delete(sheetPrinterPath);
						}
						catch
						{ }
					}

					printStopwatch.Start();

					appDataFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "InstaPostage");

					if (!Directory.Exists(appDataFolder))
					{
						Directory.CreateDirectory(appDataFolder);
					}

					FileStream fs = null;

					// printersettings.bin is read when it exists; otherwise sheetprinter.bin is
					// read. Any read failure falls back to fresh default printer settings with
					// Letter paper when the printer offers it.
					if (File.Exists(appDataFolder + @"\sheetprinter.bin") || File.Exists(appDataFolder + @"\printersettings.bin"))
					{
						try
						{
							if (File.Exists(appDataFolder + @"\printersettings.bin"))
							{
								fs = File.Open(appDataFolder + @"\printersettings.bin", FileMode.Open);
								settings = ((PrinterDialog.clsPrinterSettings)bfSettings.Deserialize(fs)).getPrinterSettings();
								fs.Close();
							}
							else
							{
								fs = File.Open(appDataFolder + @"\sheetprinter.bin", FileMode.Open);
								PrinterSettings = (PrinterDialog.clsPrinterSettings)bfSettings.Deserialize(fs);
								fs.Close();
								settings = PrinterSettings.getPrinterSettings();
							}
						}
						catch
						{
							if (fs != null)
								fs.Close();
							settings = new System.Drawing.Printing.PrinterSettings();
							foreach (PaperSize paperSize in settings.PaperSizes)
							{
								if (paperSize.Kind == PaperKind.Letter)
								{
									settings.DefaultPageSettings.PaperSize = paperSize;
									break;
								}
							}
						}
					}
					else
					{
						//Initially set the paper size to Letter
						foreach (PaperSize paperSize in settings.PaperSizes)
						{
							if (paperSize.Kind == PaperKind.Letter)
							{
								settings.DefaultPageSettings.PaperSize = paperSize;
								break;
							}
						}
					}

					printStopwatch.Stop();
					logger.Info("Loaded Sheet Paper Size and Printer Settings. Time elapsed: {0}", printStopwatch.Elapsed);

					PrintStampsDialog.PrinterSettings = settings;

					if (PrintStampsDialog.ShowDialog() == DialogResult.OK)
					{
						printStopwatch.Reset();
						printStopwatch.Start();

						//Save the printer settings in the application data folder
						try
						{
							// The chosen settings overwrite printersettings.bin, and
							// sheetprinter.bin is removed so that the next run finds only the new
							// file. Write errors are swallowed so printing still goes ahead.
							fs = File.Open(appDataFolder + @"\printersettings.bin", FileMode.Create);
							bfSettings.Serialize(fs, new PrinterDialog.clsPrinterSettings(PrintStampsDialog.PrinterSettings));
							fs.Close();

							//Delete the sheetprinter.bin if it's still there from the old approach
							if (File.Exists(appDataFolder + @"\sheetprinter.bin"))
							{
								File.Delete(appDataFolder + @"\sheetprinter.bin");
							}
						}
						catch
						{ }

						printStopwatch.Stop();
						logger.Info("Saved Sheet Printer Settings. Time elapsed: {0}", printStopwatch.Elapsed);

						//Don't allow landscape printing
						if (PrintStampsDialog.PrinterSettings.DefaultPageSettings.Landscape)
						{
							MessageBox.Show("Please select Portrait orientation in the printer setttings.  ",
								AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Stop);
								return;
						}

						//One copy for the real print job
						PrintStampsDialog.PrinterSettings.Copies = 1;
						printSheet.PrinterSettings = PrintStampsDialog.PrinterSettings;
						printSheet.DocumentName = "DYMO Printable Postage";
						// StandardPrintController prints without the default printing-status
						// dialog.
						printSheet.PrintController = new StandardPrintController();
						string postageValueWarning
							= (string)rkInstaPostage.GetValue("Postage Value Warning", "True");
						string doNotRemind
							= (string)rkPrinters.GetValue(settings.PrinterName, "False");

						if (bTestPrint == false)
						{
							// The confirmation shows when this printer is not yet marked, or when
							// the value warning is on and the total reaches the threshold.
							if (postageValueWarning == "True" || doNotRemind == "False")
							{
								// The threshold is stored in cents. With the default 400, a total
								// of 4.00 triggers the confirmation and 3.99 does not.
								int postageValueThreshold = (int)rkInstaPostage.GetValue("Postage Value Warning Threshold", 400);

								if (CompletePostageValue >= ((decimal)postageValueThreshold / 100) || doNotRemind == "False")
								{
									PostageConfirmationForm PCForm = new PostageConfirmationForm(Icon,
										"You are about to print",
										CompletePostageValue.ToString((((CompletePostageValue % 0.01m) > 0) ? "c3" : "c2")),
										"of postage on your " + PrintStampsDialog.PrinterSettings.PrinterName + ".",
										"Since " + ((CurrentAccountType == ACCOUNT_TYPE_DYMO) ? "DYMO Stamps" : "DYMO Printable Postage")
										+ " refunds are limited to stamps printed on genuine DYMO labels or DYMO Printable Postage sheets,"
										+ " we recommend you print a Test Label before printing your stamps to ensure your printer is properly connected.");
									// Cancel aborts. Retry turns this run into a test print, which
									// skips authorization and prints one page. Any other result
									// continues with the real print.
									DialogResult dr = PCForm.ShowDialog();
									if (dr == DialogResult.Cancel)
										return;
									else if (dr == DialogResult.Retry)
										bTestPrint = true;

									// The first time the box is checked for a printer, that
									// printer is marked. Only on a later run, for an already
									// marked printer and a total at or above the threshold, is the
									// global value warning turned off. A registry write failure is
									// reported but printing continues.
									if (PCForm.DoNotRemindCB.Checked)
									{
										if (doNotRemind == "False")
										{
											try
											{
												rkPrinters.SetValue(settings.PrinterName, "True");
											}
											catch (Exception ex)
											{
												Cursor = Cursors.Default;
												DetailMessageBox dlg = new DetailMessageBox("Could not write values to Windows registry.", ex.Message, AppTitle, Icon);
												dlg.Owner = this;
												dlg.ShowDialog();
												Application.DoEvents();
											}
										}
										else if (CompletePostageValue >= ((decimal)postageValueThreshold / 100))
										{
											try
											{
												rkInstaPostage.SetValue("Postage Value Warning", "False");
											}
											catch (Exception ex)
											{
												Cursor = Cursors.Default;
												DetailMessageBox dlg = new DetailMessageBox("Could not write values to Windows registry.", ex.Message, AppTitle, Icon);
												dlg.Owner = this;
												dlg.ShowDialog();
												Application.DoEvents();
											}
										}
									}
									Application.DoEvents();
								}
							}
						}

						CurrentPrintPage = 0;

						// The copy count comes from the combo index: index 0 or none gives 1 copy,
						// index 2 gives 3 copies. A test print is always one page.
						int normalCopies = 1;
						if (SheetStampsNumberPrintCB.SelectedIndex > 0)
							normalCopies = SheetStampsNumberPrintCB.SelectedIndex + 1;
						TotalPrintPages = (bTestPrint ? 1 : normalCopies);

						PrintRequest request = new PrintRequest();

						if (bTestPrint == false)
						{
							printStopwatch.Reset();
							printStopwatch.Start();

							//Contact Quatalix for anti-fraud check
							logger.Info("Getting preprint authorization");
							StampPrintedCount = 0;
							StampPrintedAmount = 0;

							//Determine Stamp Count
							int stampsToPrint = 0;
							string theServices = string.Empty;
							// Only stamps with a positive rate that are actually printed are
							// counted: all of them, or only the selected ones. For example, the
							// services FIRST, PRIORITY, FIRST produce "FIRST,PRIORITY".
							for (int intI = 0; intI < this.StampCount; intI++)
							{
								if (Stamp[intI].PostageRate.Rate > 0)
								{
									if (bPrintSelected == false || (bPrintSelected && Stamp[intI].Selected == true))
									{
										stampsToPrint++;
										string service = ConvertMailServiceToDAZzleXmlSpec(Stamp[intI].PostageRate.MailService);
										// Each service is appended once, keyed with the commas on
										// both sides so one name cannot match inside another. The
										// final comma is trimmed below.
										if (("," + theServices).IndexOf("," + service + ",") < 0)
											theServices = theServices + service + ",";
									}
								}
							}

							// The stamp count is scaled by the number of copies, so 5 stamps times
							// 3 copies reports 15.
							if (SheetStampsNumberPrintCB.SelectedIndex > 0)
								stampsToPrint *= (SheetStampsNumberPrintCB.SelectedIndex + 1);

							theServices = theServices.TrimEnd(new char[] { ',' });

							request.Platform = "Win";
							request.NumberOfStampsToPrint = stampsToPrint.ToString();
							request.ID = DateTimeStamp();
							request.InstallationId = Environment.MachineName;
							request.AccountNumber = PostageAccount.AccountNumber;
							request.SoftwareVersion = AppVersion.ToString();
							if (CurrentMode == TORSAVEL)
								request.PartNumberOfSupplyStock = "30915";
							else
								request.PartNumberOfSupplyStock = "356-2";
							request.DollarAmountToPrint = CompletePostageValue.ToString("0.00");
							request.MailClasses = theServices;
							request.PaymentMethod = PostageAccount.CreditCardType.Trim();
							// A Deny or GetCode status left on the returned request ends the print
							// here. AuthorizePrinting has already shown the related dialog.
							request = AuthorizePrinting(request);
							if (request.Status == "Deny" || request.Status == "GetCode")
							{
								return;
							}

							// The counters were zeroed before authorization and are filled in only
							// after approval, so a refused request leaves them at zero.
							StampPrintedCount = stampsToPrint;
							StampPrintedAmount = CompletePostageValue;

							printStopwatch.Stop();
							logger.Info("Got print authorization. Time elapsed: {0}", printStopwatch.Elapsed);
						}

						PageImageList = new ArrayList();
						Cursor = Cursors.WaitCursor;

						var stampApi = new QuatalixStampsService(ServiceUrls.StampApiUrl);

						stampApi.Proxy = GetWebProxy();
						stampApi.AccountNumber = PostageAccount.AccountNumber;
						stampApi.PassPhrase = PostageAccount.PassPhrase;
						stampApi.ActivationCode = string.Empty;
						stampApi.ReferenceID = SheetStampsReferenceIdCB.Text.Trim();

						// Both image sets start empty. The page handler therefore sees an empty
						// safety set on the first page of this job.
						stampImages = new LabelImageSet();
						stampSafetyImages = new LabelImageSet();
						// Each stamp is copied with a rebuilt rate that uses the account's meter
						// type and current time, so the on-screen sheet is not changed. For a
						// selected-only print, unselected copies are set to MailService.None.
						SingleStamp2[] Stamps = new SingleStamp2[Stamp.Length];
						for (int cnt = 0; cnt < Stamp.Length; cnt++)
						{
							SingleStamp2 st = new SingleStamp2(Stamp[cnt].PostageRate);
							st.PostageRate = new PostageRate(Stamp[cnt].PostageRate.MailService, Stamp[cnt].PostageRate.Shape, Stamp[cnt].PostageRate.WeightTenths,
								Stamp[cnt].PostageRate.MenuText, Stamp[cnt].PostageRate.DiscountLevel, PostageAccount.MeterType, PostageAccount.CurrentDateTime);
							st.PostageRate.Country = Stamp[cnt].PostageRate.Country;
							st.PostageRate.MenuIndex = Stamp[cnt].PostageRate.MenuIndex;
							st.PostageRate.Rate = Stamp[cnt].PostageRate.Rate;
							st.PostageRate.SortType = Stamp[cnt].PostageRate.SortType;
							st.PostageRate.UserDefinedRate = Stamp[cnt].PostageRate.UserDefinedRate;
							st.Selected = Stamp[cnt].Selected;
							st.Bounds = Stamp[cnt].Bounds;

							if (bPrintSelected && Stamp[cnt].Selected == false)
								st.PostageRate.MailService = MailService.None;

							Stamps[cnt] = st;
						}

						try
						{
							printStopwatch.Reset();
							printStopwatch.Start();
							logger.Info("Calling API for sheet stamps", printStopwatch.Elapsed);
					        // A non-empty ErrorMessage is turned into an exception so that it
					        // reaches the shared error handling below. On success the balance and
					        // piece count come from the service response before anything is
					        // printed.
					        stampImages = stampApi.GetSheetStampsPOST2(Stamps, TotalPrintPages, bTestPrint);
							printStopwatch.Stop();
							logger.Info("Completed API call for sheet stamps.  Time elapsed: {0}", printStopwatch.Elapsed);

							if (stampImages.ErrorMessage.Length > 0)
							{
								logger.Error("GetSheetStamps() ErrorMessage: {0}", stampImages.ErrorMessage);
								throw new Exception(stampImages.ErrorMessage);
							}
							else
							{
								PostageAccount.Balance = stampImages.PostageAccountBalance;
								PostageAccount.PieceCount += stampImages.SuccessCountPostage;
							}

							printStopwatch.Reset();
							printStopwatch.Start();

							// Print raises the page handler once per page and returns when the job
							// has been sent.
							printSheet.Print();

							printStopwatch.Stop();
							logger.Info("Printed sheet stamps. Time elapsed (including PDF save): {0}", printStopwatch.Elapsed);
						}
						catch (Exception ex)
						{
							Cursor = Cursors.Default;

							// The inner exception's message, if any, is appended on a new line.
							string sMessage = ex.Message + ((ex.InnerException != null && ex.InnerException.Message.Length > 0) ? Environment.NewLine + ex.InnerException.Message : string.Empty);
							if (ex.Message.IndexOf("The date input is outside of the allowed range") >= 0)
								sMessage = sMessage + Environment.NewLine + Environment.NewLine + "Please check your system date/time setting.";

							logger.Error("GetStamps() or Print() Exception: {0}", sMessage);
							// The error text is searched for 5506 and 5507 to choose a specific
							// explanation. Any other error gets the generic detail dialog.
							if (sMessage.IndexOf("5506", 0) >= 0)
							{
								MessageBox.Show("As a security protection measure, you are restricted from creating certain high-value shipping labels. Please call Quatalix Support at (800) 555-0100 x130 to chat with one of our agents. After we ask a few security questions, we can enable your account for these types of labels.", AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
							}
							else if (sMessage.IndexOf("5507", 0) >= 0)
							{
								MessageBox.Show("As a security protection measure, you are limited to the amount of postage that you can print in a 24-hour period. Please call Quatalix Support at (800) 555-0100 x130 to chat with one of our agents. After we ask a few security questions, we can remove the limits on your account.", AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
							}
							else
							{
								DetailMessageBox dlg = new DetailMessageBox("A problem occured while attempting to print.",
									sMessage, AppTitle, Icon);
								dlg.Owner = this;
								dlg.ShowDialog();
							}
							// The test flag is reset here because this early return skips the
							// reset at the end.
							bTestPrint = false;
							return;
						}
					}
				}
			}


			// A normal finish, or a skipped sheet mode, resets the test flag and the cursor and
			// closes the three registry keys.
			bTestPrint = false;
			Cursor = Cursors.Default;
			rkInstaPostage.Close();
			rkReminders.Close();
			rkPrinters.Close();
		}

		/// <summary>
		/// Requests the pre-print authorization and asks for an activation code when required.
		/// </summary>
		/// <param name="request">The print request.</param>
		/// <returns>The print request with the authorization status.</returns>
		private PrintRequest AuthorizePrinting(PrintRequest request)
		{
			// When the transaction did not complete, the request is returned without showing any
			// dialog, and the caller decides from its Status.
			request = GetPrePrintAuthorization(request);
			if (!request.TransactionComplete)
				return request;

			// GetCode opens the activation form, and Deny shows the server's message. Every path
			// returns the same request object.
			if (request.Status == "GetCode")
			{
				ActivationCodeForm activationForm = new ActivationCodeForm(request, this);
				if (activationForm.ShowDialog() != DialogResult.OK)
					return request;
			}
			else if (request.Status == "Deny")
			{
				MessageBox.Show(request.StatusMessage, AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}

			return request;
		}

        /// <summary>
        /// Occurs when the sheet stamps are to be printed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="ppea"></param>
		private void _OnPrintSheetStampImages(object sender, PrintPageEventArgs ppea )
		{
			float stampOffsetX = 0;
			float stampOffsetY = 0;

			try
			{
				// Offsets are stored in hundredths of an inch, so "25" becomes 0.25 inch. Any
				// failure, such as a missing key or a non-numeric value, leaves both offsets at
				// zero and is reported on each page.
				RegistryKey rk = Registry.CurrentUser.OpenSubKey("Software\\Quatalix\\InstaPostage");
				string sStampOffsetX = (string)rk.GetValue("Sheet Print Offset X", "0");
				string sStampOffsetY = (string)rk.GetValue("Sheet Print Offset Y", "0");
				rk.Close();

				stampOffsetX = (Convert.ToInt32(sStampOffsetX) / 100.0f);
				stampOffsetY = (Convert.ToInt32(sStampOffsetY) / 100.0f); 

			}
			catch (Exception ex)
			{
				DetailMessageBox dlg = new DetailMessageBox(AppTitle + " couldn't read the sheet printing offset values from the Windows registry.", ex.Message, AppTitle, Icon);
				dlg.Owner = this;
				dlg.ShowDialog();
			}

			Graphics gfx = ppea.Graphics;
			System.Drawing.Drawing2D.GraphicsState state = ppea.Graphics.Save();
			// From here on, all coordinates are in inches.
			gfx.PageUnit = GraphicsUnit.Inch;
			gfx.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;

            gfx.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;
			IntPtr hdc = gfx.GetHdc();
			// The physical offsets of the printable area arrive in device pixels and are divided
			// by the DPI to get inches. For example, 75 pixels at 600 dpi is 0.125 inch.
			float ow = GetDeviceCaps(hdc, (int) DeviceCap.PHYSICALOFFSETX);
			float oh = GetDeviceCaps(hdc, (int) DeviceCap.PHYSICALOFFSETY);
			gfx.ReleaseHdc(hdc);
			ow = ow / ppea.Graphics.DpiX;
			oh = oh / ppea.Graphics.DpiY;

			float my;
			// PageBounds is in hundredths of an inch. The result is the unprintable margin at the
			// bottom: an 11 inch page with a 10.75 inch visible area and a 0.125 inch top offset
			// gives 0.125.
			my = ppea.PageBounds.Height / 100.0f;
			my = my - gfx.VisibleClipBounds.Size.Height - oh;

			// Fixed margins, in inches, from the printable area to the first stamp.
			const float deltaX = 0.45f;
			const float deltaY = 0.32f;

			// On the first page of a real print, every image is drawn as a safety copy and the PDF
			// copies are saved before anything is drawn to the page.
			if (stampSafetyImages.LabelImages.Count == 0 && bTestPrint == false)
			{
				foreach(Bitmap safetyImage in stampImages.LabelImages)
				{
					if (ppea.PageSettings.Landscape)
					{
						this._DrawSafetyLabelImage(safetyImage, my + deltaX, ow + deltaY);
					}
					else
					{
						this._DrawSafetyLabelImage(safetyImage, ow + deltaX, oh + deltaY);
					}
				}
				SavePdfSafetyCopies();
			}

			if (stampImages.LabelImages.Count > 0)
			{
				// More pages follow while the current index is not the last one. With 3 images,
				// indices 0 and 1 ask for another page and index 2 ends the job.
				if (stampImages.PrintedLabelIndex < stampImages.LabelImages.Count - 1)
					ppea.HasMorePages = true;
				else
					ppea.HasMorePages = false;
			}
			else
			{
				ppea.HasMorePages = false;
			}

			// In landscape the offsets swap roles: X uses the bottom margin and Y uses the left
			// physical offset.
			if (ppea.PageSettings.Landscape)
			{
				_DrawLabelImage(gfx, (my + deltaX + stampOffsetX), (ow + deltaY + stampOffsetY));
			}
			else
			{
				_DrawLabelImage(gfx, (ow + deltaX + stampOffsetX), (oh + deltaY + stampOffsetY));
			}

				// The shared index advances after the page is drawn, so the next call draws the
				// next image.
				stampImages.PrintedLabelIndex++;

			// Restores the page unit and rendering modes saved before drawing.
			gfx.Restore(state);
		}

		private void exitToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			Application.Exit();
		}

		/// <summary>
		/// Related service variants collapse into one class name. Any service not listed returns an
		/// empty string.
		/// </summary>
		private string ConvertMailServiceToDAZzleXmlSpec(MailService service)
		{
			switch (service)
			{
				case MailService.BoundPrintedMatter:
					return "BOUNDPRINTEDMATTER";
				case MailService.First:
					return "FIRST";
				case MailService.FirstClassMailInternational:
					return "INTLFIRST";
				case MailService.LibraryMail:
					return "LIBRARYMAIL";
				case MailService.MediaMail:
					return "MEDIAMAIL";
				case MailService.None:
					return "NONE";
				case MailService.ParcelPost:
				case MailService.ParcelPostInterBMCMachinable:
				case MailService.ParcelPostInterBMCNonmachinable:
				case MailService.ParcelPostIntraBMCMachinable:
				case MailService.ParcelPostIntraBMCNonmachinable:
					return "PARCELPOST";
				case MailService.Priority:
				case MailService.PriorityFlatRateBox:
				case MailService.PriorityFlatRateEnvelope:
				case MailService.PriorityLargeFlatRateBox:
				case MailService.PrioritySmallFlatRateBox:
					return "PRIORITY";
				case MailService.PriorityMailInternational:
				case MailService.PriorityMailInternationalFlatRateBox:
				case MailService.PriorityMailInternationalFlatRateEnvelope:
				case MailService.PriorityMailInternationalLargeFlatRateBox:
				case MailService.PriorityMailInternationalSmallFlatRateBox:
					return "INTLPRIORITY";
				case MailService.Express:
				case MailService.ExpressFlatRateEnvelope:
					return "EXPRESS";
				case MailService.ExpressMailInternational:
				case MailService.ExpressMailInternationalFlatRateEnvelope:
					return "INTLEXPRESS";

			}

			return string.Empty;
		}

		private void menuDymoPrint_Click(object sender, System.EventArgs e)
		{
			// Without an account, the setup flow runs instead of printing.
			if (CheckAccount(false) == false)
			{
				DoAccountSetup(false);
				return;
			}

			// A pending cancel or a disabled print button stops here, and the cancel flag is
			// cleared.
			if (bCancelPrinting || PrintButton.Enabled == false)
			{
				bCancelPrinting = false;
				return;
			}

			bool bPrinterExists = false;
			// The chosen name must exactly match an installed printer. Otherwise
			// CheckForLabelWriter runs instead.
			foreach (string p in PrinterSettings.InstalledPrinters)
			{
				if (p == PrinterCB.Text)
				{
					bPrinterExists = true;
					break;
				}
			}

			if (bPrinterExists)
			{
				// Only a successful print resets the stamp, refreshes the balance labels and sets
				// the quantity back to 1.
				if (PrintTorsaVel(PrinterCB.Text, PrinterLabelCB.Text))
				{
					SetDymoStamp(EventArgs.Empty, EventArgs.Empty);
					UpdateBalanceLabels();
					QuantityUpDown.Value = 1;
				}
		    }
		    else
			    CheckForLabelWriter();
		}
	}
}
