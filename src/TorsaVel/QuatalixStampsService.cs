/*
 * Builds stamp-printing requests from stamp descriptions, sends them to a web service, and turns
 * the returned base64 PNG data into Bitmaps packed in a LabelImageSet. There are four public entry
 * points: roll and sheet variants, each either calling the generated SOAP proxy's GetStamps or
 * posting the serialized request XML to the proxy's Url plus /GetStampsXML. Every path maps mail
 * service and shape to wire strings through GetMailClassString and GetShapeString. Each one writes
 * a masked request file and the response as XML files in an application data subfolder, then reads
 * error text, images, balance and success count. Credentials and reference fields must be set
 * before a call because they are copied into each request, and the constructor must run first
 * since Proxy and the POST URL both read from the proxy object.
 */
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Net;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml;
using System.Xml.Serialization;
using TorsaVel.StampsAPI;
using Rebex.Net;
using Rebex.Security.Certificates;
using System.Collections.Specialized;

using System;
using System.Text;
using System.IO.Compression;



namespace TorsaVel
{
    /// <summary>
    /// Class to handle calls to DYMO.Stamps web service
    /// </summary>
    public class QuatalixStampsService
    {
        #region Private Data

        /// <summary>
        /// Returns true only when the OS major version is at least 6 and the minor version is above
        /// 0. For example, 6.1 and 6.3 give true, while 6.0 gives false and 10.0 also gives false
        /// because its minor part is 0. The POST methods use this to choose System.Net.WebClient on
        /// true or the Rebex client with whitelist checking on false.
        /// </summary>
        private bool IsWin7()
        {
            return ((Environment.OSVersion.Version.Major >= 6) && (Environment.OSVersion.Version.Minor > 0) ? true : false);
        }

        #endregion

        #region Public Data

        /// <summary>
        /// StampsAPI web service object
        /// </summary>
        public TorsaVelService stampsService;

        /// <summary>
        /// Latest stamps response object
        /// </summary>
        public StampsResponse stampsResponse;

        #endregion

        #region Properties

        /// <summary>
        /// Reads and writes the SOAP proxy's own Proxy property, so the SOAP calls and the
        /// System.Net.WebClient branch of the POST methods share one setting; the Rebex branch
        /// never assigns a proxy.
        /// </summary>
        public IWebProxy Proxy
        {
            set { this.stampsService.Proxy = value; }
            get { return this.stampsService.Proxy; }
        }


        ///<summary>
        ///Quatalix Account Number
        ///</summary>
        public string AccountNumber = string.Empty;

        ///<summary>
        ///Quatalix Passphrase
        ///</summary>
        public string PassPhrase = string.Empty;

        ///<summary>
        ///Quatalix Web Password
        ///</summary>
        public string WebPassword = string.Empty;

        public string ActivationCode = string.Empty;

        /// <summary>
        /// Copied into StampsRequest.ReferenceID by all four request builders.
        /// </summary>
        public string ReferenceID = string.Empty;

        /// <summary>
        /// Sent as RequesterID on every request; callers may overwrite it before calling any of the
        /// builders.
        /// </summary>
        public string RequesterID = "YOUR_REQUESTER_ID";

        #endregion

        #region Constructors


        /// <summary>
        /// Constructor
        /// </summary>
        public QuatalixStampsService(string url)
        {
            // The POST methods form their endpoint by appending "/GetStampsXML" to this same Url,
            // so a Url ending in /svc is posted to /svc/GetStampsXML.
            this.stampsService = new TorsaVelService();
            this.stampsService.Url = url;

            // Set the timeout to 10 minutes
            this.stampsService.Timeout = 600000;
        }
        


        /// <summary>
        /// Get the whitelisted servers
        /// </summary>
        /// <returns>List of servers</returns>
        private List<string> GetWhitelistedServers()
        {
            // Reads one server name per line from WhitelistedServers.txt in the application data
            // subfolder. Every carriage return or line feed character splits entries and empty
            // pieces are dropped, so a CRLF file yields no blank names. A missing file or any read
            // error yields an empty list instead of an exception.
            try
            {
                string stampsDataFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "DYMO Stamps");
                string whitelistFilename = Path.Combine(stampsDataFolder, "WhitelistedServers.txt");
                if (new FileInfo(whitelistFilename).Exists)
                {
                    StreamReader reader = new StreamReader(whitelistFilename);
                    string whitelistServers = reader.ReadToEnd();
                    string[] serverArray = whitelistServers.Split(Environment.NewLine.ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                    reader.Close();
                    return new List<string>(serverArray);
                }
            }
            catch
            {
                return new List<string>();
            }
            return new List<string>();
        }

