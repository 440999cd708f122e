/*
 * Prints postage stamps on a roll label printer, provides scripted variants of printing, buying
 * postage, checking the balance and checking for updates, and opens account web pages from menu
 * actions. Interactive printing validates preconditions, asks for confirmation, gets preprint
 * authorization, fetches stamp images into stampImages and then calls printDocDYMO.Print(). The
 * page handler _OnPrintRollStampImages draws the image at stampImages.PrintedLabelIndex on each
 * page and advances that index. Before the first real page it also renders safety copies into
 * stampSafetyImages and saves them. The Xml methods report failures by setting LastErrorCode and
 * LastError and throwing, instead of showing dialogs.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Windows.Forms;
using System.Xml.Serialization;
using Microsoft.Win32;
using SYLATRO.Utilities;

namespace TorsaVel
{
	public partial class MainForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Returns false on every refusal, cancellation or failure, and true only after Print()
		/// completes and the printer has been flagged in the registry. bTestPrint and
		/// bDymoPrinterChanged are read here as input and cleared on the way out.
		/// </summary>
		private bool PrintTorsaVel(string PrinterName, string PaperTray)
		{
			// One stopwatch times several phases in turn: the paper size lookup, authorization,
			// the API call and the print. It is reset between phases, so each log line reports
			// only its own phase.
			Stopwatch sw = new Stopwatch();
			decimal ttlamount = 0;
			// A test print leaves the total at 0, so it skips the funds check, the value warning
			// and authorization.
			if (!bTestPrint)
			{
				ttlamount = GetDymoPostageTotal();
			}

			// CreateSubKey opens the key or creates it, so the reads below also work on a first
			// run and fall back to their defaults: warning on, reference ID not required, printer
			// not yet warned. Values are stored as strings and compared as text.
			RegistryKey QuatalixRegKey = Registry.CurrentUser.CreateSubKey("Software\\Quatalix\\InstaPostage");
			string warn = (string)QuatalixRegKey.GetValue("Postage Value Warning", "True");
			string reqrefid = (string)QuatalixRegKey.GetValue("Require Reference ID", "False");
			RegistryKey PrintersRegKey = Registry.CurrentUser.CreateSubKey("Software\\Quatalix\\InstaPostage\\Printers");
			// The per-printer flag uses the printer name itself as the value name.
			string iswarned = (string)PrintersRegKey.GetValue(PrinterName, "False");

			// This check also applies to test prints, because it does not look at bTestPrint.
			if (reqrefid.ToLower() == "true" && ReferenceIdCB.Text.Trim().Length == 0)
			{
				MessageBox.Show("Please enter a Reference ID before printing." + System.Environment.NewLine + System.Environment.NewLine + "You can turn off the \"Require Reference ID when printing\" option in Account Preferences by selecting Account > Preferences.", AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return false;
			}

			// The purchase offered is exactly the shortfall: with a balance of 3.00 and a total of
			// 5.00, DoBuyPostage gets 2.00. Printing still stops here, so the user must start the
			// print again.
			if (!bTestPrint && PostageAccount.Balance - ttlamount < 0)
			{
				string strMessage;
				if (QuantityUpDown.Value > 1)
					strMessage = "Please purchase more postage.  There are not enough funds in your postage account to print these stamps.   ";
				else
					strMessage = "Please purchase more postage.  There are not enough funds in your postage account to print this stamp.   ";
				this.Cursor = Cursors.Default;
				MessageBox.Show(strMessage, AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Hand);
				
				DoBuyPostage(ttlamount - PostageAccount.Balance);
				return false;
			}

			// A visible ZIP-required label is the signal that a required ZIP code is missing.
			if (ZIPCodeReqLBL.Visible)
			{
				MessageBox.Show("ZIP Code is required in order to print postage for First-Class Packages.", AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
				return false;
			}

			// These services are always confirmed, whatever the warning preference or threshold.
			// Choosing Retry turns the rest of this run into a test print: no authorization and a
			// single page.
			if (!bTestPrint && (OneStamp.PostageRate.MailService == MailService.Express || OneStamp.PostageRate.MailService == MailService.ExpressFlatRateEnvelope
					 || OneStamp.PostageRate.MailService == MailService.ExpressLegalFlatRateEnvelope))
			{
				ExpressMailConfirmationForm fcf = new ExpressMailConfirmationForm(this.Icon, "Since  " + (CurrentAccountType == ACCOUNT_TYPE_DYMO ? "DYMO Stamps" : "DYMO Printable Postage") + " refunds are limited to stamps printed on genuine DYMO labels" + System.Environment.NewLine + "or DYMO Printable Postage sheets, we recommend you print a Test Label before printing your" + System.Environment.NewLine + "Priority Mail Express Stamp to ensure your printer is properly connected. Also, please be sure you have" + System.Environment.NewLine + "enough blank labels on the roll.");
				DialogResult drResult = fcf.ShowDialog();
				if (drResult == DialogResult.Cancel)
				{
					this.Cursor = Cursors.Default;
					return false;
				}
				else if (drResult == DialogResult.Retry)
					bTestPrint = true;
			}
			else if (ttlamount > 0 && !bTestPrint)
			{
				// The warning is forced when the printer changed since the last successful print,
				// even if the preference turned it off.
				if (warn == "True" || bDymoPrinterChanged)
				{
					int PostageThreshold = (int)QuatalixRegKey.GetValue("Postage Value Warning Threshold", 400);
					// The threshold is stored in hundredths. The default 400 means 4.00, so a 3.50
					// total skips the dialog unless the printer changed.
					if (ttlamount >= ((decimal)PostageThreshold) / 100 || bDymoPrinterChanged)
					{
						string warningPrinterName = PrinterName;
						// Adds the tray name unless it is empty or the main roll, for example
						// "Printer (Left Roll)".
						if (PaperTray.Length > 0 && PaperTray != "Main Roll")
							warningPrinterName += " (" + PaperTray + ")";
						// The amount is shown with three decimals only when it has a fraction of a
						// cent: 0.485 leaves a remainder when divided by 0.01 and uses c3, while
						// 1.20 uses c2.
						PostageConfirmationForm pcf = new PostageConfirmationForm(this.Icon, "You are about to print", ttlamount.ToString((ttlamount % new decimal(.01) > 0) ? "c3" : "c2"), "of postage on your " + warningPrinterName + ".", "Since " + (CurrentAccountType == ACCOUNT_TYPE_DYMO ? "DYMO Stamps" : "DYMO Printable Postage") + " refunds are limited to stamps printed on genuine DYMO labels or DYMO Printable Postage sheets, we recommend you print a Test Label before printing your stamps to ensure your printer is properly connected. Also, please be sure you have enough blank labels on the roll.");
						DialogResult drResult = pcf.ShowDialog();
						if (drResult == DialogResult.Cancel)
						{
							this.Cursor = Cursors.Default;
							return false;
						}
						else if (drResult == DialogResult.Retry)
							bTestPrint = true;

						// Opting out flags this printer (only if it is not flagged yet) and turns
						// off the global warning. Registry write failures are reported but do not
						// stop printing.
						if (pcf.DoNotRemindCB.Checked)
						{
							if (iswarned == "False")
							{
								try
								{
									PrintersRegKey.SetValue(PrinterName, "True");
								}
								catch (System.Exception ex)
								{
									this.Cursor = Cursors.Default;
									SYLATRO.Utilities.DetailMessageBox dmb = new SYLATRO.Utilities.DetailMessageBox("Could not write values to Windows registry.", ex.Message, AppTitle, this.Icon);
									dmb.Owner = this;
									dmb.ShowDialog();
									Application.DoEvents();
								}
							}
							try
							{
								QuatalixRegKey.SetValue("Postage Value Warning", "False");
							}
							catch (System.Exception ex)
							{
								this.Cursor = Cursors.Default;
								SYLATRO.Utilities.DetailMessageBox dmb = new SYLATRO.Utilities.DetailMessageBox("Could not write values to Windows registry.", ex.Message, AppTitle, this.Icon);
								dmb.Owner = this;
								dmb.ShowDialog();
								Application.DoEvents();
							}
						}
						// Processes pending window messages so the form repaints after the dialog
						// closes, before the slower printing work begins.
						Application.DoEvents();
					}
				}
			}

			this.Cursor = Cursors.WaitCursor;

			printDocDYMO.PrinterSettings.PrinterName = PrinterName;

			printDocDYMO.DefaultPageSettings.Landscape = false;
			// The matching paper size is looked up once and cached in DymoPaperSize; an empty
			// PaperName means it has not been found yet. If no size matches, the default stays in
			// place, and the page handler later cancels the page because the name does not match.
			if (DymoPaperSize.PaperName.Length == 0)
			{
				sw.Start();
				logger.Info("Setting DYMO paper size to 30334");
				foreach (PaperSize ps in printDocDYMO.PrinterSettings.PaperSizes)
				{
					if (ps.PaperName.StartsWith("30334"))
					{
						printDocDYMO.DefaultPageSettings.PaperSize = ps;
						DymoPaperSize = ps;
						break;
					}
				}
				sw.Stop();
				logger.Info("DYMO paper size set.  Time elapsed: {0}", sw.Elapsed);
			}
			else
				printDocDYMO.DefaultPageSettings.PaperSize = DymoPaperSize;


			// The tray must match by exact name; with no match the printer's default source stays
			// selected.
			foreach (PaperSource ps in printDocDYMO.PrinterSettings.PaperSources)
			{
				if (ps.SourceName == PaperTray)
				{
					printDocDYMO.DefaultPageSettings.PaperSource = ps;
					logger.Info("Setting DYMO paper tray to {0}", PaperTray);
					break;
				}
			}

			// StandardPrintController prints without the status dialog that WinForms shows by
			// default.
			printDocDYMO.PrintController = new StandardPrintController();

			// A test print is one page. Otherwise the page count is the quantity, and it stays 1
			// when the quantity is 0.
			CurrentPrintPage = 0;
			TotalPrintPages = 1;
			if (bTestPrint)
				TotalPrintPages = 1;
			else if (QuantityUpDown.Value > 0)
				TotalPrintPages = (int)QuantityUpDown.Value;

			// Authorization is only requested for real prints. A Deny or GetCode status ends the
			// run before any stamps are fetched.
			PrintRequest pr = new PrintRequest();
			if (!bTestPrint)
			{
				sw.Reset();
				sw.Start();
				logger.Info("Getting preprint authorization");
				// The printed count and amount are cleared first and set only after approval, so a
				// denied request leaves them at zero.
				StampPrintedCount = 0;
				StampPrintedAmount = 0;

				pr.Platform = "Win";
				pr.NumberOfStampsToPrint = TotalPrintPages.ToString();
				pr.ID = DateTimeStamp();
				pr.InstallationId = Environment.MachineName;
				pr.AccountNumber = PostageAccount.AccountNumber;
				pr.SoftwareVersion = AppVersion.ToString();
				// The supply stock part number depends on the current mode.
				if (this.CurrentMode == TORSAVEL)
					pr.PartNumberOfSupplyStock = "30915";	//Simple
				else
				{
					pr.PartNumberOfSupplyStock = "356-2";		//Regular DYMO Stamps Genuine Label
				}
				// The amount goes out with two decimals, so a three-decimal total is rounded for
				// this field.
				pr.DollarAmountToPrint = ttlamount.ToString("0.00");
				pr.MailClasses = ConvertMailServiceToDAZzleXmlSpec(this.OneStamp.PostageRate.MailService);
				pr.PaymentMethod = this.PostageAccount.CreditCardType.Trim();

				// AuthorizePrinting returns the request with Status filled in, and that result
				// replaces pr.
				pr = this.AuthorizePrinting(pr);
				
				if (pr.Status == "Deny" || pr.Status == "GetCode")
				{
					this.Cursor = Cursors.Default;
					return false;
				}

				this.StampPrintedCount = TotalPrintPages;
				this.StampPrintedAmount = ttlamount;
				sw.Stop();
				logger.Info("Got print authorization. Time elapsed: {0}", sw.Elapsed);
			}

			// The spooler document name is singular for one stamp or a test print, for example "(3
			// stamps)" otherwise.
			if (TotalPrintPages == 1 || bTestPrint)
				printDocDYMO.DocumentName = (CurrentAccountType == ACCOUNT_TYPE_DYMO ? "DYMO Stamps" : "DYMO Printable Postage") + " (1 stamp)";
			else
				printDocDYMO.DocumentName = (CurrentAccountType == ACCOUNT_TYPE_DYMO ? "DYMO Stamps" : "DYMO Printable Postage") + " (" + TotalPrintPages.ToString() + " stamps)";

			//OK, we are ready to start printing, call the Quatalix label server
			QuatalixStampsService stampApi = new QuatalixStampsService(this.ServiceUrls.StampApiUrl);
			// The client gets the account credentials and the current reference ID. Both image
			// sets are recreated so the page handler never sees images or safety copies from an
			// earlier run.
			stampApi.Proxy = GetWebProxy();
			stampApi.AccountNumber = PostageAccount.AccountNumber;
			stampApi.PassPhrase = PostageAccount.PassPhrase;
			stampApi.ActivationCode = string.Empty;
			stampApi.ReferenceID = ReferenceIdCB.Text.Trim();
			this.stampImages = new LabelImageSet();
			this.stampSafetyImages = new LabelImageSet();

			try
			{
				sw.Reset();
				sw.Start();
				logger.Info("Calling API for roll stamps", sw.Elapsed);
				// A non-empty ErrorMessage is turned into an exception so it follows the same
				// reporting path as a transport failure.
				this.stampImages = stampApi.GetRollStampsPOST2(this.OneStamp, TotalPrintPages, this.bTestPrint);
				sw.Stop();
				logger.Info("Completed API call for roll stamps.  Time elapsed: {0}", sw.Elapsed);
				if (stampImages.ErrorMessage.Length > 0)
				{
					logger.Error("GetRollStamps() ErrorMessage: {0}", stampImages.ErrorMessage);
					throw new System.Exception(stampImages.ErrorMessage);
				}

				// The balance and piece count are taken from the server result before printing, so
				// they reflect the charge even if Print() then throws.
				PostageAccount.Balance = stampImages.PostageAccountBalance;
				PostageAccount.PieceCount += stampImages.SuccessCountPostage;

				sw.Reset();
				sw.Start();
				// Print() runs the page handler once per page on this thread, and exceptions
				// thrown there land in the catch below.
				printDocDYMO.Print();
				sw.Stop();
				logger.Info("Printed roll stamps. Time elapsed (including PDF save): {0}", sw.Elapsed);
			}
			catch (System.Exception ex)
			{
				this.Cursor = Cursors.Default;
				// The inner exception's message is added on a new line when it is present and not
				// empty.
				string strMessage = ex.Message + (ex.InnerException != null && ex.InnerException.Message.Length > 0 ? System.Environment.NewLine + ex.InnerException.Message : string.Empty);
				if (ex.Message.IndexOf("The date input is outside of the allowed range") >= 0)
					strMessage += System.Environment.NewLine + System.Environment.NewLine + "Please check your system date/time setting.";
				logger.Error("GetRollStamps() or Print() Exception: {0}", strMessage);

				// Two error codes found in the message text choose a fixed notice; any other error
				// shows the generic detail box.
				if (strMessage.IndexOf("5506") >= 0)
				{
					MessageBox.Show("As a security protection measure, you are restricted from creating certain high-value shipping labels. Please call Quatalix Support at (800) 555-0100 x130 to chat with one of our agents. After we ask a few security questions, we can enable your account for these types of labels.", AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
				else if (strMessage.IndexOf("5507") >= 0)
				{
					MessageBox.Show("As a security protection measure, you are limited to the amount of postage that you can print in a 24-hour period. Please call Quatalix Support at (800) 555-0100 x130 to chat with one of our agents. After we ask a few security questions, we can remove the limits on your account.", AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
				else
				{
					SYLATRO.Utilities.DetailMessageBox dmb = new SYLATRO.Utilities.DetailMessageBox("A problem occurred while attempting to print.", strMessage, AppTitle, Icon);
					dmb.Owner = this;
					dmb.ShowDialog();
				}

				// Clearing the test flag makes the next run a real print. bDymoPrinterChanged is
				// kept, so the forced warning still shows next time.
				bTestPrint = false;
				return false;
			}

			try
			{
				// Marks the printer as used after a successful print. A write failure returns
				// false even though the stamps have already printed.
				PrintersRegKey.SetValue(PrinterName, "True");
			}
			catch (System.Exception ex)
			{
				this.Cursor = Cursors.Default;
				SYLATRO.Utilities.DetailMessageBox dmb = new SYLATRO.Utilities.DetailMessageBox("Could not write values to Windows registry.", ex.Message, AppTitle, Icon);
				dmb.Owner = this;
				dmb.ShowDialog();
				Application.DoEvents();
				return false;
			}

			QuatalixRegKey.Close();
			PrintersRegKey.Close();
			// Clearing the change flag means the forced warning appears only once after each
			// printer change.
			bDymoPrinterChanged = false;
			bTestPrint = false;
			this.Cursor = Cursors.Default;
			return true;
		}


		/// <summary>
		/// Checks the page before drawing. PageBounds and margins are in hundredths of an inch, so
		/// the page must be 1.25 by 2.25 inches with 1-inch margins on every side. Any failed
		/// checks are joined with newlines.
		/// </summary>
		private void _OnPrintRollStampImages(object sender, PrintPageEventArgs ppea)
		{
			//first check paper size, bounds and margins
			string RollPrinterErrorMessage = "";
			if (!ppea.PageSettings.PaperSize.PaperName.StartsWith("30334"))
				RollPrinterErrorMessage = "The paper size could not be set.";

			if (ppea.PageBounds.Height != 125 || ppea.PageBounds.Width != 225)
			{
				if (RollPrinterErrorMessage.Length > 0)
					RollPrinterErrorMessage += "\n";
				RollPrinterErrorMessage += "The printer bounds are not correct.";
			}

			if (ppea.PageSettings.Margins.Left != 100 || ppea.PageSettings.Margins.Right != 100 || ppea.PageSettings.Margins.Bottom != 100 || ppea.PageSettings.Margins.Top != 100)
			{
				if (RollPrinterErrorMessage.Length > 0)
					RollPrinterErrorMessage += "\n";
				RollPrinterErrorMessage += "The printer margins are not correct.";
			}

			if (RollPrinterErrorMessage.Length > 0)
			{
				// In scripted mode the error is thrown out through Print() to XmlPrintTorsaVel,
				// which stores it as LastError. Interactively it is shown and the job is
				// cancelled.
				if (this.bProcessingXML)
					throw new System.Exception(RollPrinterErrorMessage);

				MessageBox.Show(RollPrinterErrorMessage.Trim() + "   ", AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Hand);
				ppea.Cancel = true;
				return;
			}

			Graphics grfx = ppea.Graphics;
			// Page units are inches, so the PrintableArea values, which are in hundredths, are
			// divided by 100. Nearest-neighbor scaling keeps pixel edges hard instead of blending
			// them.
			grfx.PageUnit = GraphicsUnit.Inch;
			grfx.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
			grfx.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;
			float xpos = (float)(ppea.PageSettings.PrintableArea.Left / 100.0);
			float ypos = (float)(ppea.PageSettings.PrintableArea.Top / 100.0);

			// Bottom minus Height equals the Y coordinate, so this is the printable top in inches,
			// used as the x position in landscape.
			float ypos2 = (float)(((ppea.PageSettings.PrintableArea.Bottom - ppea.PageSettings.PrintableArea.Height) / 100.0));

			float y_addition = 0.0F;
			float x_addition = 0.0F;
			// Fixed nudges in inches. In portrait, x gets 0.02 and y gets 0.15: with a printable
			// left of 0.05 and a top of 0.10, the stamp is drawn at (0.07, 0.25).
			y_addition = 0.02F;
			x_addition = 0.15F;

			// Safety copies are made once per real run, on the first page while the safety set is
			// still empty, one for every fetched image. They are saved before any stamp is drawn.
			if (stampSafetyImages.LabelImages.Count == 0 && !bTestPrint)
			{
				foreach (System.Drawing.Bitmap stampimage in stampImages.LabelImages)
				{
					if (ppea.PageSettings.Landscape)
						_DrawSafetyLabelImage(stampimage, ypos2 + y_addition, xpos + x_addition);
					else
						_DrawSafetyLabelImage(stampimage, xpos + y_addition, ypos + x_addition);
				}

				//Need to save the PDF safety copies before actual print in case
				//Quatalix has User Controlled Reprint set to OFF
				SavePdfSafetyCopies();
			}

			// HasMorePages is decided before the index advances. With 3 images, pages at index 0
			// and 1 ask for another page, and the page at index 2 ends the job.
			if (stampImages.LabelImages.Count > 0)
			{
				//Set to false on last loop otherwise program will hang
				if (stampImages.PrintedLabelIndex < (stampImages.LabelImages.Count - 1))
					ppea.HasMorePages = true;
				else
					ppea.HasMorePages = false;
			}
			else
				ppea.HasMorePages = false;
			
			if (ppea.PageSettings.Landscape)
				_DrawLabelImage(grfx, ypos2 + y_addition, xpos + x_addition);
			else
				_DrawLabelImage(grfx, xpos + y_addition, ypos + x_addition);

			// The index is incremented after drawing, because _DrawLabelImage reads it to choose
			// the current image.
			stampImages.PrintedLabelIndex = stampImages.PrintedLabelIndex + 1;
		}

		/// <summary>
		/// Draws the current image at its physical size: pixels divided by dpi gives inches in the
		/// Inch page unit, so 600 pixels at 300 dpi is 2 inches wide. Drawing errors are rethrown
		/// with the original as the inner exception.
		/// </summary>
		private void _DrawLabelImage(Graphics grfx, float x, float y)
		{
			try
			{
				grfx.DrawImage(
					stampImages.LabelImages[stampImages.PrintedLabelIndex],
					new RectangleF(
						x,
						y,
						stampImages.LabelImages[stampImages.PrintedLabelIndex].Width / stampImages.LabelImages[stampImages.PrintedLabelIndex].HorizontalResolution,
						stampImages.LabelImages[stampImages.PrintedLabelIndex].Height / stampImages.LabelImages[stampImages.PrintedLabelIndex].VerticalResolution
					)
				);
			}
			catch (System.Exception exDrawLabelImage)
			{
				throw new ApplicationException("Error in DoPage", exDrawLabelImage);
			}
		}

		/// <summary>
		/// Creates a white bitmap with the stamp's pixel size and dpi and draws the stamp into it
		/// at the same inch offset used for printing. The new bitmap is added to stampSafetyImages,
		/// which holds it from then on.
		/// </summary>
		private void _DrawSafetyLabelImage(System.Drawing.Bitmap stampimage, float x, float y)
		{
			try
			{
				Bitmap safetyBmp = new Bitmap(stampimage.Width, stampimage.Height);
				safetyBmp.SetResolution(stampimage.HorizontalResolution, stampimage.VerticalResolution);

				Graphics safetyGfx = Graphics.FromImage(safetyBmp);
				safetyGfx.FillRectangle(System.Drawing.Brushes.White, 0, 0, safetyBmp.Width, safetyBmp.Height);
				safetyGfx.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
				safetyGfx.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;
				safetyGfx.PageUnit = GraphicsUnit.Inch;
				safetyGfx.DrawImage(stampimage, x, y, new RectangleF(0, 0, stampimage.Width, stampimage.Height), GraphicsUnit.Pixel);
				safetyGfx.Dispose();

				stampSafetyImages.LabelImages.Add(safetyBmp);
			}
			catch (System.Exception exPDF)
			{
				throw new ApplicationException("Error while saving safety copies.", exPDF);
			}
		}


		/// <summary>
		/// Process an XML request.
		/// </summary>
		/// <param name="PrinterName"></param>
		/// <param name="PaperTray"></param>
		/// <param name="StampQuantity"></param>
		/// <returns></returns>
		private bool XmlPrintTorsaVel(string PrinterName, string PaperTray, int StampQuantity)
		{
			// The total is the quantity times the per-stamp total, so 3 stamps at 0.68 give 2.04.
			// This scripted path has no confirmations, no authorization and no registry writes.
			decimal ttlamount = 0;
			if (!bTestPrint)
			{
				ttlamount = StampQuantity * GetDymoPostageTotal();
			}

			if (!bTestPrint && PostageAccount.Balance - ttlamount < 0)
			{
				// Error code -1 means insufficient funds; all later failures use -4.
				this.LastErrorCode = -1;
				this.LastError = "Insufficient funds in account.";
				throw new System.Exception("Insufficient funds in account.");
			}

			this.Cursor = Cursors.WaitCursor;

			printDocDYMO.PrinterSettings.PrinterName = PrinterName;

			printDocDYMO.DefaultPageSettings.Landscape = false;
			// Uses the same one-time paper size lookup and cache as the interactive path.
			if (DymoPaperSize.PaperName.Length == 0)
			{
				foreach (PaperSize ps in printDocDYMO.PrinterSettings.PaperSizes)
				{
					if (ps.PaperName.StartsWith("30334"))
					{
						printDocDYMO.DefaultPageSettings.PaperSize = ps;
						DymoPaperSize = ps;
						break;
					}
				}
			}
			else
				printDocDYMO.DefaultPageSettings.PaperSize = DymoPaperSize;

			// Only the left or right roll is accepted as given. Any other value, including empty
			// or "Main Roll", is replaced by the tray shown in PrinterLabelCB.
			if (PaperTray.Length == 0 || (PaperTray != "Left Roll" && PaperTray != "Right Roll"))
				PaperTray = PrinterLabelCB.Text;
			foreach (PaperSource ps in printDocDYMO.PrinterSettings.PaperSources)
			{
				if (ps.SourceName == PaperTray)
				{
					printDocDYMO.DefaultPageSettings.PaperSource = ps;
					break;
				}
			}

			printDocDYMO.PrintController = new StandardPrintController();

			CurrentPrintPage = 0;
			// The page count comes straight from the request, with no fallback for zero.
			TotalPrintPages = StampQuantity;
			if (TotalPrintPages == 1 || bTestPrint)
				printDocDYMO.DocumentName = (CurrentAccountType == ACCOUNT_TYPE_DYMO ? "DYMO Stamps" : "DYMO Printable Postage") + " (1 stamp)";
			else
				printDocDYMO.DocumentName = (CurrentAccountType == ACCOUNT_TYPE_DYMO ? "DYMO Stamps" : "DYMO Printable Postage") + " (" + TotalPrintPages.ToString() + " stamps)";

			//OK, we are ready to start printing, call the Quatalix label server
			QuatalixStampsService stampApi = new QuatalixStampsService(this.ServiceUrls.StampApiUrl);
			stampApi.Proxy = GetWebProxy();
			stampApi.AccountNumber = PostageAccount.AccountNumber;
			stampApi.PassPhrase = PostageAccount.PassPhrase;
			stampApi.RequesterID = "REQUESTER_ID";
			stampApi.ReferenceID = ReferenceIdCB.Text.Trim();
			this.stampImages = new LabelImageSet();
			this.stampSafetyImages = new LabelImageSet();

			try
			{
				// The printer is started only if images came back, and ErrorMessage is checked
				// after printing, so any images returned are printed before the error is raised.
				// Any failure, including a page-handler exception, becomes code -4 with a fixed
				// prefix.
				this.stampImages = stampApi.GetRollStamps(this.OneStamp, TotalPrintPages, this.bTestPrint);
				PostageAccount.Balance = stampImages.PostageAccountBalance;
				PostageAccount.PieceCount += stampImages.SuccessCountPostage;

				if (stampImages.LabelImages.Count > 0)
					printDocDYMO.Print();

				if (stampImages.ErrorMessage.Length > 0)
					throw new System.Exception(stampImages.ErrorMessage);
			}
			catch (System.Exception ex)
			{
				this.LastErrorCode = -4;
				this.LastError = "A problem occured while attempting to print: " + ex.Message;
				throw new System.Exception(this.LastError);
			}

			this.Cursor = Cursors.Default;
			return true;
		}

		/// <summary>
		/// In scripted mode, finishing the background safety-PDF work ends the application unless a
		/// client message form is still open.
		/// </summary>
		private void SafetyPdfWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			if (bProcessingXML && this.clientMessageForm == null)
			{
				Application.Exit();
			}
		}

		private bool XmlBuyPostage(decimal amountToBuy)
		{
			// Replaces the local balance with the balance returned by the purchase. In error text,
			// one server contact address is swapped for another before the text is stored and
			// rethrown.
			QuatalixLabelServer labelServer = new QuatalixLabelServer(this.ServiceUrls.LabelServerUrl);
			labelServer.AppVersion = AppVersion;
			labelServer.AccountNumber = PostageAccount.AccountNumber;
			labelServer.PassPhrase = PostageAccount.PassPhrase;
			labelServer.Proxy = PostageAccount.Proxy;

			try
			{
				PostageAccount.Balance = labelServer.BuyPostage(amountToBuy);
			}
			catch (System.Exception ex)
			{
				LastErrorCode = -4;
				LastError = "An error ocurred while attempting to purchase postage: " + ex.Message.Replace("LabelServer@postageservice.example", "support@postageservice.example");
				throw new System.Exception(LastError);
			}
			return true;
		}


		private bool XmlCheckBalance()
		{
			QuatalixLabelServer labelServer = new QuatalixLabelServer(this.ServiceUrls.LabelServerUrl);
			labelServer.AppVersion = AppVersion;
			labelServer.AccountNumber = PostageAccount.AccountNumber;
			labelServer.PassPhrase = PostageAccount.PassPhrase;
			labelServer.Proxy = PostageAccount.Proxy;

			try
			{
				// GetAccountStatus fills AccountStatus, which must happen before the balance is
				// read from it.
				labelServer.GetAccountStatus();
				PostageAccount.Balance = labelServer.AccountStatus.CertifiedIntermediary.PostageBalance;
			}
			catch (System.Exception ex)
			{
				LastErrorCode = -4;
				LastError = "An error ocurred while attempting to check the account balance: " + ex.Message.Replace("LabelServer@postageservice.example", "support@postageservice.example");
				throw new System.Exception(LastError);
			}
			return true;
		}


		/// <summary>
		/// Returns an empty string when no update is offered. A "Required" action is reported as
		/// mandatory, the two optional actions as not mandatory, and any other action gives an
		/// empty string.
		/// </summary>
		private string XmlCheckVersion()
		{
			string uastring = string.Empty;
			
			CheckForReleaseManagerUpdates();
			if (VersionControlResponse.UpdateAction == "Required")
			{
				uastring = "<UpdateAvailable><Version>" + VersionControlResponse.Version + "</Version><Description>" + VersionControlResponse.Description + 
					"</Description><DownloadURL>" + VersionControlResponse.DownloadURL + "</DownloadURL><Mandatory>True</Mandatory></UpdateAvailable>";
			}
			else if (VersionControlResponse.UpdateAction == "Optional" || VersionControlResponse.UpdateAction == "OptionalNoPrompt")
			{
				uastring = "<UpdateAvailable><Version>" + VersionControlResponse.Version + "</Version><Description>" + VersionControlResponse.Description +
					"</Description><DownloadURL>" + VersionControlResponse.DownloadURL + "</DownloadURL><Mandatory>False</Mandatory></UpdateAvailable>";
			}
			return uastring;
		}


		/// <summary>
		/// Refreshes the account status first. The login page opens either when that check succeeds
		/// or after a completed setup dialog whose follow-up check succeeds. Setup copies the
		/// service URLs and credentials from the dialog and rebuilds the proxy.
		/// </summary>
		private void DoAcctOnline()
		{
			CheckAccount(false);
			if (this.PostageAccount.StatusOK)
				OpenWebPage(ServiceUrls.QuatalixWebsiteServerUrl + "/Account/LogIn/?SerialNumber=" + this.PostageAccount.AccountNumber + "&AccountPW=" + this.PostageAccount.WebPassword);
			else
			{
				if (!CheckAccount(false))
				{
					AccountSetupForm FormAccount = new AccountSetupForm(this);
					if (System.Windows.Forms.DialogResult.OK == FormAccount.ShowDialog())
					{
						this.ServiceUrls = FormAccount.ServiceUrls;
						this.PostageAccount.AccountNumber = FormAccount.PostageAccount.AccountNumber;
						this.PostageAccount.PassPhrase = FormAccount.PostageAccount.PassPhrase;
						this.PostageAccount.Proxy = this.GetWebProxy();
						if (CheckAccount(false))
							OpenWebPage(ServiceUrls.QuatalixWebsiteServerUrl + "/Account/LogIn/?SerialNumber=" + this.PostageAccount.AccountNumber + "&AccountPW=" + this.PostageAccount.WebPassword);
					}
				}
			}
		}


		/// <summary>
		/// Uses the stored status without refreshing it first, and adds the refund flag to the
		/// login address.
		/// </summary>
		private void DoRequestRefund()
		{
			if (this.PostageAccount.StatusOK)
				OpenWebPage(ServiceUrls.QuatalixWebsiteServerUrl + "/Account/LogIn/?SerialNumber=" + this.PostageAccount.AccountNumber + "&AccountPW=" + this.PostageAccount.WebPassword + "&RefundRequest");
			else
			{
				if (!CheckAccount(false))
				{
					AccountSetupForm FormAccount = new AccountSetupForm(this);
					if (System.Windows.Forms.DialogResult.OK == FormAccount.ShowDialog())
					{
						this.ServiceUrls = FormAccount.ServiceUrls;
						this.PostageAccount.AccountNumber = FormAccount.PostageAccount.AccountNumber;
						this.PostageAccount.PassPhrase = FormAccount.PostageAccount.PassPhrase;
						this.PostageAccount.Proxy = this.GetWebProxy();
						if (CheckAccount(false))
							OpenWebPage(ServiceUrls.QuatalixWebsiteServerUrl + "/Account/LogIn/?SerialNumber=" + this.PostageAccount.AccountNumber + "&AccountPW=" + this.PostageAccount.WebPassword + "&RefundRequest");
					}
				}
			}
		}


		private void DoBuySupplies()
		{
			// The status is refreshed only when it is bad or either credential is empty.
			if (!this.PostageAccount.StatusOK || this.PostageAccount.WebPassword.Length == 0 || this.PostageAccount.AccountNumber.Length == 0)
				CheckAccount(false);
			if (this.PostageAccount.StatusOK)
				OpenWebPage(ServiceUrls.QuatalixWebsiteServerUrl + "/Store/?RedirectPostage=Yes&UserName=" + this.PostageAccount.AccountNumber + "&WebPassword=" + this.PostageAccount.WebPassword);
			else
			{
				if (!CheckAccount(false))
				{
					AccountSetupForm FormAccount = new AccountSetupForm(this);
					if (System.Windows.Forms.DialogResult.OK == FormAccount.ShowDialog())
					{
						this.ServiceUrls = FormAccount.ServiceUrls;
						this.PostageAccount.AccountNumber = FormAccount.PostageAccount.AccountNumber;
						this.PostageAccount.PassPhrase = FormAccount.PostageAccount.PassPhrase;
						this.PostageAccount.Proxy = this.GetWebProxy();
						if (CheckAccount(false))
							OpenWebPage(ServiceUrls.QuatalixWebsiteServerUrl + "/Store/?RedirectPostage=Yes&UserName=" + this.PostageAccount.AccountNumber + "&WebPassword=" + this.PostageAccount.WebPassword);
					}
				}
			}
		}


		private void DoOrderUspsSupplies()
		{
			// Opens the page without any account check.
			OpenWebPage(ServiceUrls.QuatalixWebsiteServerUrl + "/store/products/general/free-usps-supplies");
		}


		private void DoAcctTransactionLog()
		{
			// Follows the same check-then-setup pattern as DoAcctOnline, with the transaction-log
			// flag added to the address.
			CheckAccount(false);
			if (this.PostageAccount.StatusOK)
				OpenWebPage(ServiceUrls.QuatalixWebsiteServerUrl + "/Account/LogIn/?SerialNumber=" + this.PostageAccount.AccountNumber + "&AccountPW=" + this.PostageAccount.WebPassword + "&AccountTrans=Yes");
			else
			{
				if (!CheckAccount(false))
				{
					AccountSetupForm FormAccount = new AccountSetupForm(this);
					if (System.Windows.Forms.DialogResult.OK == FormAccount.ShowDialog())
					{
						this.ServiceUrls = FormAccount.ServiceUrls;
						this.PostageAccount.AccountNumber = FormAccount.PostageAccount.AccountNumber;
						this.PostageAccount.PassPhrase = FormAccount.PostageAccount.PassPhrase;
						this.PostageAccount.Proxy = this.GetWebProxy();
						if (CheckAccount(false))
							OpenWebPage(ServiceUrls.QuatalixWebsiteServerUrl + "/Account/LogIn/?SerialNumber=" + this.PostageAccount.AccountNumber + "&AccountPW=" + this.PostageAccount.WebPassword + "&AccountTrans=Yes");
					}
				}
			}
		}
	}
}
