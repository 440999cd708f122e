/*
 * Holds the service endpoint addresses the program uses, with built-in defaults, and can replace
 * them from an XML file or save them to one. LoadFromXml reads the file, deserializes a fresh
 * instance through GetObjectFromXml, copies its URLs into this one and names the environment after
 * the file. It then installs ValidateServerCertificate as the process-wide certificate callback if
 * a URL names a development or test host, or contains an entry read by GetWhitelistedServers.
 * WriteXml goes the other way through GetXmlFromObject, and both directions get their
 * XmlSerializer from _CreateXmlSerializer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;


namespace ServiceURLs
{
    /// <summary>
    /// Fixes the root element name for both reading and writing; a file with any other root fails
    /// inside GetObjectFromXml.
    /// </summary>
    [XmlRoot(ElementName = "ServiceUrls")]
    public class ServiceUrlsClass
    {

        /// <summary>
        /// These initializers act as defaults: when an element is absent from a loaded file, the
        /// deserialized instance keeps the value here and LoadFromXml copies it over unchanged.
        /// </summary>
        public string EnvironmentName = "Production";
        public string StampApiUrl = "https://labelserver.postage.example/LabelService/TorsaVelService.asmx";
        public string LabelServerUrl = "https://labelserver.postage.example/LabelService/EwsLabelService.asmx";
        public string AccountInformationUrl = "https://labelserver.postage.example/LabelService/AccountInformationService.asmx";
        public string SecurityCodeServerUrl = "https://labelserver.postage.example/PrintablePostageV2/PPEService.asmx";
        public string VersionControlUrl = "http://www.zipcodes.example/VersionControl/VcService.asmx";
        public string QuatalixWebsiteServerUrl = "https://www.postage.example";
        public string ObderaSupportChatUrl = "http://www.postage.example/support/live-chat";
        public string ReleaseManagerUrl = "https://labelserver.postage.example/VersionControlService/ReleaseManager.asmx";
        public string MailPieceGuidmeUrl = "http://www.postage.example/landing-pages/dymo-stamps-mailpiece-guide";
        public string GetZoneTableUrl = "https://labelserver.postage.example/dazservice/v2.0/GetZoneChartForOriginZip?";
        /// <summary>
        /// $AccountNumber and $Password are left as literal placeholders; nothing in this class
        /// replaces them.
        /// </summary>
        public string EditMailFromZipUrl = "https://www.postage.example/Account/LogIn/?SerialNumber=$AccountNumber&AccountPW=$Password&UpdateProfile";

        /// <summary>
        /// XmlSerializer needs this public parameterless constructor to create instances while
        /// deserializing.
        /// </summary>
        public ServiceUrlsClass()
        {
        }

        public void LoadFromXml(string xmlFilePath)
        {
            string sXML = string.Empty;
            // The whole file is read into memory first; a missing file throws here, before any
            // field of this instance changes.
            using (StreamReader sr = new StreamReader(xmlFilePath))
            {
                sXML = sr.ReadToEnd();
            }

            // This instance only supplies the type; the deserialized object replaces it on the
            // next line.
            ServiceUrlsClass settings = new ServiceUrlsClass();

            settings = (ServiceUrlsClass) GetObjectFromXml(sXML, settings.GetType());
            StampApiUrl = settings.StampApiUrl;
            LabelServerUrl = settings.LabelServerUrl;
            SecurityCodeServerUrl = settings.SecurityCodeServerUrl;
            VersionControlUrl = settings.VersionControlUrl;
            ReleaseManagerUrl = settings.ReleaseManagerUrl;
            AccountInformationUrl = settings.AccountInformationUrl;
            QuatalixWebsiteServerUrl = settings.QuatalixWebsiteServerUrl;
            ObderaSupportChatUrl = settings.ObderaSupportChatUrl;
            MailPieceGuidmeUrl = settings.MailPieceGuidmeUrl;
            GetZoneTableUrl = settings.GetZoneTableUrl;
            EditMailFromZipUrl = settings.EditMailFromZipUrl;
            // EnvironmentName is never taken from the XML, even though WriteXml writes it; it is
            // the file name minus ".xml", so "Staging.xml" gives "Staging". The removal is
            // case-sensitive, so "Staging.XML" stays as it is.
            EnvironmentName = Path.GetFileName(xmlFilePath).Replace(".xml", string.Empty);

            // Any single match is enough. Each URL is lowercased before searching for the
            // development host, while the label server is also checked for a literal address.
            if (StampApiUrl.ToLower().IndexOf("dev.internal.example") >= 0 ||
                LabelServerUrl.IndexOf("172.19.10.39") >= 0 ||
                SecurityCodeServerUrl.ToLower().IndexOf("dev.internal.example") >= 0 ||
                VersionControlUrl.ToLower().IndexOf("dev.internal.example") >= 0 ||
                AccountInformationUrl.ToLower().IndexOf("dev.internal.example") >= 0 ||
                QuatalixWebsiteServerUrl.ToLower().IndexOf("dev.internal.example") >= 0 ||
                ReleaseManagerUrl.ToLower().IndexOf("dev.internal.example") >= 0 ||
                MailPieceGuidmeUrl.ToLower().IndexOf("dev.internal.example") >= 0 ||
                MailPieceGuidmeUrl.ToLower().IndexOf("qa01.postagetest.example") >= 0 ||
                MailPieceGuidmeUrl.ToLower().IndexOf("qa02.postagetest.example") >= 0 ||
                MailPieceGuidmeUrl.ToLower().IndexOf("qa03.postagetest.example") >= 0)
            {
                // The callback is static on ServicePointManager, so it applies to every connection
                // the process opens afterwards. This method only sets it and never clears it, so a
                // later load keeps a callback installed by an earlier one.
                System.Net.ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(ValidateServerCertificate);
            }
            else
            {
                var whiteListedServers = GetWhitelistedServers();
                foreach (var whiteListedServer in whiteListedServers)
                {
                    // An entry matches as a substring of any checked URL, so a short entry such as
                    // "example" would match every default address here. The first match sets the
                    // callback and ends the loop.
                    if (LabelServerUrl.ToLower().IndexOf(whiteListedServer, StringComparison.CurrentCultureIgnoreCase) >= 0 ||
                        SecurityCodeServerUrl.ToLower().IndexOf(whiteListedServer, StringComparison.CurrentCultureIgnoreCase) >= 0 ||
                        VersionControlUrl.ToLower().IndexOf(whiteListedServer, StringComparison.CurrentCultureIgnoreCase) >= 0 ||
                        AccountInformationUrl.ToLower().IndexOf(whiteListedServer, StringComparison.CurrentCultureIgnoreCase) >= 0 || 
                        QuatalixWebsiteServerUrl.ToLower().IndexOf(whiteListedServer, StringComparison.CurrentCultureIgnoreCase) >= 0 || 
                        ReleaseManagerUrl.ToLower().IndexOf(whiteListedServer, StringComparison.CurrentCultureIgnoreCase) >= 0 || 
                        VersionControlUrl.ToLower().IndexOf(whiteListedServer, StringComparison.CurrentCultureIgnoreCase) >= 0 || 
                        MailPieceGuidmeUrl.ToLower().IndexOf(whiteListedServer, StringComparison.CurrentCultureIgnoreCase) >= 0) 
                    {
                        System.Net.ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(ValidateServerCertificate);
                        break;
                    }
                }
            }
        }


        /// <summary>
        /// Returns an empty list when the file is absent or when reading it throws, so callers
        /// never receive null.
        /// </summary>
        public List<string> GetWhitelistedServers()
        {
            try
            {
                string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "DYMO Stamps");
                string path = Path.Combine(folder, "WhitelistedServers.txt");
                var fi = new FileInfo(path);
                if (fi.Exists)
                {
                    StreamReader srWhiteListedServers = new StreamReader(path);
                    string whiteListedServersTxt = srWhiteListedServers.ReadToEnd();
                    // Each newline character is a separator on its own, and RemoveEmptyEntries
                    // drops blank lines and the empty piece between CR and LF. Where the newline
                    // is "\r\n", "a\r\n\r\nb" gives "a" and "b". Entries are not trimmed, so
                    // surrounding spaces stay part of the match text.
                    string[] whitelistedServerArray = whiteListedServersTxt.Split(Environment.NewLine.ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                    srWhiteListedServers.Close();

                    return new List<string>(whitelistedServerArray);
                }
            }
            catch
            {
                return new List<string>();
            }
            return new List<string>();
        }

        public void WriteXml(string xmlFilePath)
        {
            // Serializes every public field, EnvironmentName included, and overwrites any existing
            // file at the path.
            string sXml = ServiceUrlsClass.GetXmlFromObject(this);
            using (StreamWriter sw = new StreamWriter(xmlFilePath))
            {
                sw.Write(sXml);
            }
        }

        /// <summary>
        /// Matches the RemoteCertificateValidationCallback signature. It ignores sender,
        /// certificate and chain, and decides only from the errors the platform's own checks
        /// reported.
        /// </summary>
        public bool ValidateServerCertificate(
              object sender,
              X509Certificate certificate,
              X509Chain chain,
              SslPolicyErrors sslPolicyErrors)
        {
            bool bReturn = false;
            // Only a certificate that validates, chain and name, is accepted.
            if (sslPolicyErrors == SslPolicyErrors.None)
            {
                bReturn = true;
            }

            return bReturn;
        }

        /// <summary>
        /// This method will convert the serialized xml into an object (converting from xml to obj)
        /// </summary>
        /// <param name="xml"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public object GetObjectFromXml(string xml, Type type)
        {
            StringReader sr = null;
            object o;
            try
            {
                sr = new StringReader(xml);
                XmlSerializer xs = _CreateXmlSerializer(type);
                o = xs.Deserialize(sr);
            }
            catch (Exception e)
            {
                // Callers receive a plain Exception carrying the original message and inner
                // exception, not the type that Deserialize threw.
                throw new Exception(e.Message, e.InnerException);
            }
            finally
            {
                if (sr != null)
                {
                    sr.Close();
                    sr = null;
                }
                
            }

            return o;
        }

        public static string GetXmlFromObject(object obj)
        {
            XmlWriterSettings settings = new XmlWriterSettings();
            StringWriter sw = null;
            string sRet;
            try
            {
                //instance of the StringWriter
                sw = new StringWriter();
                // remove any spaces in the xml string;
                // when squeezing xml into one line;
                sw.NewLine = string.Empty;  
                XmlSerializer xs;

                //set namespace as empty or it will put 
                // xsd reference in the xml ret value
                XmlSerializerNamespaces ns = new XmlSerializerNamespaces();                
                ns.Add("", "");

                // remove version and encoding info
                settings.OmitXmlDeclaration = true;

                XmlWriter xmlWriter = XmlWriter.Create(sw, settings);

                //Serialize and make a return value                
                xs = _CreateXmlSerializer(obj.GetType());
                // obj must not be null. Its runtime type, not the declared object type, selects
                // the serializer, so a ServiceUrlsClass comes out under the ServiceUrls root
                // element.
                xs.Serialize(xmlWriter, obj, ns);
                sRet = sw.ToString();
            }
            finally
            {
                if (sw != null)
                {
                    sw.Close();
                    sw = null;
                }
            }

            return sRet;
        }


        /// <summary>
        /// Builds a new serializer on every call; both conversion methods go through here.
        /// </summary>
        private static XmlSerializer _CreateXmlSerializer(Type type)
        {
            return new XmlSerializer(type);
        }
    }
}