        /// <summary>
        /// Certificate callback for the Rebex client. The chain must first validate against the
        /// server name; if it does not, the connection is rejected at once and the whitelist is
        /// never read.
        /// </summary>
        private void Rebex_ValidatingCertificate(object sender, SslCertificateValidationEventArgs e)
        {
            ValidationResult result = e.CertificateChain.Validate(e.ServerName, 0);
            if (!result.Valid)
            {
                e.Reject();
                return;
            }

            // Entries are checked in file order: each miss calls Reject and the loop continues,
            // and the first hit calls Accept and returns. For example, with entries a.com then
            // b.com and host x.b.com, Reject is called and then Accept. An empty list makes no
            // further call after the chain check.
            List<string> validServers = GetWhitelistedServers();

            // Now check our protected strings for a match
            foreach (string server in validServers)
            {
                // The server name must be an entry or a subdomain of one, ignoring case; the first
                // match accepts the certificate and stops the loop.
                if (e.ServerName.Equals(server, System.StringComparison.OrdinalIgnoreCase) ||
                    e.ServerName.EndsWith("." + server, System.StringComparison.OrdinalIgnoreCase))
                {
                    e.Accept();
                    return;
                }
                else
                {
                    e.Reject();
                }
            }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Use the web service call to obtain stamp images
        /// </summary>
        /// <param name="stampData">Stamp to print</param>
        /// <param name="stampQuantity">Number of stamps to be generated</param>
        /// <returns>Array of Bitmap objects containing images of printed stamps</returns>
        public LabelImageSet GetRollStamps(SingleStamp2 stampData, int stampQuantity, bool testPrint)
        {
            // Builds a single StampRequest for one roll stamp type, sends it through the SOAP
            // proxy and converts the returned images. Server-reported problems are stored in
            // ErrorMessage rather than thrown, but exceptions from GetStamps itself, file writing
            // or image decoding propagate to the caller.
            LabelImageSet labelImages = new LabelImageSet();

            StampsRequest stampsRequest = new StampsRequest();
            stampsRequest.AccountID = AccountNumber;
            stampsRequest.PassPhrase = PassPhrase;
            stampsRequest.RequesterID = this.RequesterID;
            // The media type and PNG format are fixed for rolls; the sheet methods send 356-2
            // instead.
            stampsRequest.MediaType = "30915";
            stampsRequest.ImageFormat = "PNG";
            // The test flag travels as the string YES or NO, not as a boolean.
            stampsRequest.Test = (testPrint == true) ? "YES" : "NO";
            stampsRequest.ReferenceID = ReferenceID;

            List<StampRequest> stampRequests = new List<StampRequest>();
            StampRequest sr = new StampRequest();
            sr.MailClass = GetMailClassString(stampData);
            sr.MailpieceShape = GetShapeString(stampData);
            // UseUserRate is always sent as TRUE, with UserRate taken from the selected postage
            // rate.
            sr.UseUserRate = "TRUE";
            sr.UserRate = stampData.PostageRate.Rate;
            // A date is sent only when the rate is zero, and is otherwise an empty string. The '/'
            // in the format is replaced by the current culture's date separator, so output differs
            // between cultures.
            sr.Date = (sr.UserRate == 0) ? DateTime.Now.ToString("MM/dd/yyyy") : string.Empty;
            // An empty country or "US" both yield "US", and any other value such as "CA" is passed
            // through unchanged.
            sr.ToCountryCode = (stampData.PostageRate.Country.Length > 0 && stampData.PostageRate.Country != "US") ? stampData.PostageRate.Country : "US";
            // A test print always requests one stamp, whatever stampQuantity says.
            sr.Count = (testPrint == true) ? 1 : stampQuantity;

            stampRequests.Add(sr);
            stampsRequest.StampRequests = stampRequests.ToArray();

            // Serialized only for logging, since the proxy sends the object itself. The Replace
            // below masks every occurrence of the passphrase with eight asterisks. An empty
            // PassPhrase makes String.Replace throw ArgumentException, so it must be set first.
            string stampsRequestXML = XmlHelper.GetXmlFromObject(stampsRequest);

            // Strip crendentials from the log.
            stampsRequestXML = stampsRequestXML.Replace(PassPhrase, new string('*', 8));

            // save stamp request XML
            string torsaVelDataFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "DYMO Stamps");
            // Files go to a fixed subfolder of the roaming application data folder. That folder is
            // not created here, so if it is missing the StreamWriter throws
            // DirectoryNotFoundException before any request is sent.
            string stampRequestFilename = Path.Combine(torsaVelDataFolder, "Stamp Request.xml");
            // A failed delete is ignored. The StreamWriter constructor truncates an existing file
            // anyway, so the write below overwrites it either way.
            if (File.Exists(stampRequestFilename)) 
            {
                try { File.Delete(stampRequestFilename); }
                catch {}
            }

            using (StreamWriter writer = new StreamWriter(stampRequestFilename))
                writer.Write(stampsRequestXML);

            // The shared stampsResponse field is replaced with this call's reply, so it always
            // reflects the most recent SOAP call by either the roll or the sheet method.
            this.stampsResponse = new StampsResponse();
            this.stampsResponse = this.stampsService.GetStamps(stampsRequest);

            // The reply is serialized back to XML only to write Stamp Response.xml; the request's
            // variable name is reused for it.
            stampsRequestXML = XmlHelper.GetXmlFromObject(this.stampsResponse);

            // save stamp request response
            string stampRequestResponseFilename = Path.Combine(torsaVelDataFolder, "Stamp Response.xml");
            if (File.Exists(stampRequestResponseFilename))
            {
                try { File.Delete(stampRequestResponseFilename); }
                catch {}
            }

            using (StreamWriter writer = new StreamWriter(stampRequestResponseFilename))
                writer.Write(stampsRequestXML);

            // Error messages are not localized - use them only for log files
            if (this.stampsResponse.ErrorMessagePrinting.Length > 0)
            {
                // Only one message is kept, in this order of precedence: printing error, then
                // postage error, then missing image data.
                labelImages.ErrorMessage = this.stampsResponse.ErrorMessagePrinting;
            }
            else if (this.stampsResponse.ErrorMessagePostage.Length > 0)
            {
                labelImages.ErrorMessage = this.stampsResponse.ErrorMessagePostage;
            }
            else if (this.stampsResponse.ImageData == null)
            {
                labelImages.ErrorMessage = "No stamps were returned from the server.";
            }

            // Images are decoded even when an error message was recorded, so a result can carry
            // both images and an error.
            if (this.stampsResponse.ImageData != null)
            {
                foreach (string imageData in this.stampsResponse.ImageData)
                {
                    // Each entry is base64 PNG data. Invalid base64 throws FormatException and
                    // undecodable bytes make Image.FromStream throw ArgumentException, both of
                    // which reach the caller. The MemoryStream stays open because GDI+ needs the
                    // source stream for as long as the Bitmap is used.
                    byte[] imgBytes = Convert.FromBase64String(imageData);
                    System.IO.MemoryStream ms = new System.IO.MemoryStream(imgBytes);
                    Bitmap bm = (Bitmap)Image.FromStream(ms);
                    labelImages.LabelImages.Add(bm);
                } 
            }
        

            MainForm.logger.Info("Number of images in API response: {0}", labelImages.LabelImages.Count);

            // The balance and success count are copied whether or not an error was recorded.
            labelImages.PostageAccountBalance = this.stampsResponse.PostageBalance;
            labelImages.SuccessCountPostage = this.stampsResponse.SuccessCountPostage;
                        
            return labelImages;
        }


