/*
 * Handles the main window's pass phrase storage and change, postage purchase, USB scale discovery,
 * printer tray selection, saving settings on close, postage totals, string-to-enum conversion and
 * an unlock-key check. Several methods open the same current-user registry subkey, each opening
 * and closing it on its own. A new pass phrase goes from the change dialog to the label server,
 * then into PostageAccount, and then into that subkey when the user has chosen to save it. On
 * close, the mode, printer, tray, reference-ID history and each stamp's rate are written into that
 * subkey and two child subkeys.
 */
using System;
using System.IO;
using System.Drawing.Printing;
using System.Windows.Forms;
using System.Collections.Generic;
using Microsoft.Win32;
using ServiceURLs;
using NLog;
using iTextSharp;

namespace TorsaVel
{
	public partial class MainForm : System.Windows.Forms.Form
	{
        #region Pass Phrase Stuff
        //
        // Register the pass phrase for the first time
        //
        private void SavePassPhraseToRegistry()
        {
            // CreateSubKey opens the key, or creates it if absent, before the try, so the finally
            // block can always close it. A failure here is not caught by this method.
            RegistryKey key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("Software\\Quatalix\\InstaPostage");

            try
            {
                // The flag is compared case-insensitively, so "True", "true" and "TRUE" all enable
                // saving. A missing value reads as "False".
                string temp = (string)key.GetValue("Save Password", "False");

                if (temp.ToLower() == "true")
                {
                    try
                    {
                        // The pass phrase is transformed with the account number as the second
                        // argument before it is stored, so the stored value depends on both.
                        string encryptedPP = EncryptDecrypt(this.PostageAccount.PassPhrase, this.PostageAccount.AccountNumber);
                        key.SetValue("PassPhrase", encryptedPP);
                    }
                    catch (Exception exDPP)
                    {
                        SYLATRO.Utilities.DetailMessageBox dmb = new
                        SYLATRO.Utilities.DetailMessageBox("Could not write values to Windows registry.", exDPP.Message, AppTitle, this.Icon);
                        dmb.Owner = this;
                        dmb.ShowDialog();
                    }
                }
                else  
                {
                    // When saving is off, the stored value is overwritten with an empty string
                    // rather than deleted, so a phrase saved earlier does not linger.
                    try{key.SetValue("PassPhrase", "");}
                    catch(Exception exDPP)
                    {
                        SYLATRO.Utilities.DetailMessageBox dmb = new
                        SYLATRO.Utilities.DetailMessageBox("Could not write values to Windows registry.", exDPP.Message, AppTitle, this.Icon);
                        dmb.Owner = this;
                        dmb.ShowDialog();
                    }
                }
            }
            catch
            {
                // Reached only for failures outside the two inner catches, such as reading the
                // flag. Those get a plain message box instead of the detail box.
                MessageBox.Show("Could not write values to Windows registry.", AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                key.Close();
            }
        }

        public bool DoPassPhraseChange()
		{
			bool bDisplayPP = false;
			// Unlike the save flag, this value must be exactly "True" (case-sensitive) for the
			// dialog to show the phrase in clear text.
			RegistryKey key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("Software\\Quatalix\\InstaPostage");
			string temp = (string)key.GetValue("Make Pass Phrase Visible", "False");
			key.Close();
			if (temp == "True")
			{
				bDisplayPP = true;
			}
			
			// The server client is built before the dialog and configured only after the user
			// confirms.
			QuatalixLabelServer ELS = new QuatalixLabelServer(this.ServiceUrls.LabelServerUrl);

			ChangePassPhraseForm CPPF = new ChangePassPhraseForm(this,bDisplayPP);
			CPPF.OldPassPhrase = this.PostageAccount.PassPhrase;

			// Cancelling, or entering an all-whitespace new phrase, returns false without
			// contacting the server.
			if (CPPF.ShowDialog() == DialogResult.OK)
			{
				if (CPPF.NewPassPhrase.Trim().Length > 0) 
				{
					Application.DoEvents();
					ELS.AppVersion = AppVersion;
					ELS.AccountNumber = this.PostageAccount.AccountNumber;
					ELS.PassPhrase = CPPF.OldPassPhrase;
					ELS.Proxy = this.PostageAccount.Proxy;

					try
					{
						// The status call runs with the old phrase, so a wrong old phrase fails
						// here before any change is attempted.
						ELS.GetAccountStatus();
					}
					catch (Exception exxGAS)
					{
						string strError = exxGAS.Message.Replace("LabelServer@quatalix.com", "support@quatalix.com");
						MessageBox.Show(strError, AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Stop);
						// On failure the dialog is shown again by calling this method recursively,
						// and the retry's result becomes this call's result. The message has one
						// e-mail address rewritten first.
						return DoPassPhraseChange();
					}
					System.Threading.Thread.Sleep(1000);

					try
					{
						// PostageAccount is updated only after the server accepts the change, so a
						// failed change leaves the local phrase untouched.
						ELS.ChangePassPhrase(CPPF.OldPassPhrase, CPPF.NewPassPhrase);
						this.PostageAccount.PassPhrase = CPPF.NewPassPhrase;
					}
					catch (Exception ex)
					{
						MessageBox.Show(ex.Message.Replace("LabelServer@quatalix.com","support@quatalix.com"), AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Stop);
						return DoPassPhraseChange();
					}
               
					// Persisting runs after the in-memory update, because SavePassPhraseToRegistry
					// reads the phrase from PostageAccount.
					SavePassPhraseToRegistry();
					
					this.Refresh();
					this.Cursor = Cursors.Default;
					MessageBox.Show("Your Pass Phrase has been changed to:   \n\n" 
						+ CPPF.NewPassPhrase + "\n\nBe sure to remember your Pass Phrase -- you cannot access your postage account without it.   ",
						AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);

					Application.DoEvents();
					// The account is re-checked with the new phrase before reporting success.
					CheckAccount(false);
					
					return true;
				}
			}
			return false;
		}

		#endregion

		/// <summary>
		/// Opens the purchase dialog only when the account status is good. Otherwise it tries to
		/// repair the account first, then calls itself again so the status test is repeated.
		/// </summary>
		private void DoBuyPostage(decimal postageNeeded)
		{
			if (!this.PostageAccount.StatusOK)
			{
				if (!CheckAccount(false))
				{
					// The account is broken, edits have been made and changes are to be submitted.
					AccountSetupForm Account = new AccountSetupForm(this);
					// The setup form's URLs, account number and pass phrase replace the current
					// ones only on OK. The proxy is rebuilt locally.
					if (DialogResult.OK == Account.ShowDialog())
					{
						ServiceUrls = Account.ServiceUrls;
						this.PostageAccount.AccountNumber = Account.PostageAccount.AccountNumber;
						this.PostageAccount.PassPhrase = Account.PostageAccount.PassPhrase;
						this.PostageAccount.Proxy = this.GetWebProxy();
						// If the check still fails, or the setup form is cancelled, the method
						// ends without opening the purchase dialog.
						if (CheckAccount(false))
						{
							UpdateBalanceLabels();
							UpdateSheetStampsBalanceLabels();
							DoBuyPostage(postageNeeded);
							return;
						}
					}
				}
				else{
					// The check passed, so the recursive call re-tests StatusOK before buying.
					DoBuyPostage(postageNeeded);
					return;
				}
			}
			else
			{
				// The account is ok.
				BuyPostage BP = new BuyPostage(this,postageNeeded);
				BP.ShowDialog();
				this.Refresh();
				// The balance is refreshed after the purchase dialog closes, whatever its result,
				// so the labels reflect any change.
				CheckAccount(false);
				UpdateBalanceLabels();
				UpdateSheetStampsBalanceLabels();
			}
		}
        #region Printer Event handling code
        // New style, cribbed from USB Scale DLL demo
        private void GetFirstUsbScalePath()
		{
			// Walks the HID device interfaces by index until the enumeration returns 0, stopping
			// at the first device whose manufacturer string matches a fixed list of prefixes or
			// exact names. The matched device is left as the current state of myUSB.
			myUSB = new USBSharpNS.USBSharp();

			myUSB.CT_HidGuid();
			myUSB.CT_SetupDiGetClassDevs();
			int NoDevice = -1;
			int MemberIndex = 0;
			int Rslt2 = 0;
			int Rslt3 = 0;

			while (NoDevice != 0)
			{
				NoDevice = myUSB.CT_SetupDiEnumDeviceInterfaces(MemberIndex);
				Rslt2 = 0;
				// The detail call runs twice: first with a size of 0, which fills Rslt3, then with
				// that value passed as the size for the second call.
				myUSB.CT_SetupDiGetDeviceInterfaceDetail( ref Rslt3, Rslt2);
				Rslt2 = Rslt3;
				myUSB.CT_SetupDiGetDeviceInterfaceDetailx(ref Rslt3, Rslt2);
				// The non-short-circuit & evaluates both sides, but the result equals that of &&
				// here. A device counts only when its path is non-empty and enumeration returned
				// 1.
				if((myUSB.DevicePathName != "" & NoDevice == 1) && 
					(myUSB.Manufacturer.StartsWith("Quatalix") || myUSB.Manufacturer.StartsWith("DYMO") || 
					 myUSB.Manufacturer.StartsWith("SANFORD") || myUSB.Manufacturer.StartsWith("Mettler Toledo") || 
					 myUSB.Manufacturer.StartsWith("Pitney Bowes") || myUSB.Manufacturer.StartsWith("Fairbanks") || 
					 myUSB.Manufacturer.StartsWith("X.J.") || myUSB.Manufacturer.Equals("CHARDER") || myUSB.Manufacturer.Equals("Pelouze") ))
				{
					break;		// Save the first supported device and exit the loop
				}
				else if((myUSB.DevicePathName != "" & NoDevice == 1) && myUSB.Manufacturer.StartsWith("ELANE")) {
					// This manufacturer also ends the search. It exits the method directly instead
					// of breaking out of the loop.
					return; // This is an ELANE scale.
				}
				MemberIndex += 1;
			}

		}
		private void PrinterCB_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (PrinterCB.Items.Count > 0)
			{
				string printerType = "";
				int printerTypeIndex = -1;
				
				// Records that the printer selection changed, which other code can read through
				// bDymoPrinterChanged.
				if (PrinterCB.Text != CurrentDymoPrinter)
				{
					bDymoPrinterChanged = true;
					CurrentDymoPrinter = PrinterCB.Text;
				}
			
				bool bEnableTray;
				DymoPrinter selectedPrinter = (DymoPrinter)PrinterCB.SelectedItem;

				// A null selection returns after the change flag is updated, leaving the tray list
				// as it was.
				if(selectedPrinter == null)
					return;

				// Although QuickStamp does stamps do not use roll printers or Twin Turbos,the driver name search that
				// follows is still necessary to determine whether to print a double stamp for QS in the print routine later.

				if (selectedPrinter.DriverName.IndexOf("Twin Turbo") > -1)
				{
					PrinterLabelCB.Items.Clear(); 
					PrinterLabelCB.Items.Add("Left Roll");
					PrinterLabelCB.Items.Add("Right Roll");
					try
					{
						RegistryKey key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("Software\\Quatalix\\InstaPostage");
						// A dual-roll driver restores the last saved tray. Registry errors are
						// swallowed, leaving printerType empty, which the next check turns into
						// "Left Roll".
						printerType = (string)key.GetValue("DYMO Twin Turbo Tray", "Left Roll");
						key.Close();
					}
					catch{}
					if (printerType.Length == 0 || printerType == "Main Roll")
					{
						printerType = "Left Roll"; // default to left roll
					}
					bEnableTray = true;
				}
				else
				{
					// Single-roll printers get one fixed "Main Roll" entry and a disabled tray
					// box.
					PrinterLabelCB.Items.Clear();
					PrinterLabelCB.Items.Add("Main Roll");
					PrinterLabelCB.Enabled = false;
					printerType = "Main Roll";
					bEnableTray = false;
				}

				if (selectedPrinter.DriverName.IndexOf("4XL") > -1)
				{
					bPrinterLW4XL = true;
				}
				else 
				{
					bPrinterLW4XL = false;
				}
		
				// If the saved tray text matches no entry, FindStringExact returns -1 and the
				// current selection is kept.
				printerTypeIndex = PrinterLabelCB.FindStringExact(printerType);
				if (printerTypeIndex > -1)
				{
					PrinterLabelCB.SelectedIndex = printerTypeIndex;
				}

				PrinterLabelCB.Enabled = bEnableTray;
			}
		}
		#endregion
		#region Events: QS, closing
		private void MainForm_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
			logger.Info("App exiting");
			LogManager.Flush();

