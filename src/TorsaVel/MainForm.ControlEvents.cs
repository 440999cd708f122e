/*
 * Event handlers for the main form's two printing modes: a single-stamp mode that previews and
 * prints one stamp (OneStamp), and a sheet mode holding StampCount entries in Stamp, each with a
 * Selected flag and its own PostageRate. Picking a mail-piece shape refills the matching rate
 * combo box. The rate combo box's change handler then rebuilds OneStamp or rewrites the rates of
 * sheet stamps, and the balance labels are refreshed. State shared across handlers includes
 * CurrentMode, LastUsedPostageRate (the seed for every custom-postage dialog),
 * SheetStampClickedIndex from the sheet's context menu, and the flags bOkayToUpdateStamps,
 * bPrintSelected and bTestPrint. Other handlers keep the two reference-id combo boxes in step,
 * open web and help pages, run update checks and build a web proxy from settings.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Xml.Serialization;
using System.Runtime.InteropServices;
using System.Net;
using System.IO;
using System.Security.Cryptography;
using System.Linq;

using Microsoft.Win32;


using SYLATRO.Utilities;
using NLog;


namespace TorsaVel
{
	public partial class MainForm : Form
	{
		/// <summary>
		/// Prints a stamp for a quick-stamp toolbar button in a fixed order: look up the rate,
		/// check the account, confirm the printer, then print. A failed account check opens account
		/// setup and returns. A printer name that is not installed returns without any message. Any
		/// exception along the way, including a bad index, ends in the generic printing error box.
		/// </summary>
		private void QkStampButton_Click(object sender, System.EventArgs e)
		{
			try
			{
				// find out which quick stamp was clicked
				ToolStripButton b = (ToolStripButton)sender;
				// The button's Tag is an index into RateCollection_QuickStamps; for example, Tag
				// "2" picks the third quick-stamp rate, and a null Tag converts to 0.
				PostageRate rate = RateCollection_QuickStamps[Convert.ToInt32(b.Tag)];

				// Make sure the account is activated.
				bool accountOk = CheckAccount(false);
				if(!accountOk)
				{
					DoAccountSetup(false);
					return;
				}

				// Make sure the selected printer and label are installed.
				bool printerFound = false;
				// Exact, case-sensitive match of the combo box text against each installed printer
				// name; the loop keeps going after a match but the result is the same.
				foreach (string sPrinterName in PrinterSettings.InstalledPrinters)
				{
					if(sPrinterName == PrinterCB.Text)
					{
						printerFound = true;
					}
				}

				if(!printerFound)
				{
					return;
				}

				// quick stamps are always single mode
				OneStamp.PostageRate = rate;

				// print the stamp(s)
				if(PrintTorsaVel(PrinterCB.Text, PrinterLabelCB.Text)) 
				{
					// The balance and the stamp display are refreshed only when PrintTorsaVel
					// reports success.
					UpdateBalanceLabels();
					SetDymoStamp(EventArgs.Empty, EventArgs.Empty);
				}
			}
			catch
			{
				MessageBox.Show("An error occurred while printing.    ", AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Animates the forecolor of the label one step lighter till it matches the backcolor.
		/// </summary>
		private void AnimateWeightLabel()
		{
			// Calculate deltas for each channel between forecolor and backcolor
			int differenceA = 0, differenceR = 0, differenceG = 0, differenceB = 0;
			// Each per-step value is the channel gap divided by 120; for example, black text on a
			// back colour with R = 240 gives 2 per step for R, and the alpha gap is 0 when both
			// colours are opaque.
			decimal perStepA = 0, perStepR = 0, perStepG = 0, perStepB = 0;
			int steps = 120;

			// Make sure we are starting from the default label forecolor
			this.WeighLabel.ForeColor = SystemColors.ControlText;

			try
			{
				// foreColor is typically black
				differenceA = this.WeighLabel.BackColor.A - this.WeighLabel.ForeColor.A;
				differenceR = this.WeighLabel.BackColor.R - this.WeighLabel.ForeColor.R;
				differenceG = this.WeighLabel.BackColor.G - this.WeighLabel.ForeColor.G;
				differenceB = this.WeighLabel.BackColor.B - this.WeighLabel.ForeColor.B;

				perStepA = differenceA / (decimal)steps;
				perStepR = differenceR / (decimal)steps;
				perStepG = differenceG / (decimal)steps;
				perStepB = differenceB / (decimal)steps;
			}
			catch (Exception)
			{
			}

			// Hold period before the fade: 121 waits of 25 ms, about three seconds, with the
			// message queue pumped throughout.
			for (int timerWaitCounter = 0; timerWaitCounter <= steps; timerWaitCounter++)
			{

				Wait(25);

			}

			// newA..newB carry the channel values between steps, but each step starts again from
			// the integer channel read back from ForeColor. Because of the Ceiling, fractional
			// steps round up every time: with 1.5 per step, R goes 0, 2, 4 and reaches the back
			// colour sooner than 120 steps.
			double newA = 0, newR = 0, newG = 0, newB = 0;
			for (int i = 0; i <= steps; i++)
			{
				Wait(25);

				// A channel only advances while it is at or below the back colour's channel, and
				// Math.Min keeps every value within 255 so Color.FromArgb accepts it.
				if(this.WeighLabel.ForeColor.A <= this.WeighLabel.BackColor.A)
				{
					newA = this.WeighLabel.ForeColor.A + (double)perStepA;
				}

				if(this.WeighLabel.ForeColor.R <= this.WeighLabel.BackColor.R)
				{
					newR = this.WeighLabel.ForeColor.R + (double)perStepR;
				}

				if(this.WeighLabel.ForeColor.G <= this.WeighLabel.BackColor.G)
				{
					newG = this.WeighLabel.ForeColor.G + (double)perStepG;
				}

				if(this.WeighLabel.ForeColor.B <= this.WeighLabel.BackColor.B)
				{
					newB = this.WeighLabel.ForeColor.B + (double)perStepB;
				}

				this.WeighLabel.ForeColor = Color.FromArgb(Math.Min((int)Math.Ceiling(newA), 255),
				                                           Math.Min((int)Math.Ceiling(newR), 255),
				                                           Math.Min((int)Math.Ceiling(newG), 255),
				                                           Math.Min((int)Math.Ceiling(newB), 255));

				this.WeighLabel.Refresh();
				// DoEvents lets the form repaint and handle input between steps, so other handlers
				// can run while the fade is still going.
				Application.DoEvents();
			}

			// The text is no longer visible, so remove it to avoid any accessibility concerns.
			this.WeighLabel.ForeColor = this.WeighLabel.BackColor;
			// Forcing ForeColor to BackColor first hides the text whatever the loop's rounding
			// reached; the colour is then reset so the next text shown is visible.
			this.WeighLabel.Text = String.Empty;

			// Once animation is complete, set forecolor back to normal
			this.WeighLabel.ForeColor = SystemColors.ControlText;
		}


		/// <summary>
		/// Busy-waits for at least duration_millisec by Environment.TickCount, calling DoEvents on
		/// every pass. The UI stays responsive, but the loop uses CPU the whole time and re-entrant
		/// event handlers can run inside it.
		/// </summary>
		public void Wait(int duration_millisec)
		{
			int start = Environment.TickCount;
			do
			{
				Application.DoEvents();
			}
			while (start + duration_millisec > System.Environment.TickCount);
		}


		private void MainForm_KeyPress(object sender, KeyPressEventArgs e)
		{
		}

		/// <summary>
		/// Ctrl+A in sheet mode selects every stamp and redraws only those that were not already
		/// selected. The sheet is refreshed once at the end, and SuppressKeyPress stops the
		/// keystroke from reaching the focused control.
		/// </summary>
		private void MainForm_KeyDown(object sender, KeyEventArgs e)
		{
			if (CurrentMode == SHEETSTAMPS_356_2)
			{
				if (e.KeyCode == Keys.A && e.Modifiers == Keys.Control)
				{
					e.SuppressKeyPress = true;
					for (int i = 0; i < StampCount; i++)
					{
						if (!Stamp[i].Selected)
						{
							Stamp[i].Selected = true;
							DrawOneSheetStamp(i);
						}
					}
					BlankSheet.Refresh();
					// After the loop every stamp is selected, so the count shown is simply
					// StampCount.
					PrintSummaryLBL2.Text = StampCount.ToString() + " stamps selected.";
				}
			}
		}

		private void toolStripMenuSheetStampsFileSwitchToRolls_Click(object sender, EventArgs e)
		{
			// Forces sheet mode before saving, so the value written as "SheetMode" is always
			// SHEETSTAMPS_356_2 and prevMode below is sheet mode too.
			if(CurrentMode != SHEETSTAMPS_356_2)
			{
				CurrentMode = SHEETSTAMPS_356_2;
			}
			RegistryKey key;
			try
			{
				key = Registry.CurrentUser.CreateSubKey(@"Software\Quatalix\InstaPostage");
				key.SetValue("SheetMode", CurrentMode);
				key.SetValue("Mode", TORSAVEL);
			}
			catch(Exception ex)
			{
				// A failed registry write only shows this dialog; the mode switch below still goes
				// ahead.
				DetailMessageBox dmb = new DetailMessageBox(AppTitle + " could not write user settings.",ex.Message,AppTitle,Icon);
				dmb.Owner = this;
				dmb.ShowDialog();
			}

			int prevMode = CurrentMode;
			CurrentMode = TORSAVEL;
			SetMode(CurrentMode, prevMode);

			// make sure we have a valid printer installed
			CheckForLabelWriter();
		}

		/// <summary>
		/// Shows a notice only when the printer combo box is empty, and the wording depends on the
		/// account type. bCheckForLabelWriterDialogOpen is true for exactly as long as the modal
		/// box is open.
		/// </summary>
		private void CheckForLabelWriter()
		{
			if(PrinterCB.Items.Count == 0)
			{
				bCheckForLabelWriterDialogOpen = true;
				string s = String.Empty;
				if(CurrentAccountType == ACCOUNT_TYPE_DYMO || CurrentAccountType == ACCOUNT_TYPE_DYMO_2D)
				{
					s = AppTitle + " could not find an installed DYMO LabelWriter 400 or 450 Turbo, Duo, or Twin Turbo printer.  Please make sure you have the DYMO driver software installed.";
				}
				else
				{
					s = AppTitle + " could not find an installed DYMO LabelWriter printer.  Please make sure you have the DYMO driver software installed.";
				}
				MessageBox.Show(s, AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
				bCheckForLabelWriterDialogOpen = false;
			}
		}

		private void toolStripMenuSheetStampsFilePrint_Click(object sender, EventArgs e)
		{
			if (CurrentMode == SHEETSTAMPS_356_2)
			{
				// false means every stamp on the sheet is printed; the print-selected handler
				// below passes true instead.
				bPrintSelected = false;
				PrintStamps(bPrintSelected);
				UpdateSheetStampsBalanceLabels();
			}
		}

		private void toolStripMenuSheetStampsFileTestPrint_Click(object sender, EventArgs e)
		{
			if (CurrentMode == SHEETSTAMPS_356_2)
			{
				bPrintSelected = false;
				// bTestPrint is cleared again after the print, which may stop early; the balance
				// labels are not refreshed after a test print.
				bTestPrint = true;
				PrintStamps(bPrintSelected);
				bTestPrint = false;
			}
		}

		private void toolStripMenuSheetStampsFilePrintSelected_Click(object sender, EventArgs e)
		{
			if (CurrentMode == SHEETSTAMPS_356_2)
			{
				bPrintSelected = true;
				PrintStamps(bPrintSelected);
				UpdateSheetStampsBalanceLabels();
			}
		}

		private void toolStripMenuSheetStampsFileExit_Click(object sender, EventArgs e)
		{
			Application.Exit();
		}

		/// <summary>
		/// Selects and redraws every stamp with layout suspended and a wait cursor shown. Unlike
		/// Ctrl+A, it neither refreshes BlankSheet explicitly nor updates the selection summary
		/// label.
		/// </summary>
		private void SelectAll_Click(object sender, EventArgs e)
		{
			this.Cursor = Cursors.WaitCursor;
			SheetStampsPanel.SuspendLayout();
			for (int i = 0; i < StampCount; i++)
			{
				Stamp[i].Selected = true;
				DrawOneSheetStamp(i);
			}
			SheetStampsPanel.ResumeLayout();
			this.Cursor = Cursors.Default;
		}

		private void DeSelectAll_Click(object sender, EventArgs e)
		{
			this.Cursor = Cursors.WaitCursor;
			SheetStampsPanel.SuspendLayout();
			for (int i = 0; i < StampCount; i++)
			{
				Stamp[i].Selected = false;
				DrawOneSheetStamp(i);
			}
			SheetStampsPanel.ResumeLayout();
			this.Cursor = Cursors.Default;
		}

		/// <summary>
		/// UseShellExecute makes the system open the address with its default handler. A failure to
		/// start is caught here and shown in a detail box rather than passed on to the caller.
		/// </summary>
		private void OpenWebPage(string url)
		{
			Process p = new Process();
			p.StartInfo.FileName = url;
			p.StartInfo.UseShellExecute = true;
			p.StartInfo.WindowStyle = ProcessWindowStyle.Normal;
			p.StartInfo.RedirectStandardOutput = false;
			p.StartInfo.Arguments = "";
			try
			{
				p.Start();
			}
			catch(Exception ex)
			{
				Cursor = Cursors.Default;
				DetailMessageBox dmb =
					new DetailMessageBox(AppTitle + " could not open the requested web page.",ex.Message,AppTitle,Icon);
				dmb.Owner = this;
				dmb.ShowDialog();
				Application.DoEvents();
			}
		}

		/// <summary>
		/// Linear count over the first StampCount entries; returns 0 when StampCount is 0.
		/// </summary>
		private int CountSelectedStamps()
		{
			int count = 0;
			for (int i = 0; i < StampCount; i++)
			{
				if (Stamp[i].Selected) count++;
			}
			return count;
		}

		private void MailPieceImageCB_SelectedIndexChanged(object sender, EventArgs e)
		{
			// The current service and weight are captured before Items.Clear, because clearing the
			// list drops its selection.
			int weighttenths = -1;
			MailService currservice = MailService.None;
			PostageValueIndentComboBoxItem prev = null;
			PostageValueIndentComboBoxItem pvitem = (PostageValueIndentComboBoxItem)PostageValueCB.SelectedItem;
			if (pvitem != null)
			{
				currservice = pvitem.PostageRate.MailService;
				weighttenths = pvitem.PostageRate.WeightTenths;
			}

			PostageValueCB.Items.Clear();

			ImageComboBoxItem theItem = (ImageComboBoxItem)MailPieceImageCB.SelectedItem;
			// Keeps the user's choice across a shape change: the first new item with the same
			// WeightTenths and MailService, other than "Make Your Own...", is reselected. For
			// example, a rate with WeightTenths 10 stays chosen if the new shape has an entry with
			// the same service and weight.
			foreach (PostageValueIndentComboBoxItem item in theItem)
			{
				PostageValueCB.Items.Add(item);
				if (item.PostageRate.WeightTenths == weighttenths)
				{
					if (item.PostageRate.MailService == currservice)
					{
						if (item.PostageRate.MenuText != "Make Your Own...")
						{
							if (prev == null)
							{
								prev = item;
							}
						}
					}
				}
			}

			if (prev != null)
			{
				PostageValueCB.SelectedItem = prev;
			}
			else
			{
				// Fallback: pick the first entry with a positive rate. If no entry has one, the
				// combo box is left without a selection.
				foreach (PostageValueIndentComboBoxItem item in PostageValueCB.Items)
				{
					if (item.PostageRate.Rate > 0)
					{
						PostageValueCB.SelectedItem = item;
						break;
					}
				}
			}

			ZIPCodeTB.Visible = theItem == RateCollection_Package;
		}

		private void PostageValueCB_SelectedIndexChanged(object sender, EventArgs e)
		{
			ImageComboBoxItem theShape = (ImageComboBoxItem)MailPieceImageCB.SelectedItem;
			PostageValueIndentComboBoxItem theRate = (PostageValueIndentComboBoxItem)PostageValueCB.SelectedItem;
			// The custom entry opens the dialog, seeded from LastUsedPostageRate when one exists.
			// On OK, the new stamp is built and four fields of the list item's own rate are
			// overwritten with the custom values. On Cancel, OneStamp and the item stay as they
			// were, but the preview below is still redrawn.
			if (theRate.OpenCustomPostageEditor)
			{
				CustomPostageForm f = new CustomPostageForm(this);
				if (LastUsedPostageRate != null)
				{
					f.PostageRate = new PostageRate(LastUsedPostageRate);
				}
				if (f.ShowDialog() == DialogResult.OK)
				{
					OneStamp = new SingleStamp2(f.PostageRate);
					theRate.PostageRate.MailService = f.PostageRate.MailService;
					theRate.PostageRate.Shape = f.PostageRate.Shape;
					theRate.PostageRate.Rate = f.PostageRate.Rate;
					theRate.PostageRate.Country = f.PostageRate.Country;
					LastUsedPostageRate = new PostageRate(f.PostageRate);
				}
			}
			else
			{
				OneStamp = new SingleStamp2(theRate.PostageRate);
				LastUsedPostageRate = new PostageRate(theRate.PostageRate);
			}

			// The ZIP box is shown only for the package collection, and never for the
			// custom-postage entry.
			ZIPCodeTB.Visible = theShape == RateCollection_Package && !theRate.OpenCustomPostageEditor;

			OneStampPictureBox.Image = OneStamp.DrawDymoDisplayImage(PostageAccount.DeviceID, PostageAccount.MailingZip,
			                                                         PostageAccount.PieceCount);
			UpdateBalanceLabels();
		}

		/// <summary>
		/// Refills the sheet rate list and selects its first positive-rate entry; unlike the
		/// single-stamp handler, it does not try to keep the previous choice.
		/// </summary>
		private void SheetStampsMailPieceImageCB_SelectedIndexChanged(object sender, EventArgs e)
		{
			SheetStampsPostageValueCB.Items.Clear();
			ImageComboBoxItem theItem = (ImageComboBoxItem)SheetStampsMailPieceImageCB.SelectedItem;
			foreach (PostageValueIndentComboBoxItem item in theItem)
			{
				SheetStampsPostageValueCB.Items.Add(item);
			}
			foreach (PostageValueIndentComboBoxItem item in SheetStampsPostageValueCB.Items)
			{
				if (item.PostageRate.Rate > 0)
				{
					SheetStampsPostageValueCB.SelectedItem = item;
					break;
				}
			}

			if (SheetStampsZIPCodeTB != null)
			{
				SheetStampsZIPCodeTB.Visible = theItem == RateCollection_Package;
			}
		}

		private void SheetStampsPostageValueCB_SelectedIndexChanged(object sender, EventArgs e)
		{
			// When bOkayToUpdateStamps is false the stamps are left untouched; the flag is set
			// true at the end, so only the change that arrives while it is cleared is skipped.
			if(bOkayToUpdateStamps)
			{
				Cursor = Cursors.WaitCursor;

				ImageComboBoxItem theItem = (ImageComboBoxItem)SheetStampsMailPieceImageCB.SelectedItem;
				PostageValueIndentComboBoxItem theRate = (PostageValueIndentComboBoxItem)SheetStampsPostageValueCB.SelectedItem;
				bool bSelectedStampsFound = false;

				// Decides the target set. If any stamp is selected, only selected stamps get the
				// new rate; if none are, all do. For example, with 3 of 20 selected, 3 change, and
				// with 0 selected, all 20 change.
				for (int i = 0; i < StampCount; i++)
				{
					if (Stamp[i].Selected)
					{
						bSelectedStampsFound = true;
						break;
					}
				}

				if (theRate.OpenCustomPostageEditor)
				{
					CustomPostageForm f = new CustomPostageForm(this);
					if (LastUsedPostageRate != null)
					{
						f.PostageRate = new PostageRate(LastUsedPostageRate);
					}
					if (f.ShowDialog() == DialogResult.OK)
					{
						LastUsedPostageRate = new PostageRate(f.PostageRate);
						for (int i = 0; i < StampCount; i++)
						{
							// The condition is the same as Selected || !bSelectedStampsFound in
							// the branch below.
							if ((Stamp[i].Selected && bSelectedStampsFound != false) || (!bSelectedStampsFound))
							{
								Stamp[i].PostageRate = new PostageRate(f.PostageRate);
								DrawOneSheetStamp(i);
							}
						}
					}
				}
				else
				{
					LastUsedPostageRate = new PostageRate(theRate.PostageRate);
					for (int i = 0; i < StampCount; i++)
					{
						if (Stamp[i].Selected || !(bSelectedStampsFound))
						{
							Stamp[i].PostageRate = new PostageRate(theRate.PostageRate);
							DrawOneSheetStamp(i);
							// Update paints each redrawn stamp at once, so the sheet fills in
							// progressively during long loops.
							this.BlankSheet.Update();
						}
					}
				}
				this.BlankSheet.Refresh();
				UpdateSheetStampsBalanceLabels();
				SheetStampsZIPCodeTB.Visible = (theItem == RateCollection_Package && !theRate.OpenCustomPostageEditor);
				// The ZIP text-changed handler is called directly, with the sheet ZIP box as the
				// sender, as if its text had just changed.
				if (SheetStampsZIPCodeTB.Visible) ZIPCodeTB_TextChanged(SheetStampsZIPCodeTB, EventArgs.Empty);

				Cursor = Cursors.Default;
			}

			SheetStampsPostageValueCB_PreviousSelectedIndex = SheetStampsPostageValueCB.SelectedIndex;
			bOkayToUpdateStamps = true;
		}

		private void buyPostageToolStripMenuItem_Click(object sender, EventArgs e)
		{
			DoBuyPostage(0.00m);
		}

		private void MailPieceHelpPB_Click(object sender, EventArgs e)
		{
			// Opens a fixed topic in the help file that sits in the executable's folder; the link
			// label below opens the same topic.
			Help.ShowHelp(this, System.IO.Path.GetDirectoryName(Application.ExecutablePath) + "\\TorsaVel.chm", "About_Postage_Rates.htm");
		}

		private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			Help.ShowHelp(this, System.IO.Path.GetDirectoryName(Application.ExecutablePath) + "\\TorsaVel.chm", "About_Postage_Rates.htm");
		}

		private void SheetStampsContextMenu_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{
		}

		private void SheetStampContextItem_Click(object sender, EventArgs e)
		{
			// Guards against a context-menu click that did not land on a stamp.
			if (SheetStampClickedIndex < 0 || SheetStampClickedIndex > StampCount)
			{
				//?? must have clicked in an empty area, return
				return;
			}

			PostageValueToolStripMenuItem aMenuItem = (PostageValueToolStripMenuItem)sender;

			Graphics g = Graphics.FromImage(BlankSheet.Image);
			// If the right-clicked stamp is part of the selection, the menu rate goes to every
			// selected stamp. Only stamps whose service or amount differs are given a new rate and
			// redrawn. Otherwise only the clicked stamp changes.
			if (Stamp[SheetStampClickedIndex].Selected)
			{
				for (int i = 0; i < StampCount; i++)
				{
					if (Stamp[i].Selected)
					{
						if (Stamp[i].PostageRate.MailService != aMenuItem.PostageRate.MailService ||
						    Stamp[i].PostageRate.Rate != aMenuItem.PostageRate.Rate)
						{
							Stamp[i].PostageRate = new PostageRate(aMenuItem.PostageRate);
							DrawOneSheetStamp(i);
						}
					}
				}
			}
			else
			{
				Stamp[SheetStampClickedIndex].PostageRate = new PostageRate(aMenuItem.PostageRate);
				DrawOneSheetStamp(SheetStampClickedIndex);
			}
			g.Dispose();
			BlankSheet.Refresh();
			UpdateSheetStampsBalanceLabels();
		}

		private void itemMakeYourOwn_Click(object sender, EventArgs e)
		{
			if (SheetStampClickedIndex < 0 || SheetStampClickedIndex > StampCount)
			{
				//?? must have clicked in an empty area, return
				return;
			}

			// Works like the context-menu rate handler, but the rate comes from the custom-postage
			// dialog; Cancel changes no stamp and leaves LastUsedPostageRate as it was.
			CustomPostageForm f = new CustomPostageForm(this);
			if (LastUsedPostageRate != null)
			{
				f.PostageRate = new PostageRate(LastUsedPostageRate);
			}
			if (f.ShowDialog() == DialogResult.OK)
			{
				LastUsedPostageRate = new PostageRate(f.PostageRate);
				Graphics g = Graphics.FromImage(BlankSheet.Image);
				if (Stamp[SheetStampClickedIndex].Selected)
				{
					for (int i = 0; i < StampCount; i++)
					{
						if (Stamp[i].Selected)
						{
							if (Stamp[i].PostageRate.MailService != f.PostageRate.MailService ||
							    Stamp[i].PostageRate.Rate != f.PostageRate.Rate)
							{
								Stamp[i].PostageRate = new PostageRate(f.PostageRate);
								DrawOneSheetStamp(i);
							}
						}
					}
				}
				else
				{
					Stamp[SheetStampClickedIndex].PostageRate = new PostageRate(f.PostageRate);
					DrawOneSheetStamp(SheetStampClickedIndex);
				}
				g.Dispose();
				BlankSheet.Refresh();
				UpdateSheetStampsBalanceLabels();
			}
		}

		private void itemBlankStamp_Click(object sender, EventArgs e)
		{
			if (SheetStampClickedIndex < 0 || SheetStampClickedIndex > StampCount)
			{
				//?? must have clicked in an empty area, return
				return;
			}

			Graphics g = Graphics.FromImage(BlankSheet.Image);
			// Blanking edits each stamp's existing PostageRate in place: the service becomes None
			// and the amount 0. In the group case the service is cleared for every selected stamp,
			// but only stamps whose amount was non-zero are redrawn.
			if (Stamp[SheetStampClickedIndex].Selected)
			{
				for (int i = 0; i < StampCount; i++)
				{
					if (Stamp[i].Selected)
					{
						Stamp[i].PostageRate.MailService = MailService.None;
						if(Stamp[i].PostageRate.Rate != 0.00m)
						{
							Stamp[i].PostageRate.Rate = 0.00m;
							DrawOneSheetStamp(i);
						}
					}
				}
			}
			else
			{
				Stamp[SheetStampClickedIndex].PostageRate.MailService = MailService.None;
				Stamp[SheetStampClickedIndex].PostageRate.Rate = 0.00m;
				DrawOneSheetStamp(SheetStampClickedIndex);
			}
			g.Dispose();
			BlankSheet.Refresh();
			UpdateSheetStampsBalanceLabels();
		}

		private void panel1_Paint(object sender, PaintEventArgs e)
		{
		}

		private void flatRateBoxesAndEnvelopesToolStripMenuItem_Click(object sender, EventArgs e)
		{
			try
			{
				// Each of these menu handlers opens one fixed store page; OpenWebPage already
				// reports its own start failures.
				OpenWebPage("http://shop.usps.com/webapp/wcs/stores/servlet/ProductCategoryDisplay?catalogId=10152&storeId=10001&categoryId=13359&langId=-1&parent_category_rn=11820&top_category=11820");
			}
			catch {}
		}

		private void priorityMailBoxesAndEnvelopesToolStripMenuItem_Click(object sender, EventArgs e)
		{
			try
			{
				OpenWebPage("http://shop.usps.com/webapp/wcs/stores/servlet/ProductCategoryDisplay?catalogId=10152&storeId=10001&categoryId=13354&langId=-1&parent_category_rn=11820&top_category=11820");
			}
			catch {}
		}

		private void expressMailBoxesAndEnvelopesToolStripMenuItem_Click(object sender, EventArgs e)
		{
			try
			{
				OpenWebPage("http://shop.usps.com/webapp/wcs/stores/servlet/ProductCategoryDisplay?langId=-1&storeId=10001&catalogId=10152&categoryId=13353&parent_category_rn=11820&top_category=11820");
			}
			catch {}
		}

		private void internationalBoxesAndEnvelopesToolStripMenuItem_Click(object sender, EventArgs e)
		{
			try
			{
				OpenWebPage("http://shop.usps.com/webapp/wcs/stores/servlet/ProductCategoryDisplay?langId=-1&storeId=10001&catalogId=10152&categoryId=13356&parent_category_rn=11820&top_category=11820");
			}
			catch {}
		}

		private void SheetStampsContextMenu_Opening(object sender, CancelEventArgs e)
		{
		}

		/// <summary>
		/// Maps text names for the piece type and mail class onto both shape combo boxes. For some
		/// shapes it also picks a MailService and selects the first rate with that service in each
		/// rate list. For example, ("Priority", "FlatRateEnvelope") selects the flat-rate envelope
		/// collection and then the first PriorityFlatRateEnvelope entry.
		/// </summary>
		public void setMailPieceType(string mailclass, string mailpiecetype)
		{
			// Only MailService of this rate is used below; the other constructor arguments are
			// placeholders that are never read.
			PostageRate rate = new PostageRate(MailService.None, Shape.Card, 0, string.Empty, 0.00m);

			if(mailpiecetype == "Postcard")
			{
				// Setting SelectedItem raises the shape combo boxes' SelectedIndexChanged, which
				// refills the rate lists searched at the end of this method.
				MailPieceImageCB.SelectedItem = RateCollection_Postcard;
				SheetStampsMailPieceImageCB.SelectedItem = RateCollection_Postcard;
			}
			else if(mailpiecetype == "LetterEnvelope")
			{
				MailPieceImageCB.SelectedItem = RateCollection_Letter;
				SheetStampsMailPieceImageCB.SelectedItem = RateCollection_Letter;
			}
			else if(mailpiecetype == "LargeEnvelope")
			{
				MailPieceImageCB.SelectedItem = RateCollection_LargeEnvelope;
				SheetStampsMailPieceImageCB.SelectedItem = RateCollection_LargeEnvelope;
				if(mailclass == "FirstClass")
				{
					rate.MailService = MailService.First;
				}
				else if(mailclass == "Priority")
				{
					rate.MailService = MailService.Priority;
				}
			}
			else if(mailpiecetype == "Package")
			{
				MailPieceImageCB.SelectedItem = RateCollection_Package;
				SheetStampsMailPieceImageCB.SelectedItem = RateCollection_Package;
				if(mailclass == "FirstClass")
				{
					rate.MailService = MailService.First;
				}
				else if(mailclass == "Priority")
				{
					rate.MailService = MailService.Priority;
				}
				else if(mailclass == "Express")
				{
					rate.MailService = MailService.Express;
				}
			}
			else if(mailpiecetype == "FlatRateEnvelope")
			{
				MailPieceImageCB.SelectedItem = RateCollection_FlatRateEnvelope;
				SheetStampsMailPieceImageCB.SelectedItem = RateCollection_FlatRateEnvelope;
				if(mailclass == "Priority")
				{
					rate.MailService = MailService.PriorityFlatRateEnvelope;
				}
				else if(mailclass == "Express")
				{
					rate.MailService = MailService.ExpressFlatRateEnvelope;
				}
			}
			else if(mailpiecetype == "FlatRateBox")
			{
				MailPieceImageCB.SelectedItem = RateCollection_FlatRateBox;
				SheetStampsMailPieceImageCB.SelectedItem = RateCollection_FlatRateBox;
				rate.MailService = MailService.PriorityFlatRateBox;
			}
			else if(mailpiecetype == "SmallFlatRateBox")
			{
				MailPieceImageCB.SelectedItem = RateCollection_FlatRateSmallBox;
				SheetStampsMailPieceImageCB.SelectedItem = RateCollection_FlatRateSmallBox;
				rate.MailService = MailService.PrioritySmallFlatRateBox;
			}
			else if(mailpiecetype == "LargeFlatRateBox")
			{
				MailPieceImageCB.SelectedItem = RateCollection_FlatRateLargeBox;
				SheetStampsMailPieceImageCB.SelectedItem = RateCollection_FlatRateLargeBox;
				rate.MailService = MailService.PriorityLargeFlatRateBox;
			}

			// Postcards, letter envelopes, unknown strings and unmatched mail classes leave the
			// service at None, so the rate selections made by the shape handlers stay as they are.
			if(rate.MailService != MailService.None)
			{
				foreach (PostageValueIndentComboBoxItem item in PostageValueCB.Items)
				{
					if(item.PostageRate.MailService == rate.MailService)
					{
						PostageValueCB.SelectedItem = item;
						break;
					}
				}
				foreach (PostageValueIndentComboBoxItem item in SheetStampsPostageValueCB.Items)
				{
					if(item.PostageRate.MailService == rate.MailService)
					{
						SheetStampsPostageValueCB.SelectedItem = item;
						break;
					}
				}
			}
		}

		private void PipTorsaVelToolStripMenuItem_Click(object sender, EventArgs e)
		{
			OpenWebPage("http://www.imagemailer.example/?referredby=wi05");
		}

		private void switchToRollsDisabledButton_Click(object sender, EventArgs e)
		{

		}

		private void CheckUspsPriceTimer_Tick(object sender, EventArgs e)
		{
			// call a background task to check for the latest USPS price changes
			if(!CheckAccountWorker.IsBusy)
			{
				// Skipping a tick while the worker is busy avoids calling RunWorkerAsync on a
				// running BackgroundWorker, which would throw.
				CheckAccountWorker.RunWorkerAsync();
			}
		}

		/// <summary>
		/// Called when the user clicks Help > Check for Updates menu item
		/// </summary>
		private void checkForUpdatesToolStripMenuItem_Click(object sender, EventArgs e)
		{
			try
			{
				// The update check fills VersionControlResponse, which is read below; if the check
				// throws, the error and any inner message are shown and the method returns before
				// that.
				CheckForReleaseManagerUpdates();
			}
			catch (Exception ex)
			{
				logger.Error("CheckForReleaseManagerUpdates() exception: {0}", ex.Message);
				Cursor.Current = Cursors.Default;
				string sMore = (ex.InnerException != null ? Environment.NewLine + Environment.NewLine + ex.InnerException.Message : String.Empty);
				DetailMessageBox dmb = new DetailMessageBox(ex.Message, sMore, AppTitle, Icon);
				dmb.Owner = this;
				dmb.ShowDialog();
				return;
			}

			// A required update exits the application whatever the answer; Yes first opens the
			// download page.
			if(VersionControlResponse.UpdateAction == "Required")
			{
				DialogResult dr = MessageBox.Show(VersionControlResponse.Description, AppTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
				if(dr == DialogResult.Yes)
				{
					OpenWebPage(VersionControlResponse.DownloadURL);
					this.Invoke(new DelegateAppExit(AppExit));
				}
				else
				{
					// Force exit if an update is required
					this.Invoke(new DelegateAppExit(AppExit));
				}
			}
			else if(VersionControlResponse.UpdateAction == "Optional" || VersionControlResponse.UpdateAction == "OptionalNoPrompt")
			{
				// The user has manually checked for updates, so show them the message regardless
				YesNoRemindMsgBox f = new YesNoRemindMsgBox(Icon, VersionControlResponse.Description, AppTitle, VersionControlResponse.Version);
				// For optional updates only Yes opens the download page and exits; any other
				// answer leaves the application running.
				if(f.ShowDialog() == DialogResult.Yes)
				{
					OpenWebPage(VersionControlResponse.DownloadURL);
					this.Invoke(new DelegateAppExit(AppExit));
				}
			}
			else
			{
				MessageBox.Show("There are no updates available. " + AppTitle + " will check periodically for updates.", AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
		}

		private void requestRefundToolStripMenuItem_Click(object sender, EventArgs e)
		{
			DoRequestRefund();
		}

		private void ReferenceIdCB_Leave(object sender, EventArgs e)
		{
			// Add the new reference id to the drop down list
			ComboBox cb = (ComboBox)sender;
			string rid = cb.Text;
			// Maintains a most-recent-first list. New non-blank text is inserted at the top, and
			// FindStringExact's case-insensitive match stops duplicates. When the count reaches 10
			// the last entry is dropped, so 9 entries plus a new one gives 10, and after trimming
			// the list is back to 9.
			if(rid.Trim().Length > 0)
			{
				if(cb.FindStringExact(rid) < 0)
				{
					cb.Items.Insert(0, rid);
					if(cb.Items.Count >= 10)
					{
						cb.Items.RemoveAt(cb.Items.Count-1);
					}
				}
			}

			// Copy the item in this combo box to the other
			if(cb == ReferenceIdCB)
			{
				// The whole list and the text are copied into the other reference-id box, so both
				// keep the same entries in the same order.
				SheetStampsReferenceIdCB.Items.Clear();
				object[] items = new object[cb.Items.Count];
				cb.Items.CopyTo(items, 0);
				SheetStampsReferenceIdCB.Items.AddRange(items);
				SheetStampsReferenceIdCB.Text = cb.Text;
			}
			else
			{
				ReferenceIdCB.Items.Clear();
				object[] items = new object[SheetStampsReferenceIdCB.Items.Count];
				SheetStampsReferenceIdCB.Items.CopyTo(items, 0);
				ReferenceIdCB.Items.AddRange(items);
				ReferenceIdCB.Text = SheetStampsReferenceIdCB.Text;
			}
		}

		private void ReferenceIdCB_DropDown(object sender, EventArgs e)
		{
			// Disable autocompletion when the drop down list is open
			ComboBox cb = (ComboBox)sender;
			cb.AutoCompleteMode = AutoCompleteMode.None;
		}

		private void ReferenceIdCB_DropDownClosed(object sender, EventArgs e)
		{
			// Enable autocompletion when the drop down list is closed
			ComboBox cb = (ComboBox)sender;
			cb.AutoCompleteMode = AutoCompleteMode.Suggest;
		}

		private void ReferenceIdCB_SelectionChangeCommitted(object sender, EventArgs e)
		{
			// Sync the two reference ID combo boxes
			ComboBox cb = (ComboBox)sender;

			if (SheetStampsReferenceIdCB == null || cb == null)
			{
				return;
			}

			// Syncing by SelectedIndex works only because the leave handler keeps both lists in
			// the same order.
			if (cb == ReferenceIdCB)
			{
				if (SheetStampsReferenceIdCB.SelectedIndex != cb.SelectedIndex)
				{
					SheetStampsReferenceIdCB.SelectedIndex = cb.SelectedIndex;
				}
			}
			else
			{
				if (ReferenceIdCB.SelectedIndex != SheetStampsReferenceIdCB.SelectedIndex)
				{
					ReferenceIdCB.SelectedIndex = SheetStampsReferenceIdCB.SelectedIndex;
				}
			}
		}

		private void DoChat()
		{
			OpenWebPage(ServiceUrls.ObderaSupportChatUrl);
		}

		private void PrinterLabelCB_SelectedIndexChanged(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Builds the proxy from settings. An empty ProxyUrl returns null. "Default" uses the
		/// system proxy. Any other value is taken as the proxy address, used with ProxyPort and the
		/// stored user name and password.
		/// </summary>
		public System.Net.IWebProxy GetWebProxy()
		{
			System.Net.IWebProxy proxy = null;

			try
			{
				if(ProxyUrl.Length == 0)
				{
					proxy = null;
				}
				else if (ProxyUrl == "Default")
				{
					proxy = System.Net.WebRequest.GetSystemWebProxy();
				}
				else
				{
					proxy = new System.Net.WebProxy(ProxyUrl, ProxyPort);
					proxy.Credentials = new NetworkCredential(ProxyUser, ProxyPassword);
				}
			}
			catch(Exception ex)
			{
				// On an exception the dialog is shown and null is returned, because proxy is
				// assigned only after each branch succeeds.
				DetailMessageBox dmb = new DetailMessageBox("Could not read proxy server settings.", ex.Message, AppTitle, Icon);
				dmb.Owner = this;
				dmb.ShowDialog();
			}
			return proxy;
		}
	}
}