        /// <summary>
        /// Use POST HTTPS call to obtain stamp images
        /// </summary>
        /// <param name="stampData">Details of stamp to print</param>
        /// <param name="stampQuantity">Number of stamps to print</param>
        /// <returns></returns>
        public LabelImageSet GetRollStampsPOST2(SingleStamp2 stampData, int stampQuantity, bool testPrint)
        {
            // Builds the same single-item request as GetRollStamps but posts its XML as a form
            // field named stampsRequestXML, then parses the reply with XmlDocument instead of the
            // proxy. The shared stampsResponse field is not updated by this method.
            LabelImageSet labelImages = new LabelImageSet();

            StampsRequest stampsRequest = new StampsRequest();
            stampsRequest.AccountID = this.AccountNumber;
            stampsRequest.PassPhrase = this.PassPhrase;
            stampsRequest.RequesterID = this.RequesterID;
            stampsRequest.MediaType = "30915";
            stampsRequest.ImageFormat = "PNG";
            stampsRequest.Test = (testPrint == true) ? "YES" : "NO";
            stampsRequest.ReferenceID = this.ReferenceID;


            List<StampRequest> stampRequests = new List<StampRequest>();
            StampRequest sr = new StampRequest();
            sr.MailClass = GetMailClassString(stampData);
            sr.MailpieceShape = GetShapeString(stampData);
            sr.UseUserRate = "TRUE";
            sr.UserRate = stampData.PostageRate.Rate;
            sr.Date = (sr.UserRate == 0) ? DateTime.Now.ToString("MM/dd/yyyy") : string.Empty;
            sr.ToCountryCode = (stampData.PostageRate.Country.Length > 0 && stampData.PostageRate.Country != "US") ? stampData.PostageRate.Country : "US";
            sr.Count = (testPrint == true) ? 1 : stampQuantity;

            stampRequests.Add(sr);
            stampsRequest.StampRequests = stampRequests.ToArray();

            // save stamp request XML
            string stampsRequestXML = XmlHelper.GetXmlFromObject(stampsRequest);

            // save stamp request XML
            string torsaVelDataFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "DYMO Stamps");
            string stampRequestFilename = Path.Combine(torsaVelDataFolder, "Stamp Request.xml");
            if (File.Exists(stampRequestFilename))
            {
                try { File.Delete(stampRequestFilename); }
                catch {}
            }