			RegistryKey key;

			try
			{
				key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("Software\\Quatalix\\InstaPostage");
				// Mode, account type, printer, tray and driver are written before the reference-ID
				// work, so they are saved even if that later work is skipped.
				key.SetValue("Mode", this.CurrentMode);
                key.SetValue("Account Type", this.CurrentAccountType);
                // In sheets the roll toolbar is hidden with its container (SetMode kept its state).
                if (this.CurrentMode == TORSAVEL) key.SetValue("Show QuickStamps Toolbar", this.QuickStampsToolStrip.Visible.ToString());
                key.SetValue("DYMO Printer", this.PrinterCB.Text);
                key.SetValue("DYMO Twin Turbo Tray", this.PrinterLabelCB.Text);
                key.SetValue("DYMO Printer Driver", PrinterHelper.PrinterAttributeHelper.GetDriverNameFromRegistry(this.CurrentDymoPrinter));
                key.SetValue("SheetMode",this.CurrentMode);
                // The rate date is saved as day, month, year with no separators, for example
                // 05032024.
                key.SetValue("RateSet", PostageRateDateTime.ToString("ddMMyyyy"));

				if (!bProcessingXML)
				{
					// The whole reference-ID subkey is deleted and recreated, so entries dropped
					// from the list do not survive as stale values.
					key.DeleteSubKey("Reference ID"); // Clean out the entire sub key for Reference IDs
					key.Close();
					key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("Software\\Quatalix\\InstaPostage\\Reference ID");

					// Store the Reference ID last used (if there's a non-empty value).
					ComboBox CB;
					if (this.CurrentMode == TORSAVEL)
					{
						CB = this.ReferenceIdCB;
					}
					else
					{
						CB = this.SheetStampsReferenceIdCB;
					}
					string newRefId = CB.Text;
					// A non-empty reference not already in the list is added at the top. The list
					// is capped at 10: with 10 items, the insert makes 11 and the last one is
					// removed.
					if (newRefId.Trim().Length > 0)
					{
						if (CB.FindStringExact(newRefId) < 0)
						{
							if (CB.Items.Count < 10)
							{
								CB.Items.Insert(0,newRefId);
							}
							else
							{
								CB.Items.Insert(0,newRefId);
								CB.Items.RemoveAt(CB.Items.Count-1);
							}
							// After an insert, the other mode's combo box is rebuilt from this
							// one, so both modes share the same history and current text.
							if (CB == this.ReferenceIdCB)
							{
								this.SheetStampsReferenceIdCB.Items.Clear();
								object[] CBItems = new object[CB.Items.Count];
								CB.Items.CopyTo(CBItems,0);
								this.SheetStampsReferenceIdCB.Items.AddRange(CBItems);
								this.SheetStampsReferenceIdCB.Text = CB.Text;
							}
							else 
							{
								this.ReferenceIdCB.Items.Clear();
								object[] CBItems = new object[this.SheetStampsReferenceIdCB.Items.Count];
								this.SheetStampsReferenceIdCB.Items.CopyTo(CBItems,0);
								this.ReferenceIdCB.Items.AddRange(CBItems);
								this.ReferenceIdCB.Text = this.SheetStampsReferenceIdCB.Text;
							}
						}
					}
					key.SetValue("Text",CB.Text);
					// Items are stored under value names "0", "1", ... in list order, with the
					// current text stored separately under "Text".
					for (int nItem = 0; nItem < CB.Items.Count; nItem++)
					{
						key.SetValue(nItem.ToString(),CB.Items[nItem].ToString());
					}

					key.Close();
					key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("Software\\Quatalix\\InstaPostage\\Stamps");
					for (int i = 0; i < StampCount; i++)
					{
						key.SetValue("StampClass" + (i+1).ToString(),Stamp[i].PostageRate.MailService.ToString()); 
						key.SetValue("StampShape" + (i+1).ToString(),Stamp[i].PostageRate.Shape.ToString()); 
						// The rate is stored as an integer in thousandths, so a rate of 0.44
						// becomes 440.
						key.SetValue("Postage" + (i+1).ToString(),(int)(Stamp[i].PostageRate.Rate * 1000));
						key.SetValue("DiscountLevel" + (i+1).ToString(), Stamp[i].PostageRate.DiscountLevel.ToString());
					}
				}
               // This closes whichever key is open at this point: the main key when XML processing
               // is active, or the stamps subkey otherwise.
               key.Close();
			}
			catch(Exception ex)
			{
				// Any failure is logged and reported, and the form still closes because e.Cancel
				// is never set.
				logger.Error("Exception while closing: {0}", ex.Message);
				SYLATRO.Utilities.DetailMessageBox dmb = new
					SYLATRO.Utilities.DetailMessageBox("Could not save user settings.", ex.Message, AppTitle, this.Icon);
				dmb.Owner = this;
				dmb.ShowDialog();
			}
		}
		
