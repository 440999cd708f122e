/*
 * Runs file-based requests. ProcessXML reads an XML document from a path and acts on its Action
 * attribute: printing stamps, buying postage, checking the balance, checking for updates or
 * reporting the version. It then writes the outcome into the same file as AccountBalance,
 * TransactionReturnCode and TransactionReturnText elements. Validation failures set LastErrorCode
 * and LastError and then throw, and one outer catch copies those two fields into the file, so both
 * must be set before each throw. The other methods post a serialized PrintRequest to the
 * security-code server before and after printing, using either HttpWebRequest or a Rebex request
 * depending on IsWin7.
 */
using System;
using System.IO;
using System.Xml;
using System.Text;
using System.Drawing;
using System.Net;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using System.Security.Permissions;
using System.Xml.Serialization;

using Microsoft.Win32;

using Rebex.Net;

namespace TorsaVel
{
   public partial class MainForm : System.Windows.Forms.Form
   {
      /// <summary>
      /// Reads the request file, runs one action and saves the answers into the same path. Two
      /// paths return without saving anything: a load failure, which only shows a dialog, and an
      /// exception from the update check.
      /// </summary>
      private void ProcessXML(string XmlFile)
      {
         // Every field starts empty, so an absent element behaves the same as an empty one in the
         // length and equality checks below.
         string sAction = string.Empty;
         string sAccountNumber = string.Empty;
         string sPassPhrase = string.Empty;
         string sPrinter = string.Empty;
         string sPrinterTray = string.Empty;
         string sMailClass = string.Empty;
         string sShape = string.Empty;
         string sPostage = string.Empty;
         string sQuantity = string.Empty;
         string sTestPrint = string.Empty;

         string sAmount = string.Empty;

         string sReferenceID = string.Empty;

         string sShowClientNotificationMessages = string.Empty;

         string sXmlFragment = string.Empty;

         // Default used when Quantity is absent or empty; the print branch clamps any parsed value
         // into the range 1 to 99.
         int iQuantity = 1;

         decimal dPostage = 0;

         XmlDocument doc = new XmlDocument();
         // With no resolver, loading does not fetch external DTDs or entities that the file refers
         // to.
         doc.XmlResolver = null;
         XmlNode root = null;
         StreamReader objReader = null;

         // Check to be sure InstaPostage is not in an invalid mode.
         if (CurrentMode == SHEETSTAMPS_356_2) // InstaPostage Web
         {
            // InstaPostage is not available via the InstaPostageWeb service
            int iCurrentMode = CurrentMode;
            // The mode is switched before any other work; SetMode receives both the new mode and
            // the one it replaces.
            CurrentMode = TORSAVEL; // Auto Reconciled
            SetMode(CurrentMode, iCurrentMode);
         }

         // Load the XML input/output file
         try
         {
            // The file is decoded as Windows-1252 (code page 1252) unless it starts with a byte
            // order mark, which this StreamReader constructor detects and honours instead.
            objReader = new StreamReader(XmlFile, Encoding.GetEncoding(1252));
            doc.Load(objReader);
         }
         catch (Exception ex)
         {
            // objReader is still null if the constructor itself failed, for example on a missing
            // path, so it is closed only when it was actually opened.
            if (objReader != null)
               objReader.Close();
            Cursor.Current = Cursors.Default;
            SYLATRO.Utilities.DetailMessageBox dmb = new SYLATRO.Utilities.DetailMessageBox("The XML file could not be processed.", ex.Message, AppTitle, Icon);
            dmb.Owner = this;
            dmb.ShowDialog();
            return;
         }
         // Close the XmlFile
         objReader.Close();

         // From here on every outcome is reported through the file. Any exception lands in the
         // catch at the end, which writes LastErrorCode and LastError, so a step that throws
         // without setting them leaves whatever values those fields already held.
         try
         {
            // self-referential element
            root = doc.DocumentElement;
            // Action is an attribute of the root, not a child element. It is compared
            // case-sensitively below, so "print roll stamps" matches no branch and the file still
            // ends with code 1.
            if (root.Attributes["Action"] != null)
            {
               sAction = root.Attributes["Action"].InnerText.Trim();
            }

            // Ignored fields (unless in transaction output mode)
            if (root["AccountBalance"] != null)
            {
               string sDummy = root["AccountBalance"].InnerText.Trim();
            }

            // Account authentication information
            if (root["AccountNumber"] != null)
            {
               // root[name] returns the first child element with that name, so any repeated
               // element after the first is ignored.
               sAccountNumber = root["AccountNumber"].InnerText.Trim();
            }
            if (root["PassPhrase"] != null)
            {
               sPassPhrase = root["PassPhrase"].InnerText.Trim();
            }

            // Optional printer control fields
            if (root["Printer"] != null)
            {
               sPrinter = root["Printer"].InnerText.Trim();
            }
            if (root["PrinterTray"] != null)
            {
               sPrinterTray = root["PrinterTray"].InnerText.Trim();
            }

            // The following fields are used ONLY for printing stamps
            if (root["MailClass"] != null)
            {
               // MailClass and Shape are upper-cased so the comparisons below ignore letter case;
               // for example "Priority Mail" becomes "PRIORITY MAIL".
               sMailClass = root["MailClass"].InnerText.Trim().ToUpper();
            }
            if (root["Shape"] != null)
            {
               sShape = root["Shape"].InnerText.Trim().ToUpper();
            }
            if (root["Postage"] != null)
            {
               sPostage = root["Postage"].InnerText.Trim();
            }
            if (root["Quantity"] != null)
            {
               sQuantity = root["Quantity"].InnerText.Trim();
            }
            if (root["TestPrint"] != null)
            {
               sTestPrint = root["TestPrint"].InnerText.Trim();
            }

            if (root["ReferenceID"] != null)
            {
               sReferenceID = root["ReferenceID"].InnerText.Trim();
            }
            // Reference IDs longer than 50 characters are cut to their first 50. A 60-character ID
            // keeps only characters 0 through 49.
            if (sReferenceID.Length > 50)
            {
               sReferenceID = sReferenceID.Substring(0, 50);
            }

            // ShowClientNotificationMessage
            if (root["ShowClientNotificationMessages"] != null)
            {
               sShowClientNotificationMessages = root["ShowClientNotificationMessages"].InnerText.Trim();
            }

            // Add the return fields, if necessary
            if (root["AccountBalance"] == null)
            {
               // The three return elements are appended before any step that can throw, so the
               // error catch and the success tail can set their InnerText without null checks. An
               // element already present in the input is reused and overwritten rather than
               // duplicated.
               sXmlFragment = "<AccountBalance></AccountBalance>";
               XmlDocumentFragment balFrag = doc.CreateDocumentFragment();
               balFrag.InnerXml = sXmlFragment;
               doc.DocumentElement.AppendChild(balFrag);
            }
            if (root["TransactionReturnCode"] == null)
            {
               sXmlFragment = "<TransactionReturnCode></TransactionReturnCode>";
               XmlDocumentFragment retCodeFrag = doc.CreateDocumentFragment();
               retCodeFrag.InnerXml = sXmlFragment;
               doc.DocumentElement.AppendChild(retCodeFrag);
            }
            if (root["TransactionReturnText"] == null)
            {
               sXmlFragment = "<TransactionReturnText></TransactionReturnText>";
               XmlDocumentFragment retTextFrag = doc.CreateDocumentFragment();
               retTextFrag.InnerXml = sXmlFragment;
               doc.DocumentElement.AppendChild(retTextFrag);
            }

            //------------------------------------------------------------------
            // Check and Set the account information in InstaPostage
            if (sAccountNumber.Length > 0)
            {
               // Set the current account from the Web page
               PostageAccount.AccountNumber = sAccountNumber;
            }
            if (sPassPhrase.Length > 0)
            {
               // Set the current account from the Web page
               PostageAccount.PassPhrase = sPassPhrase;
            }
            // Values from the file replace the stored account only when they are non-empty;
            // otherwise PostageAccount keeps what it already held. These checks fail with code -2
            // only when both sources are empty.
            if (PostageAccount.AccountNumber.Length == 0)
            {
               // Account number is missing
               LastErrorCode = -2;
               LastError = "Account number is missing.";
               throw new Exception("Account number is missing.");
            }
            if (PostageAccount.PassPhrase.Length == 0)
            {
               // PassPhrase is missing
               LastErrorCode = -2;
               LastError = "Pass Phrase is missing.";
               throw new Exception("Pass Phrase is missing.");
            }
            // Verify selected account and set PostageAccount information
            CheckAccount(!bProcessingXML);

            // CheckAccount runs just before this, with the inverse of bProcessingXML. A non-empty
            // LastError afterwards ends processing here: the code and text are saved, but
            // AccountBalance keeps whatever it held before.
            if (LastError.Length > 0)
            {
               root["TransactionReturnCode"].InnerText = LastErrorCode.ToString();
               root["TransactionReturnText"].InnerText = LastError;
               doc.Save(XmlFile);
               return;
            }

            // Refresh the account balance if requested
            if (sShowClientNotificationMessages.ToLower() == "true")
            {
               // GetAccountInfo runs only when ShowClientNotificationMessages reads "true" in any
               // letter case. A failure is reported as -4 with the exception message and, like the
               // branch above, leaves AccountBalance untouched.
               try
               {
                  GetAccountInfo();
               }
               catch (Exception ex)
               {
                  root["TransactionReturnCode"].InnerText = "-4";
                  root["TransactionReturnText"].InnerText = ex.Message;
                  doc.Save(XmlFile);
                  return;
               }
            }
            //------------------------------------------------------------------

            // Stamps field validation
            if (sAction == "Print Roll Stamps")
            {
               // Mail Class
               if (sMailClass != "FIRST-CLASS"
                  && sMailClass != "FIRST-CLASS MAIL"
                  && sMailClass != "PRIORITY"
                  && sMailClass != "PRIORITY MAIL"
                  && sMailClass != "MEDIA"
                  && sMailClass != "MEDIA MAIL"
                  && (sMailClass != "PARCEL POST" || MainForm.PostageRateDateTime >= RateDll.PostageRateJan2013)
                  && sMailClass != "EXPRESS"
                  && sMailClass != "EXPRESS MAIL"
                  && sMailClass != "PRIORITY MAIL EXPRESS"
                  && sMailClass != "FIRST-CLASS INTERNATIONAL"
                  && sMailClass != "FIRST-CLASS MAIL INTERNATIONAL"
                  && sMailClass != "PRIORITY INTERNATIONAL"
                  && sMailClass != "PRIORITY MAIL INTERNATIONAL"
                  && sMailClass != "EXPRESS INTERNATIONAL"
                  && sMailClass != "EXPRESS INTERNATIONAL"
                  && sMailClass != "EXPRESS MAIL INTERNATIONAL"
                  && sMailClass != "PRIORITY MAIL EXPRESS INTERNATIONAL"
                  && sMailClass != "INTERNATIONAL")
               {
                  // Reaching here means MailClass matched none of the accepted names. "PARCEL
                  // POST" is accepted only while PostageRateDateTime is before PostageRateJan2013;
                  // from that threshold on, its term in the chain is true and the name is rejected
                  // like an unknown one. Every name accepted here has a matching branch below, so
                  // PRate is set before OneStamp is built.
                  LastErrorCode = -3;
                  LastError = "Mail class not recognized.";
                  throw new Exception("Mail class not recognized.");
               }

               // Postage
               try
               {
                  // Convert.ToDecimal uses the current culture and throws on empty or non-numeric
                  // text, so a missing Postage ends here with -3. Rounding to three places uses
                  // midpoint-to-even; for example "1.2345" becomes 1.234.
                  dPostage = Convert.ToDecimal(sPostage);
                  dPostage = Math.Round(dPostage, 3);
               }
               catch
               {
                  LastErrorCode = -3;
                  LastError = "Could not convert Postage to decimal.";
                  throw new Exception(LastError);
               }

               // bAllowZeroPostagePrint picks which bound applies. With it set, 0 passes and only
               // negative values fail; without it, 0 and negative values both fail, so 0.000 is
               // rejected.
               if ((dPostage < 0) && bAllowZeroPostagePrint)
               {
                  LastErrorCode = -3;
                  LastError = "Postage value must be greater than or equal to zero.";
                  throw new Exception(LastError);
               }
               if ((dPostage <= 0) && (!bAllowZeroPostagePrint))
               {
                  LastErrorCode = -3;
                  LastError = "Postage value must be greater than zero.";
                  throw new Exception(LastError);
               }

               // Quantity
               try
               {
                  // An empty Quantity keeps the default of 1. A parsed value is clamped, not
                  // rejected: "0" becomes 1 and "150" becomes 99. Text like "abc", or a number
                  // beyond the Int32 range, throws and is reported as -3.
                  if (sQuantity.Length > 0)
                  {
                     iQuantity = System.Convert.ToInt32(sQuantity);
                  }
                  if (iQuantity < 1) iQuantity = 1;
                  if (iQuantity > 99) iQuantity = 99;
               }
               catch
               {
                  LastErrorCode = -3;
                  LastError = "Could not convert Quantity to integer.";
                  throw new Exception(LastError);
               }

               // Create the desired PostageRate type

               PostageRate PRate = null;

               // Software must select matching ReferenceID
               if (sReferenceID.Trim().Length > 0)
               {
                  // A non-empty ReferenceID is placed in ReferenceIdCB's text; the print call
                  // below takes no reference ID argument.
                  ReferenceIdCB.Text = sReferenceID.Trim();

               }

               if (sMailClass == "FIRST-CLASS"
                  || sMailClass == "FIRST-CLASS MAIL")
               {
                  // Each class branch first rejects the shapes it does not list. In every branch
                  // an empty Shape is allowed and passed to ReturnShapeFromString unchanged.
                  if (sShape != "CARD"
                        && sShape != "LETTER"
                        && sShape != "FLAT"
                        && sShape != "PACKAGE"
                        && sShape != string.Empty)
                  {
                     LastErrorCode = -3;
                     LastError = "Shape is not compatible with mail class.";
                     throw new Exception(LastError);
                  }
                  Shape Shape = ReturnShapeFromString(sShape);
                  // Every accepted First-Class shape uses the same MailService.First service; only
                  // the Shape value passed along differs.
                  PRate = new PostageRate(MailService.First, Shape, 0, "First-Class", dPostage, true);
               }
               else if (sMailClass == "PRIORITY"
                  || sMailClass == "PRIORITY MAIL")
               {
                  if (sShape != "PACKAGE"
                        && sShape != "FLAT RATE ENVELOPE"
                        && sShape != "LEGAL FLAT RATE ENVELOPE"
                        && sShape != "FLAT RATE BOX"
                        && sShape != "MEDIUM FLAT RATE BOX"
                        && sShape != "SMALL FLAT RATE BOX"
                        && sShape != "LARGE FLAT RATE BOX"
                        && sShape != string.Empty)
                  {
                     LastErrorCode = -3;
                     LastError = "Shape is not compatible with mail class.";
                     throw new Exception(LastError);
                  }
                  // Priority shapes map to their own services. FLAT RATE BOX and MEDIUM FLAT RATE
                  // BOX share PriorityFlatRateBox, while PACKAGE or an empty Shape fall through to
                  // the plain Priority service.
                  if (sShape == "FLAT RATE ENVELOPE")
                  {
                     PRate = new PostageRate(MailService.PriorityFlatRateEnvelope, ReturnShapeFromString(sShape), 0, "Priority Mail", dPostage, true);
                  }
                  else if (sShape == "LEGAL FLAT RATE ENVELOPE")
                  {
                     PRate = new PostageRate(MailService.PriorityLegalFlatRateEnvelope, ReturnShapeFromString(sShape), 0, "Priority Mail", dPostage, true);
                  }
                  else if ((sShape == "FLAT RATE BOX") || (sShape == "MEDIUM FLAT RATE BOX"))
                  {
                     PRate = new PostageRate(MailService.PriorityFlatRateBox, ReturnShapeFromString(sShape), 0, "Priority Mail", dPostage, true);
                  }
                  else if (sShape == "SMALL FLAT RATE BOX")
                  {
                     PRate = new PostageRate(MailService.PrioritySmallFlatRateBox, ReturnShapeFromString(sShape), 0, "Priority Mail", dPostage, true);
                  }
                  else if (sShape == "LARGE FLAT RATE BOX")
                  {
                     PRate = new PostageRate(MailService.PriorityLargeFlatRateBox, ReturnShapeFromString(sShape), 0, "Priority Mail", dPostage, true);
                  }
                  else
                  {
                     PRate = new PostageRate(MailService.Priority, ReturnShapeFromString(sShape), 0, "Priority Mail", dPostage, true);
                  }
               }
               else if (sMailClass == "MEDIA"
                     || sMailClass == "MEDIA MAIL")
               {
                  if (sShape != "PACKAGE"
                        && sShape != string.Empty)
                  {
                     LastErrorCode = -3;
                     LastError = "Shape is not compatible with mail class.";
                     throw new Exception(LastError);
                  }
                  PRate = new PostageRate(MailService.MediaMail, ReturnShapeFromString(sShape), 0, "Media Mail", dPostage, true);
               }
               else if (sMailClass == "PARCEL POST" && MainForm.PostageRateDateTime < RateDll.PostageRateJan2013)
               {
                  if (sShape != "PACKAGE"
                        && sShape != string.Empty)
                  {
                     LastErrorCode = -3;
                     LastError = "Shape is not compatible with mail class.";
                     throw new Exception(LastError);
                  }
                  // The threshold test is repeated so this branch matches exactly the PARCEL POST
                  // cases that the validation above let through.
                  PRate = new PostageRate(MailService.ParcelPost, ReturnShapeFromString(sShape), 0, "Parcel Post", dPostage, true);
               }
               else if (sMailClass == "EXPRESS"
                        || sMailClass == "EXPRESS MAIL"
                        || sMailClass == "PRIORITY MAIL EXPRESS")
               {
                  // From the PostageRateJan2016 threshold on, plain FLAT RATE BOX is rejected for
                  // this class while MEDIUM FLAT RATE BOX still passes. With a rate date at or
                  // after that threshold, "FLAT RATE BOX" throws -3; before it, the shape is
                  // accepted.
                  if (((MainForm.PostageRateDateTime >= RateDll.PostageRateJan2016) && (sShape == "FLAT RATE BOX"))
                        || ((sShape != "PACKAGE")
                            && (sShape != "FLAT RATE ENVELOPE")
                            && (sShape != "LEGAL FLAT RATE ENVELOPE")
                            && (sShape != "FLAT RATE BOX")
                            && (sShape != "MEDIUM FLAT RATE BOX")
                            && (sShape != string.Empty)))
                  {
                     LastErrorCode = -3;
                     LastError = "Shape is not compatible with mail class.";
                     throw new Exception(LastError);
                  }
                  if (sShape == "FLAT RATE ENVELOPE")
                  {
                     PRate = new PostageRate(MailService.ExpressFlatRateEnvelope, ReturnShapeFromString(sShape), 0, "Priority Mail Express", dPostage, true);
                  }
                  else if (sShape == "LEGAL FLAT RATE ENVELOPE")
                  {
                     PRate = new PostageRate(MailService.ExpressLegalFlatRateEnvelope, ReturnShapeFromString(sShape), 0, "Priority Mail Express", dPostage, true);
                  }
                  else
                  {
                     // Box shapes get ExpressFlatRateBox only from the PostageRateJan2012
                     // threshold on. Before it they use the plain Express service, as PACKAGE and
                     // an empty Shape always do.
                     if ((MainForm.PostageRateDateTime >= RateDll.PostageRateJan2012)
                           && ((sShape == "FLAT RATE BOX") || (sShape == "MEDIUM FLAT RATE BOX")))
                     {
                        PRate = new PostageRate(MailService.ExpressFlatRateBox, ReturnShapeFromString(sShape), 0, "Priority Mail Express", dPostage, true);
                     }
                     else
                     {
                        PRate = new PostageRate(MailService.Express, ReturnShapeFromString(sShape), 0, "Priority Mail Express", dPostage, true);
                     }
                  }
               }
               else if ((sMailClass == "FIRST-CLASS INTERNATIONAL"
                           || sMailClass == "FIRST-CLASS MAIL INTERNATIONAL"
                           || sMailClass == "INTERNATIONAL"))
               {
                  if ((sShape != "PACKAGE") && (sShape != "LETTER") && (sShape != "FLAT") && (sShape != string.Empty))
                  {
                     LastErrorCode = -3;
                     LastError = "Shape is not compatible with mail class.";
                     throw new Exception(LastError);
                  }
                  // All three international names share one service. Every international rate in
                  // this method is built with the same trailing "CA" argument.
                  PRate = new PostageRate(MailService.FirstClassMailInternational, ReturnShapeFromString(sShape),
                        0, "International", dPostage, true, "CA");
               }
               else if (sMailClass == "PRIORITY INTERNATIONAL"
                        || sMailClass == "PRIORITY MAIL INTERNATIONAL")
               {
                  if ((sShape != "PACKAGE")
                        && (sShape != "FLAT RATE ENVELOPE")
                        && (sShape != "FLAT RATE BOX")
                        && (sShape != "MEDIUM FLAT RATE BOX")
                        && (sShape != "SMALL FLAT RATE BOX")
                        && (sShape != "LARGE FLAT RATE BOX")
                        && (sShape != string.Empty))
                  {
                     LastErrorCode = -3;
                     LastError = "Shape is not compatible with mail class.";
                     throw new Exception(LastError);
                  }
                  // FLAT RATE BOX and MEDIUM FLAT RATE BOX share one international box service;
                  // PACKAGE or an empty Shape use the plain international service.
                  if (sShape == "FLAT RATE ENVELOPE")
                  {
                     PRate = new PostageRate(MailService.PriorityMailInternationalFlatRateEnvelope,
                        ReturnShapeFromString(sShape), 0, "Priority Mail International", dPostage, true, "CA");
                  }
                  else if ((sShape == "FLAT RATE BOX") || (sShape == "MEDIUM FLAT RATE BOX"))
                  {
                     PRate = new PostageRate(MailService.PriorityMailInternationalFlatRateBox,
                        ReturnShapeFromString(sShape), 0, "Priority Mail International", dPostage, true, "CA");
                  }
                  else if (sShape == "SMALL FLAT RATE BOX")
                  {
                     PRate = new PostageRate(MailService.PriorityMailInternationalSmallFlatRateBox,
                        ReturnShapeFromString(sShape), 0, "Priority Mail International", dPostage, true, "CA");
                  }
                  else if (sShape == "LARGE FLAT RATE BOX")
                  {
                     PRate = new PostageRate(MailService.PriorityMailInternationalLargeFlatRateBox,
                        ReturnShapeFromString(sShape), 0, "Priority Mail International", dPostage, true, "CA");
                  }
                  else
                  {
                     PRate = new PostageRate(MailService.PriorityMailInternational,
                        ReturnShapeFromString(sShape), 0, "Priority Mail International", dPostage, true, "CA");
                  }
               }
               else if (sMailClass == "EXPRESS INTERNATIONAL"
                  || sMailClass == "EXPRESS MAIL INTERNATIONAL"
                  || sMailClass == "PRIORITY MAIL EXPRESS INTERNATIONAL")
               {
                  // The same PostageRateJan2016 rule as the domestic branch applies here. The
                  // legal flat rate envelope is not among the accepted shapes for this class.
                  if (((MainForm.PostageRateDateTime >= RateDll.PostageRateJan2016) && (sShape == "FLAT RATE BOX"))
                        || ((sShape != "PACKAGE")
                            && (sShape != "FLAT RATE ENVELOPE")
                            && (sShape != "FLAT RATE BOX")
                            && (sShape != "MEDIUM FLAT RATE BOX")
                            && (sShape != string.Empty)))
                  {
                     LastErrorCode = -3;
                     LastError = "Shape is not compatible with mail class.";
                     throw new Exception(LastError);
                  }
                  // Only the flat-rate envelope gets its own service; every other accepted shape,
                  // boxes included, is built with ExpressMailInternational.
                  if (sShape == "FLAT RATE ENVELOPE")
                  {
                     PRate = new PostageRate(MailService.ExpressMailInternationalFlatRateEnvelope, ReturnShapeFromString(sShape), 0, "Priority Mail Express International", dPostage, true, "CA");
                  }
                  else
                  {
                     if ((MainForm.PostageRateDateTime >= RateDll.PostageRateJan2012)
                           && ((sShape == "FLAT RATE BOX") || (sShape == "MEDIUM FLAT RATE BOX")))
                     {
                        PRate = new PostageRate(MailService.ExpressMailInternational, ReturnShapeFromString(sShape), 0, "Priority Mail Express International", dPostage, true, "CA");
                     }
                     else
                     {
                        PRate = new PostageRate(MailService.ExpressMailInternational, ReturnShapeFromString(sShape), 0, "Priority Mail Express International", dPostage, true, "CA");
                     }
                  }
               }

               // Create the new one stamp object
               OneStamp = new SingleStamp2(PRate);

               // bTestPrint is set only when TestPrint reads "true" in any letter case; any other
               // value leaves the flag as it already was.
               if (sTestPrint.ToLower() == "true")
               {
                  bTestPrint = true;
               }

               // If no printer specified, print to the default printer
               if (sPrinter.Length == 0)
               {
                  // An empty Printer falls back to the printer name PrinterCB currently shows;
                  // PrinterTray is passed on even when empty.
                  sPrinter = PrinterCB.Text;
               }

               // Print the stamps
               XmlPrintTorsaVel(sPrinter, sPrinterTray, iQuantity);
            }
            else if (sAction == "Buy Postage")
            {
               // Amount is read only for this action. A missing element leaves sAmount empty,
               // which fails conversion and is reported as -3.
               decimal dAmount = 0;

               if (root["Amount"] != null)
               {
                  sAmount = root["Amount"].InnerText.Trim();
               }
               try
               {
                  dAmount = Convert.ToDecimal(sAmount);
                  // Rounding to two places uses midpoint-to-even: "10.005" becomes 10.00 and
                  // "10.015" becomes 10.02.
                  dAmount = Math.Round(dAmount, 2);
               }
               catch
               {
                  LastErrorCode = -3;
                  LastError = "Could not convert Amount to decimal.";
                  throw new Exception(LastError);
               }

               // When XmlBuyPostage returns without throwing, the shared tail writes the balance
               // and code 1.
               XmlBuyPostage(dAmount);

            }
            else if (sAction == "Check Balance")
            {
               XmlCheckBalance();
            }
            else if (sAction == "Check for Updates")
            {
               // The form is restored, shown and activated before the update check so that the
               // dialogs below appear over a visible window.
               this.WindowState = FormWindowState.Normal;  // windows WM_NULL call in AppStarter tries to bring the form to normal
               this.Visible = true;
               this.Activate();

               try
               {
                  CheckForReleaseManagerUpdates();
               }
               catch (Exception ex)
               {
                  Cursor.Current = Cursors.Default;
                  // The inner exception message, when there is one, becomes the detail text after
                  // two blank lines. This path returns without saving, so the file on disk stays
                  // exactly as it was read.
                  string sInnerException = ex.InnerException != null ? Environment.NewLine + Environment.NewLine + ex.InnerException.Message : string.Empty;
                  SYLATRO.Utilities.DetailMessageBox MsgBox = new SYLATRO.Utilities.DetailMessageBox(ex.Message, sInnerException, AppTitle, Icon);
                  MsgBox.Owner = this;
                  MsgBox.ShowDialog();
                  return;
               }

               // A Required update exits the application whichever button is chosen; Yes opens the
               // download page first.
               if (VersionControlResponse.UpdateAction == "Required")
               {
                  DialogResult dr = System.Windows.Forms.MessageBox.Show(VersionControlResponse.Description, AppTitle,
                                    System.Windows.Forms.MessageBoxButtons.YesNo,
                                    System.Windows.Forms.MessageBoxIcon.Question);
                  if (dr == DialogResult.Yes)
                  {
                     OpenWebPage(VersionControlResponse.DownloadURL);
                     // Control.Invoke runs AppExit synchronously on the form's thread through
                     // DelegateAppExit.
                     this.Invoke(new DelegateAppExit(AppExit));
                  }
                  else
                  {
                     this.Invoke(new DelegateAppExit(AppExit));
                  }
               }
               else if (VersionControlResponse.UpdateAction == "Optional")
               {
                  // A skipped version is stored as a value named after the version string under
                  // the current user's Reminders key. A missing value reads as "False", so the
                  // prompt is shown.
                  bool bSkipMessage = false;

                  // If the user has chosen this version to ignore 
                  RegistryKey sKey = Registry.CurrentUser.CreateSubKey("Software\\Quatalix\\InstaPostage\\Reminders");
                  // CreateSubKey opens the key or creates it if absent. A value stored with a
                  // non-string type makes the cast throw, which the outer catch reports.
                  string sRegValue = (string)sKey.GetValue(VersionControlResponse.Version.ToString(), "False");
                  sKey.Close();

                  if (sRegValue.ToLower() == "true")
                  {
                     bSkipMessage = true;
                  }

                  if (!bSkipMessage)
                  {
                     YesNoRemindMsgBox YesNoRemindMsgBoxForm = new YesNoRemindMsgBox(this.Icon, VersionControlResponse.Description, AppTitle, VersionControlResponse.Version.ToString());
                     // Only a Yes result opens the download page and exits; any other result
                     // continues to the success tail.
                     if (YesNoRemindMsgBoxForm.ShowDialog() == DialogResult.Yes)
                     {
                        OpenWebPage(VersionControlResponse.DownloadURL);
                        this.Invoke(new DelegateAppExit(AppExit));
                     }
                  }

               }
               else
               {
                  // UpdateAction = None or unrecognized
                  MessageBox.Show("There are no updates available. " + AppTitle + " will check periodically for updates.", AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
               }
            }
            else if (sAction == "Check Version")
            {
               // AppVersion is created or overwritten. The first existing UpdateAvailable is then
               // removed before XmlCheckVersion's markup is appended, so a rerun on the same file
               // does not keep the old answer beside the new one. That markup must be well-formed
               // XML content, or InnerXml throws into the outer catch.
               if (root["AppVersion"] == null)
               {
                  sXmlFragment = "<AppVersion>" + AppVersion.ToString() + "</AppVersion>";
                  XmlDocumentFragment versFrag = doc.CreateDocumentFragment();
                  versFrag.InnerXml = sXmlFragment;
                  doc.DocumentElement.AppendChild(versFrag);
               }
               else
               {
                  root["AppVersion"].InnerText = AppVersion.ToString();
               }
               if (root["UpdateAvailable"] != null)
               {
                  root.RemoveChild(root["UpdateAvailable"]);
               }
               XmlDocumentFragment verFrag = doc.CreateDocumentFragment();
               verFrag.InnerXml = XmlCheckVersion();
               doc.DocumentElement.AppendChild(verFrag);
            }

            // Account Balance
            root["AccountBalance"].InnerText = PostageAccount.Balance.ToString("f2");
         }
         catch
         {
            // The balance is written with two decimals ("f2", so 12.5 becomes "12.50") only while
            // the account status is OK and is blanked otherwise. The error fields are then written
            // and the file saved.
            if (PostageAccount.StatusOK)
            {
               root["AccountBalance"].InnerText = PostageAccount.Balance.ToString("f2");
            }
            else
            {
               root["AccountBalance"].InnerText = string.Empty;
            }
            root["TransactionReturnCode"].InnerText = LastErrorCode.ToString();
            root["TransactionReturnText"].InnerText = LastError;
            doc.Save(XmlFile);
            return;
         }

         // Reached when no exception escaped, including when Action matched none of the branches.
         root["TransactionReturnCode"].InnerText = "1";
         root["TransactionReturnText"].InnerText = "Success";

         doc.Save(XmlFile);
         return;
      }


      /// <summary>
      /// Formats the current UTC time as year-month-day hour:minute:second with fixed widths on a
      /// 24-hour clock. Month 3 and second 7 appear as "03" and "07", so the strings sort in time
      /// order.
      /// </summary>
      string DateTimeStamp()
      {
         DateTime now = DateTime.UtcNow;
         StringBuilder D = new StringBuilder();
         D.Append(string.Format("{0:0000}", now.Year) + "-" + string.Format("{0:00}", now.Month) + "-" + string.Format("{0:00}", now.Day) + " " + string.Format("{0:00}", now.Hour) + ":" + string.Format("{0:00}", now.Minute) + ":" + string.Format("{0:00}", now.Second));
         return D.ToString();
      }

      /// <summary>
      /// Asks the security-code server to authorize a print and returns the same PrintRequest
      /// instance after writing TransactionComplete, Status and StatusMessage into it. When IsWin7
      /// returns false, the work is handed to the Rebex-based variant; otherwise HttpWebRequest is
      /// used.
      /// </summary>
      internal PrintRequest GetPrePrintAuthorization(PrintRequest request)
      {
         if (!IsWin7())
         {
            return (GetPrePrintAuthorizationXP(request));
         }
         PrePrintTransactionResponse ppt = new PrePrintTransactionResponse();
         // The endpoint is the configured base URL plus /PrintRequest; the post-print methods use
         // /PostPrintRequest on the same base.
         string serverUrl = ServiceUrls.SecurityCodeServerUrl + "/PrintRequest";

         HttpWebRequest req = (HttpWebRequest)WebRequest.Create(serverUrl);
         req.Method = "POST";
         req.ContentType = "application/x-www-form-urlencoded";
         // The timeout is in milliseconds, so 60000 allows one minute. With keep-alive off,
         // HTTP/1.0 and no Expect: 100-continue header, each call is a single exchange on its own
         // connection, with no wait for an interim response.
         req.Timeout = 60000;
         req.KeepAlive = false;
         req.ProtocolVersion = HttpVersion.Version10;
         req.ServicePoint.Expect100Continue = false;

         // set up proxy
         req.Proxy = GetWebProxy();

         try
         {
            // The body is a single form field, inputString, that holds the request serialized to
            // XML.
            string postData = "inputString=" + XmlHelper.GetXmlFromObject(request);

            // ASCIIEncoding turns every character outside 7-bit ASCII into '?', one byte each, so
            // ContentLength equals the character count; for example 120 characters give 120 bytes.
            ASCIIEncoding encoder = new ASCIIEncoding();
            byte[] data = encoder.GetBytes(postData);
            req.ContentLength = data.Length;

            // The body is written in full and its stream disposed before GetResponse sends the
            // request.
            using (Stream stream = req.GetRequestStream())
            {
               stream.Write(data, 0, data.Length);
            }
            using (HttpWebResponse res = req.GetResponse() as HttpWebResponse)
            {
               // GetResponse throws a WebException for error statuses, so most failures arrive in
               // the catch. This else only covers a response that returns normally with a status
               // other than OK.
               if (res.StatusCode == HttpStatusCode.OK)
               {
                  Stream ReceiveStream = res.GetResponseStream();
                  XmlSerializer CustomDeserializer = new XmlSerializer(typeof(PrePrintTransactionResponse));
                  // The body is expected to hold a serialized PrePrintTransactionResponse.
                  // Malformed content makes Deserialize throw, and the catch turns that into
                  // Status "Error" with the exception message.
                  ppt = (PrePrintTransactionResponse)CustomDeserializer.Deserialize(ReceiveStream);
                  res.Close();
               }
               else
               {
                  request.TransactionComplete = false;
                  request.Status = "Error";
                  request.StatusMessage = "HTTP status code: " + res.StatusCode.ToString();
               }
            }
         }
         catch (Exception ex)
         {
            request.TransactionComplete = false;
            request.Status = "Error";
            request.StatusMessage = ex.Message;
         }
         // This copy runs after both the success and error paths. Whenever ppt.Request is set,
         // TransactionComplete becomes true and its Status and StatusMessage replace whatever was
         // written above.
         if (ppt.Request != null)
         {
            request.TransactionComplete = true;
            request.Status = ppt.Request.Status;
            request.StatusMessage = ppt.Request.StatusMessage;
         }
         return request;
      }

      /// <summary>
      /// Performs the same exchange through Rebex's HttpRequestCreator, with certificate checks
      /// handled by Rebex_ValidatingCertificate and the proxy taken from GetWebProxyXP. The
      /// response status is not tested: any response that GetResponse returns is deserialized, and
      /// failures surface only as exceptions.
      /// </summary>
      private PrintRequest GetPrePrintAuthorizationXP(PrintRequest request)
      {
         PrePrintTransactionResponse ppt = new PrePrintTransactionResponse();
         string serverUrl = ServiceUrls.SecurityCodeServerUrl + "/PrintRequest";

         // Use the Rebex HTTP request to process the HTTPS
         HttpRequestCreator httpRequestCreatorObj = new HttpRequestCreator();
         httpRequestCreatorObj.ValidatingCertificate += new EventHandler<SslCertificateValidationEventArgs>(Rebex_ValidatingCertificate);

         // set up proxy
         httpRequestCreatorObj.Proxy = GetWebProxyXP();

         WebRequest req = httpRequestCreatorObj.Create(new Uri(serverUrl));

         req.Method = "POST";
         req.ContentType = "application/x-www-form-urlencoded";
         // Only the method, content type and one-minute timeout are set here; keep-alive, protocol
         // version and the Expect header are not set on this request.
         req.Timeout = 60000;

         try
         {
            string postData = "inputString=" + XmlHelper.GetXmlFromObject(request);
            ASCIIEncoding encoder = new ASCIIEncoding();
            byte[] data = encoder.GetBytes(postData);
            req.ContentLength = data.Length;

            using (Stream stream = req.GetRequestStream())
            {
               stream.Write(data, 0, data.Length);
            }

            using (WebResponse res = req.GetResponse())
            {
               Stream ReceiveStream = res.GetResponseStream();
               XmlSerializer CustomDeserializer = new XmlSerializer(typeof(PrePrintTransactionResponse));
               ppt = (PrePrintTransactionResponse)CustomDeserializer.Deserialize(ReceiveStream);
               res.Close();
            }
         }
         catch (Exception ex)
         {
            request.TransactionComplete = false;
            request.Status = "Error";
            request.StatusMessage = ex.Message;
         }
         if (ppt.Request != null)
         {
            request.TransactionComplete = true;
            request.Status = ppt.Request.Status;
            request.StatusMessage = ppt.Request.StatusMessage;
         }
         return request;
      }

      /// <summary>
      /// Reports a finished print to /PostPrintRequest, using the Rebex variant when IsWin7 returns
      /// false. Nothing is returned and every exception is caught without effect, so the caller
      /// cannot tell whether the count was recorded; the parsed response stays in the local tr.
      /// </summary>
      private void RegisterPrintCount(PrintRequest request)
      {
         if (!IsWin7())
         {
            RegisterPrintCountXP(request);
            return;
         }
         PostPrintTransactionResponse tr = new PostPrintTransactionResponse();
         string serverUrl = ServiceUrls.SecurityCodeServerUrl + "/PostPrintRequest";

         HttpWebRequest req = (HttpWebRequest)WebRequest.Create(serverUrl);
         req.Method = "POST";
         req.ContentType = "application/x-www-form-urlencoded";
         req.Timeout = 60000;
         req.KeepAlive = false;
         req.ProtocolVersion = HttpVersion.Version10;
         req.ServicePoint.Expect100Continue = false;

         // set up proxy
         req.Proxy = GetWebProxy();

         // The request is built as in GetPrePrintAuthorization: one inputString form field of
         // ASCII bytes, sent over HTTP/1.0 without keep-alive.
         try
         {
            string postData = "inputString=" + XmlHelper.GetXmlFromObject(request);

            ASCIIEncoding encoder = new ASCIIEncoding();
            byte[] data = encoder.GetBytes(postData);
            req.ContentLength = data.Length;

            using (Stream stream = req.GetRequestStream())
            {
               stream.Write(data, 0, data.Length);
            }
            using (HttpWebResponse res = req.GetResponse() as HttpWebResponse)
            {
               // A non-OK status that returns normally is ignored here, whereas the pre-print path
               // records it as an error.
               if (res.StatusCode == HttpStatusCode.OK)
               {
                  Stream ReceiveStream = res.GetResponseStream();
                  XmlSerializer CustomDeserializer = new XmlSerializer(typeof(PostPrintTransactionResponse));
                  tr = (PostPrintTransactionResponse)CustomDeserializer.Deserialize(ReceiveStream);
                  res.Close();
               }
            }
         }
         catch
         {
         }
      }

      /// <summary>
      /// Sends the same post through Rebex, using its certificate handler and the GetWebProxyXP
      /// proxy. Any returned response is deserialized without a status check, and every failure is
      /// dropped by the empty catch.
      /// </summary>
      private void RegisterPrintCountXP(PrintRequest request)
      {
         PostPrintTransactionResponse tr = new PostPrintTransactionResponse();
         string serverUrl = ServiceUrls.SecurityCodeServerUrl + "/PostPrintRequest";

         // Use the Rebex HTTP request to process the HTTPS
         HttpRequestCreator httpRequestCreatorObj = new HttpRequestCreator();
         httpRequestCreatorObj.ValidatingCertificate += new EventHandler<SslCertificateValidationEventArgs>(Rebex_ValidatingCertificate);

         // set up proxy
         httpRequestCreatorObj.Proxy = GetWebProxyXP();

         WebRequest req = httpRequestCreatorObj.Create(new Uri(serverUrl));

         req.Method = "POST";
         req.ContentType = "application/x-www-form-urlencoded";
         req.Timeout = 60000;

         try
         {
            string postData = "inputString=" + XmlHelper.GetXmlFromObject(request);
            ASCIIEncoding encoder = new ASCIIEncoding();
            byte[] data = encoder.GetBytes(postData);
            req.ContentLength = data.Length;

            using (Stream stream = req.GetRequestStream())
            {
               stream.Write(data, 0, data.Length);
            }

            using (WebResponse res = req.GetResponse())
            {
               Stream ReceiveStream = res.GetResponseStream();
               XmlSerializer CustomDeserializer = new XmlSerializer(typeof(PostPrintTransactionResponse));
               tr = (PostPrintTransactionResponse)CustomDeserializer.Deserialize(ReceiveStream);
               res.Close();
            }
         }
         catch
         {
         }
      }

   }
}