            using (StreamWriter writer = new StreamWriter(stampRequestFilename))
                writer.Write(stampsRequestXML.Replace(PassPhrase, new string ('*', 8)));

            // For example, a proxy Url ending in /svc is posted to /svc/GetStampsXML.
            string url = stampsService.Url + "/GetStampsXML";
            string responseXML = string.Empty;
            try
            {
                // IsWin7 picks the transport. The framework client uses the shared Proxy setting
                // and the default certificate checks. The Rebex client installs
                // Rebex_ValidatingCertificate, so the host is checked against both its certificate
                // chain and the whitelist file.
                if ( IsWin7() )
                {
                    using ( System.Net.WebClient client = new System.Net.WebClient() ) 
                    { 
                        client.Proxy = Proxy;

                        NameValueCollection nvc = new NameValueCollection();
                        nvc.Add("stampsRequestXML", stampsRequestXML);
                        // UploadValues sends the collection form-encoded in a POST body, and the
                        // reply bytes are decoded as UTF-8 regardless of any charset the server
                        // declares.
                        byte[] response = client.UploadValues(url, "POST", nvc);
                        responseXML = Encoding.UTF8.GetString(response);
                    }
                }
                else
                {
                    using ( Rebex.Net.WebClient rebexClient = new Rebex.Net.WebClient() )
                    {
                        rebexClient.ValidatingCertificate += new EventHandler<SslCertificateValidationEventArgs>(Rebex_ValidatingCertificate);
                        NameValueCollection nvc = new NameValueCollection();
                        nvc.Add("stampsRequestXML", stampsRequestXML);
                        byte[] response = rebexClient.UploadValues(url, "POST", nvc);
                        responseXML = Encoding.UTF8.GetString(response);                       
                    }
                }
            }
            catch 
            {
                // Rethrows the original exception with its stack intact; the finally block below
                // runs before the exception leaves this method.
                throw;
            }
            finally
            {
                // save stamp request response
                string stampRequestResponseFilename = Path.Combine(torsaVelDataFolder, "Stamp Response.xml");
                // Runs on both success and failure. After a failed upload responseXML is still
                // empty, so Stamp Response.xml is written empty before the exception propagates.
                if (File.Exists(stampRequestResponseFilename))
                {
                    try { File.Delete(stampRequestResponseFilename); }
                    catch {}
                }

                using (StreamWriter writer = new StreamWriter(stampRequestResponseFilename))
                    writer.Write(responseXML);       
            }

            XmlDocument xmlDoc = new XmlDocument();
            // LoadXml throws XmlException on an empty or malformed reply, which is what happens
            // when the server returns something other than XML.
            xmlDoc.LoadXml(responseXML);

            // Make the (outer) XmlElement.
            XmlNode xmlNodeResponse = xmlDoc.DocumentElement;

            // Error messages are not localized - use them only for log files
            if (xmlNodeResponse["ErrorMessagePrinting"] != null && xmlNodeResponse["ErrorMessagePrinting"].InnerText.Length > 0)
            {
                // Unlike GetRollStamps, the printing and postage checks are independent. If both
                // elements have text, say A and B, the postage message B overwrites A. The
                // missing-images message is set only when there is no postage error.
                labelImages.ErrorMessage = xmlNodeResponse["ErrorMessagePrinting"].InnerText;
            }

            if (xmlNodeResponse["ErrorMessagePostage"] != null && xmlNodeResponse["ErrorMessagePostage"].InnerText.Length > 0)
            {
                labelImages.ErrorMessage = xmlNodeResponse["ErrorMessagePostage"].InnerText;
            }
            else if (xmlNodeResponse["ImageData"] == null)
            {
                labelImages.ErrorMessage = "No stamps were returned from the server.";
            }


            if (xmlNodeResponse["ImageData"] != null)
            {
                // Each child of ImageData holds one base64 image as its inner text. An ImageData
                // element with no children produces no images and also no error message.
                foreach (XmlNode xmlNode in xmlNodeResponse["ImageData"].ChildNodes)
                {
                    // Read in the image
                    byte[] imgBytes = Convert.FromBase64String(xmlNode.InnerText);
                    System.IO.MemoryStream ms = new System.IO.MemoryStream(imgBytes);
                    Bitmap bm = (Bitmap)Image.FromStream(ms);
                    labelImages.LabelImages.Add(bm);
                }    
            }
        

            MainForm.logger.Info("Number of images in API response: {0}", labelImages.LabelImages.Count);

            // Missing elements default to 0, while present but non-numeric text throws
            // FormatException. Convert.ToDecimal and Convert.ToInt32 parse with the current
            // culture, so a value such as 12.50 depends on that culture's decimal separator.
            labelImages.PostageAccountBalance = (xmlNodeResponse["PostageBalance"] != null) ? Convert.ToDecimal(xmlNodeResponse["PostageBalance"].InnerText) : 0;
            labelImages.SuccessCountPostage = (xmlNodeResponse["SuccessCountPostage"] != null) ? Convert.ToInt32(xmlNodeResponse["SuccessCountPostage"].InnerText) : 0;
                        