		private void SetDymoStamp(object sender, System.EventArgs e)
		{
			// This routine is for Quick Stamps only
			PostageValueIndentComboBoxItem CBItem = (PostageValueIndentComboBoxItem)PostageValueCB.SelectedItem;
            // Rebuilds the single stamp from the selected rate and redraws its preview with the
            // account's device ID, ZIP and piece count.
            this.OneStamp = new SingleStamp2(CBItem.PostageRate);
			this.OneStampPictureBox.Image = OneStamp.DrawDymoDisplayImage(this.PostageAccount.DeviceID,
				this.PostageAccount.MailingZip, this.PostageAccount.PieceCount);
			UpdateBalanceLabels();
		}

		private void QuantitySpinner_ValueChanged(object sender, System.EventArgs e)
		{
			UpdateBalanceLabels();
		}

		private void SheetStampsQuantitySpinner_ValueChanged(object sender, System.EventArgs e)
		{
			UpdateSheetStampsBalanceLabels();
		}
		private void SheetStampsNumberPrintCB_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			UpdateSheetStampsBalanceLabels();
		}

        #endregion

        #region Logging
        ////
		//// Used to notate problems. Useful when you can't use a debugger, and the app crashes
		//// in your customers hands. 
		////
		private void LoggerWrite(string s)
		{
			logger.Info(s);
		}
        #endregion

        #region App level actions from event handlers
        private void HideMainForm()
		{
			this.Hide();
		}

		private void AppExit()
		{
			// Ends the process with exit code 0.
			System.Environment.Exit(0);
		}
		#endregion
		#region GetPostageTotals and PrintControls enable
		private void EnablePrintControls()
		{
			// Re-enables every print entry point, in both the roll and sheet modes.
			PrintButton.Enabled = true;
			menuDymoPrint.Enabled = true;
			quickStampButton1.Enabled = true;
			quickStampButton2.Enabled = true;
			quickStampButton3.Enabled = true;
			SheetStampsPrintButton.Enabled = true;
			toolStripMenuSheetStampsFilePrint.Enabled = true;
		}

		/// <summary>
		/// Sums the rates of all stamps, or of only the selected stamps when bPrintSelected is
		/// true, then multiplies by the number of copies. For example, selected rates 0.44 and 0.28
		/// with copies index 2 give 0.72 × 3 = 2.16.
		/// </summary>
		private decimal GetSheetPostageTotal(bool bPrintSelected)
		{
			decimal rateTotal = 0;
			int i;
			for (i=0;i<this.StampCount;i++)
			{
				if(!bPrintSelected || (bPrintSelected && Stamp[i].Selected))
				{
					rateTotal += Stamp[i].PostageRate.Rate;
				}
			}

			int printMultiplier = 1;
			// Should never be < 0, but in case it is, don't want to lose postage (if firmware 
			// doesn't have a problem with it, LabelServer should get the opposite number, resulting 
			// in refund.
			if (this.SheetStampsNumberPrintCB.SelectedIndex > 0) 
			{
				printMultiplier = this.SheetStampsNumberPrintCB.SelectedIndex + 1;
			}
			return rateTotal * printMultiplier; 
		}

		private decimal GetDymoPostageTotal()
		{
			decimal result = 0;
			try
			{
				int qty = 1;
				// A quantity of 0 is treated as 1.
				if (this.QuantityUpDown.Value > 0)
				{
					qty = (int)this.QuantityUpDown.Value;
				}

				// If the stamp or its rate is not available, the exception is swallowed and the
				// total is 0.
				result = (qty * this.OneStamp.PostageRate.Rate) ;
			}
			catch {}

			return result;
		}
		#endregion
		#region Converter routines for strings and postage
		private Shape ReturnShapeFromString(string shape)
		{
			// Matching is case-insensitive. "flat rate box" and "medium flat rate box" both map to
			// FlatRateBox, and any unrecognised text becomes Parcel.
			if (shape.ToLower() == "card")
			{
				return Shape.Card;
			}
			else if (shape.ToLower() == "flat")
			{
				return Shape.Flat;
			}
            else if (shape.ToLower() == "flat rate box" || shape.ToLower() == "medium flat rate box")
            {
                return Shape.FlatRateBox;
            }
            else if (shape.ToLower() == "small flat rate box")
            {
                return Shape.SmallFlatRateBox;
            }
            else if (shape.ToLower() == "large flat rate box")
            {
                return Shape.LargeFlatRateBox;
            }
            else if (shape.ToLower() == "flat rate envelope")
            {
                return Shape.FlatRateEnvelope;
            }
            else if (shape.ToLower() == "legal flat rate envelope")
            {
                return Shape.LegalFlatRateEnvelope;
            }
            else if (shape.ToLower() == "letter")
			{
				return Shape.Letter;
			}
			return Shape.Parcel;
		}

		private MailService ReturnMailServiceFromString(string mailclass)
		{
            // Matching is exact and case-sensitive. "Postcard" maps to First, and any other
            // unrecognised text becomes Priority.
            if (mailclass == "None")
            {
                return MailService.None;
            }
            else if (mailclass == "Postcard")
            {
                return MailService.First;
            }
			else if (mailclass == "First")
			{
				return MailService.First;
			}
			else if (mailclass == "Priority")
			{
				return MailService.Priority;
			}
            else if (mailclass == "PriorityFlatRateEnvelope")
            {
                return MailService.PriorityFlatRateEnvelope;
            }
            else if (mailclass == "PriorityFlatRateBox")
            {
                return MailService.PriorityFlatRateBox;
            }
            else if (mailclass == "Express")
            {
                return MailService.Express;
            }
            else if (mailclass == "ExpressFlatRateEnvelope")
            {
                return MailService.ExpressFlatRateEnvelope;
            }
            else if (mailclass == "FirstClassMailInternational")
            {
                return MailService.FirstClassMailInternational;
            }
            else if (mailclass == "PriorityMailInternational")
            {
                return MailService.PriorityMailInternational;
            }
            else if (mailclass == "ExpressMailInternational")
            {
                return MailService.ExpressMailInternational;
            }
            else if (mailclass == "MediaMail")
            {
                return MailService.MediaMail;
            }
            else if (mailclass == "LibraryMail")
            {
                return MailService.LibraryMail;
            }
            else if (mailclass == "ParcelPost")
            {
                return MailService.ParcelPost;
            }
			return MailService.Priority;
		}
		#endregion

		private bool CheckZeroPostageUnlockKey(string filepath)
		{
			char[] alpha = new char[10] {'A', 'B', 'C', 'D', 'E', 'F', 'G', 'H', 'I', 'J' };

			string lockkey = "";
			// Only the first line of the file is read as the key.
			using (System.IO.StreamReader fileDetails = new System.IO.StreamReader(filepath))
			{
				// Only key is on first line
				lockkey = fileDetails.ReadLine();
			}
			
			char[] locktext = lockkey.ToCharArray();

			// The account number is multiplied by 23 and the last six digits of the product are
			// kept. Those digits are interleaved with letters chosen by each account digit (0
			// gives 'A', 9 gives 'J').
			int key = System.Convert.ToInt32(this.PostageAccount.AccountNumber) * 23;
			string keystr = key.ToString();

			keystr = keystr.Substring(keystr.Length-6);
			char[] acctnum = this.PostageAccount.AccountNumber.ToCharArray();
			char[] intKeystr = keystr.ToCharArray();

			string output = "";
			for (int i=0;i<acctnum.Length;i++)
			{
				
				// Each pass appends the i-th kept digit, then the letter for the i-th account
				// digit. The result has two characters per account digit.
				output += intKeystr[i];
				int a = System.Convert.ToInt32(acctnum[i].ToString());
				output += alpha[a];
				
			}
			// The comparison is exact and case-sensitive, and any other first line fails the
			// check.
			if (output == lockkey)
			{
				return true;
			}
			return false;
		}

    }
}