            return labelImages;
        }




        /// <summary>
        /// Returns images of multiple stamps
        /// </summary>
        /// <param name="sheetStamps">Array of stamps to print</param>
        /// <param name="pageQuantity">Number of pages of stamps to generate</param>
        /// <returns>Array of Bitmap objects containing images of printed stamps</returns>
        public LabelImageSet GetSheetStamps(SingleStamp2[] sheetStamps, int pageQuantity, bool testPrint)
        {
            // Expands the sheet layout into one StampRequest per position per page, each with
            // Count 1, and sends them through the SOAP proxy. Unlike the roll methods,
            // server-reported errors are thrown as Exception instead of being returned in
            // ErrorMessage.
            LabelImageSet labelImages = new LabelImageSet();

            StampsRequest stampsRequest = new StampsRequest();
            stampsRequest.AccountID = AccountNumber;
            stampsRequest.PassPhrase = PassPhrase;
            stampsRequest.RequesterID = RequesterID;
            stampsRequest.ReferenceID = ReferenceID;
            // This is the sheet media type. Here testPrint only sets the Test flag and does not
            // reduce the number of requests.
            stampsRequest.MediaType = "356-2";
            stampsRequest.ImageFormat = "PNG";
            stampsRequest.Test = (testPrint == true) ? "YES" : "NO";

            List<StampRequest> stampsList = new List<StampRequest>();
            // Every page repeats the same layout, so 3 pages of a 4-position sheet give 12 entries
            // in page order. A pageQuantity of 0 or less, or an empty sheetStamps array, sends an
            // empty request list.
            for (int i = 1; i <= pageQuantity; i++)
            {
                foreach (SingleStamp2 ss in sheetStamps)
                {
                    StampRequest stampRequest = new StampRequest();
                    stampRequest.MailClass = GetMailClassString(ss);
                    stampRequest.MailpieceShape = GetShapeString(ss);
                    stampRequest.UseUserRate = "TRUE";
                    // Positions whose mail service is None map to EMPTY and get rate 0, which in
                    // turn makes the date line below attach today's date to them.
                    if (stampRequest.MailClass == "EMPTY")
                    {
                        stampRequest.UserRate = 0;
                    }
                    else
                    {
                        stampRequest.UserRate = ss.PostageRate.Rate;
                    }
                    // After UserRate is assigned, so it sees the stamp's rate.
                    stampRequest.Date = (stampRequest.UserRate == 0) ? DateTime.Now.ToString("MM/dd/yyyy") : string.Empty;
                    // Should only be used if stamp is for international mailing - "UK" is valid.
                    stampRequest.ToCountryCode = (ss.PostageRate.Country.Length > 0 && ss.PostageRate.Country != "US") ? ss.PostageRate.Country : "US";
                    // Each position is one stamp; quantity comes only from repeating pages.
                    stampRequest.Count = 1;
                    stampsList.Add(stampRequest);
                }
            }
            stampsRequest.StampRequests = stampsList.ToArray();
            string stampsRequestXML = XmlHelper.GetXmlFromObject(stampsRequest);

            // Strip crendentials from the log.
            stampsRequestXML = stampsRequestXML.Replace(PassPhrase, new string('*', 8));

            // save stamp request XML
            string torsaVelDataFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "DYMO Stamps");
            string stampRequestFilename = Path.Combine(torsaVelDataFolder, "Stamp Request.xml");
            
            if (File.Exists(stampRequestFilename))
            {
                try { File.Delete(stampRequestFilename); }
                catch {}
            }

            using (StreamWriter writer = new StreamWriter(stampRequestFilename))
                writer.Write(stampsRequestXML);

            stampsResponse = new StampsResponse();
            // As in GetRollStamps, this replaces the shared stampsResponse field with the latest
            // reply.
            stampsResponse = stampsService.GetStamps(stampsRequest);

            stampsRequestXML = XmlHelper.GetXmlFromObject(stampsResponse);
            
            // save xml to local folder named Stamp Response.xml
            string stampRequestResponseFilename = Path.Combine(torsaVelDataFolder, "Stamp Response.xml");
            if (File.Exists(stampRequestResponseFilename)) 
            {
                try { File.Delete(stampRequestResponseFilename); }
                catch {}
            }

            using (StreamWriter writer = new StreamWriter(stampRequestResponseFilename))
                writer.Write(stampsRequestXML);
            
            // Error messages are not localized - use them only for log files
            if (stampsResponse.ErrorMessagePrinting.Length > 0)
                throw new Exception(stampsResponse.ErrorMessagePrinting);
           
            // Reached only when there is no printing error, so a printing message takes precedence
            // over a postage one. When either exception is thrown, both XML files and the
            // stampsResponse field have already been updated.
            if (stampsResponse.ErrorMessagePostage.Length > 0)
                throw new Exception(stampsResponse.ErrorMessagePostage);
            
            if (stampsResponse.ImageData == null)
                throw new Exception("No stamps were returned from the server.");
            
            // Always true at this point, because a null ImageData has already thrown.
            if (stampsResponse.ImageData != null)
            {
                foreach (string imageData in stampsResponse.ImageData) {
                    byte[] imgBytes = Convert.FromBase64String(imageData);
                    System.IO.MemoryStream ms = new System.IO.MemoryStream(imgBytes);
                    Bitmap bm = (Bitmap)Image.FromStream(ms);
                    labelImages.LabelImages.Add(bm);
                }
            }
           
            MainForm.logger.Info("Number of images in API response: {0}", labelImages.LabelImages.Count);

            // Copied only on success, since every error path above throws first.
            labelImages.PostageAccountBalance = stampsResponse.PostageBalance;
            labelImages.SuccessCountPostage = stampsResponse.SuccessCountPostage;
                        
            return labelImages;
        }


        /// <summary>
        /// Returns images of multiple stamps
        /// </summary>
        /// <param name="sheetStamps">Array of stamps to print</param>
        /// <param name="pageQuantity">Number of pages of stamps to generate</param>
        /// <returns>Array of Bitmap objects containing images of printed stamps</returns>
        public LabelImageSet GetSheetStampsPOST2(SingleStamp2[] sheetStamps, int pageQuantity, bool testPrint)
        {
            // Combines the request expansion of GetSheetStamps with the form POST and XmlDocument
            // parsing of GetRollStampsPOST2. Errors are thrown as in GetSheetStamps, and
            // stampsResponse is left unchanged.
            LabelImageSet labelImages = new LabelImageSet();

            StampsRequest stampsRequest = new StampsRequest();
            stampsRequest.AccountID = AccountNumber;
            stampsRequest.PassPhrase = PassPhrase;
            stampsRequest.RequesterID = RequesterID;
            stampsRequest.ReferenceID = ReferenceID;
            stampsRequest.MediaType = "356-2";
            stampsRequest.ImageFormat = "PNG";
            stampsRequest.Test = (testPrint == true) ? "YES" : "NO";

            List<StampRequest> stampsList = new List<StampRequest>();
            for (int i = 1; i <= pageQuantity; i++)
            {
                foreach (SingleStamp2 ss in sheetStamps)
                {
                    StampRequest stampRequest = new StampRequest();
                    stampRequest.MailClass = GetMailClassString(ss);
                    stampRequest.MailpieceShape = GetShapeString(ss);
                    stampRequest.UseUserRate = "TRUE";
                    if (stampRequest.MailClass == "EMPTY")
                    {
                        stampRequest.UserRate = 0;
                    }
                    else
                    {
                        stampRequest.UserRate = ss.PostageRate.Rate;
                    }
                    stampRequest.Date = (stampRequest.UserRate == 0) ? DateTime.Now.ToString("MM/dd/yyyy") : string.Empty;
                    // Should only be used if stamp is for international mailing - "UK" is valid.
                    stampRequest.ToCountryCode = (ss.PostageRate.Country.Length > 0 && ss.PostageRate.Country != "US") ? ss.PostageRate.Country : "US";
                    stampRequest.Count = 1;
                    stampsList.Add(stampRequest);
                }
            }
            stampsRequest.StampRequests = stampsList.ToArray();

            // save stamp request XML
            string stampsRequestXML = XmlHelper.GetXmlFromObject(stampsRequest);
            string torsaVelDataFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "DYMO Stamps");
            string stampRequestFilename = Path.Combine(torsaVelDataFolder,  "Stamp Request.xml");
            if (File.Exists(stampRequestFilename))
            {
                try { File.Delete(stampRequestFilename); }
                catch {}
            }
            using (StreamWriter writer = new StreamWriter(stampRequestFilename))
                writer.Write(stampsRequestXML.Replace(PassPhrase, new string ('*', 8)));
            
            // The endpoint is derived from the proxy Url exactly as in GetRollStampsPOST2.
            string url = stampsService.Url + "/GetStampsXML";
            string responseXML = string.Empty;
            
            try 
            {
                // Same transport choice as the roll POST method: the framework client with the
                // shared Proxy, or the Rebex client with chain and whitelist checks.
                if ( IsWin7() )
                {
                    using ( System.Net.WebClient client = new System.Net.WebClient() ) 
                    { 
                        client.Proxy = Proxy;

                        NameValueCollection nvc = new NameValueCollection();
                        nvc.Add("stampsRequestXML", stampsRequestXML);
                        byte[] response = client.UploadValues(url, "POST", nvc);
                        responseXML = Encoding.UTF8.GetString(response);
                    }
                }
                else
                {
                    using ( Rebex.Net.WebClient rebexClient = new Rebex.Net.WebClient() )
                    {
                        rebexClient.ValidatingCertificate += new EventHandler<SslCertificateValidationEventArgs>(Rebex_ValidatingCertificate);
                        NameValueCollection nvc = new NameValueCollection();
                        nvc.Add("stampsRequestXML", stampsRequestXML);
                        byte[] response = rebexClient.UploadValues(url, "POST", nvc);
                        responseXML = Encoding.UTF8.GetString(response);                       
                    }
                }
            }
            catch
            {
                throw;
            }
            finally
            {
                // save stamp request response
                string stampRequestResponseFilename = Path.Combine(torsaVelDataFolder, "Stamp Response.xml");
                // Written on both success and failure; after a failed upload the response file is
                // written empty before the exception propagates.
                if (File.Exists(stampRequestResponseFilename)) 
                {
                    try { File.Delete(stampRequestResponseFilename); }
                    catch {}
                }
                using (StreamWriter writer = new StreamWriter(stampRequestResponseFilename))
                    writer.Write(responseXML);
            }

            
            
            XmlDocument xmlDoc = new XmlDocument();
            // An empty or malformed reply throws XmlException here, after the response file has
            // already been saved.
            xmlDoc.LoadXml(responseXML);

            // Make the (outer) XmlElement.
            XmlNode xmlNodeResponse = xmlDoc.DocumentElement;

            // Error messages are not localized - use them only for log files
            if (xmlNodeResponse["ErrorMessagePrinting"] != null && xmlNodeResponse["ErrorMessagePrinting"].InnerText.Length > 0)
            {
                // The printing check throws first, so unlike GetRollStampsPOST2 a printing message
                // takes precedence over a postage one.
                throw new Exception(xmlNodeResponse["ErrorMessagePrinting"].InnerText);
            }

            if (xmlNodeResponse["ErrorMessagePostage"] != null && xmlNodeResponse["ErrorMessagePostage"].InnerText.Length > 0)
            {
                throw new Exception(xmlNodeResponse["ErrorMessagePostage"].InnerText);
            }
            else if (xmlNodeResponse["ImageData"] == null)
            {
                throw new Exception("No stamps were returned from the server.");
            }


            // Always true at this point, because a missing ImageData element has already thrown.
            if (xmlNodeResponse["ImageData"] != null)
            {
                foreach (XmlNode xmlNode in xmlNodeResponse["ImageData"].ChildNodes)
                {
                    // Read in the image
                    byte[] imgBytes = Convert.FromBase64String(xmlNode.InnerText);
                    System.IO.MemoryStream ms = new System.IO.MemoryStream(imgBytes);
                    Bitmap bm = (Bitmap)Image.FromStream(ms);
                    labelImages.LabelImages.Add(bm);
                }
            }
          
            MainForm.logger.Info("Number of images in API response: {0}", labelImages.LabelImages.Count);

            // Missing elements default to 0, and non-numeric text throws FormatException under the
            // current culture's number format.
            labelImages.PostageAccountBalance = (xmlNodeResponse["PostageBalance"] != null) ? Convert.ToDecimal(xmlNodeResponse["PostageBalance"].InnerText) : 0;
            labelImages.SuccessCountPostage = (xmlNodeResponse["SuccessCountPostage"] != null) ? Convert.ToInt32(xmlNodeResponse["SuccessCountPostage"].InnerText) : 0;
                        
            return labelImages;
        }




        #endregion

        #region Internal Methods

        /// <summary>
        /// Given a stamp MailService parameter, return a string usable in stamps.Print web request
        /// </summary>
        /// <param name="stampData">Postage information</param>
        /// <returns>Mail class string</returns>
        private string GetMailClassString(SingleStamp2 stampData)
        {
            // NOTE: Media types "EMPTY" is used when generating sheets of stamps 
            // to designate no postage for that wedge, the web service will fail if  
            // another valid string is passed.
            //
            if (stampData.PostageRate.MailService == MailService.None)
            {
                return "EMPTY";
            }

            // Checks run top to bottom and return on the first match. All domestic express
            // variants, including the flat-rate boxes and envelopes, collapse into one class
            // string.
            if (stampData.PostageRate.MailService == MailService.Express ||
                stampData.PostageRate.MailService == MailService.ExpressFlatRateBox ||
                stampData.PostageRate.MailService == MailService.ExpressFlatRateEnvelope ||
                stampData.PostageRate.MailService == MailService.ExpressLegalFlatRateEnvelope)
            {
                return "PRIORITYEXPRESS";
            }

            if (stampData.PostageRate.MailService == MailService.ExpressMailInternational ||
                stampData.PostageRate.MailService == MailService.ExpressMailInternationalFlatRateEnvelope)
            {
                return "PRIORITYMAILEXPRESSINTERNATIONAL";
            }

            if (stampData.PostageRate.MailService == MailService.First ||
                stampData.PostageRate.MailService == MailService.Postcard)
            {
                return "FIRST";
            }

            if (stampData.PostageRate.MailService == MailService.FirstClassMailInternational)
            {
                // For the international first-class service the shape decides the string: Parcel
                // gives the package variant, and every other shape gives the mail variant.
                if (stampData.PostageRate.Shape == Shape.Parcel)
                {
                    return "FIRSTCLASSPACKAGEINTERNATIONALSERVICE";
                }
                return "FIRSTCLASSMAILINTERNATIONAL";
            }

            if (stampData.PostageRate.MailService == MailService.LibraryMail)
            {
                return "LIBRARYMAIL";
            }

            if (stampData.PostageRate.MailService == MailService.MediaMail)
            {
                return "MEDIAMAIL";
            }


            // Every domestic priority variant, whatever its box or envelope size, collapses into
            // one class string; the size is carried by GetShapeString instead.
            if (stampData.PostageRate.MailService == MailService.Priority ||
                stampData.PostageRate.MailService == MailService.PriorityFlatRateBox ||
                stampData.PostageRate.MailService == MailService.PriorityFlatRateEnvelope ||
                stampData.PostageRate.MailService == MailService.PriorityLargeFlatRateBox ||
                stampData.PostageRate.MailService == MailService.PriorityLegalFlatRateEnvelope ||
                stampData.PostageRate.MailService == MailService.PrioritySmallFlatRateBox)
            {
                return "PRIORITY";
            }

            if (stampData.PostageRate.MailService == MailService.PriorityMailInternational ||
                stampData.PostageRate.MailService == MailService.PriorityMailInternationalFlatRateBox ||
                stampData.PostageRate.MailService == MailService.PriorityMailInternationalFlatRateEnvelope ||
                stampData.PostageRate.MailService == MailService.PriorityMailInternationalLargeFlatRateBox ||
                stampData.PostageRate.MailService == MailService.PriorityMailInternationalSmallFlatRateBox)
            {
                return "PRIORITYMAILINTERNATIONAL";
            }

            // Services not matched above yield an empty string, which the request builders send
            // unchanged.
            return string.Empty;
        }

        /// <param name="stampData"></param>
        /// <returns></returns>
        private string GetShapeString(SingleStamp2 stampData)
        {
            // NOTE: Media types "EMPTY" is used when generating sheets of stamps 
            // to designate no postage for that wedge, the web service will fail if  
            // another valid string is passed.
            //
            if (stampData.PostageRate.MailService == MailService.None)
            {
                // The EMPTY marker is chosen from MailService, not Shape, so a None service
                // returns EMPTY whatever its shape is.
                return "EMPTY";
            }
            if (stampData.PostageRate.Shape == Shape.Card)
            {
                return "Card";
            }
            if (stampData.PostageRate.Shape == Shape.Letter)
            {
                return "Letter";
            }
            if (stampData.PostageRate.Shape == Shape.Flat)
            {
                return "Flat";
            }
            if (stampData.PostageRate.Shape == Shape.FlatRateBox)
            {
                // Shape.FlatRateBox is sent under the medium box name.
                return "MediumFlatRateBox";
            }
            if (stampData.PostageRate.Shape == Shape.SmallFlatRateBox)
            {
                return "SmallFlatRateBox";
            }
            if (stampData.PostageRate.Shape == Shape.LargeFlatRateBox)
            {
                return "LargeFlatRateBox";
            }
            if (stampData.PostageRate.Shape == Shape.Parcel)
            {
                return "Parcel";
            }
            if (stampData.PostageRate.Shape == Shape.FlatRateEnvelope)
            {
                return "FlatRateEnvelope";
            }
            if (stampData.PostageRate.Shape == Shape.LegalFlatRateEnvelope)
            {
                // The legal envelope wire name uses the word order FlatRateLegalEnvelope, which
                // differs from the enum name.
                return "FlatRateLegalEnvelope";
            }
            // Shapes not matched above yield an empty string.
            return string.Empty;
        }

        #endregion
    }


    /// <summary>
    /// Class to contain label image bitmaps
    /// </summary>
    public class LabelImageSet
    {
        /// <summary>
        /// Result container filled by all four request methods. PrintedLabelIndex is not set by any
        /// of them and stays 0 unless a caller changes it.
        /// </summary>
        public int  PrintedLabelIndex = 0;
        public decimal PostageAccountBalance = 0;
        public int SuccessCountPostage = 0;

        /// <summary>
        /// Bitmaps in the order the response listed them; nothing in this code disposes them.
        /// </summary>
        public List<Bitmap> LabelImages = new List<Bitmap>();
        /// <summary>
        /// Empty means no error was recorded. Only the roll methods set this field, because the
        /// sheet methods throw instead.
        /// </summary>
        public string ErrorMessage = string.Empty;
    }

}
