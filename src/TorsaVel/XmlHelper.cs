/*
 * Turns objects into XML strings and back with XmlSerializer. GetXmlFromObject serializes with an
 * empty namespace map, then strips the XML declaration and an xmlns attribute by plain string
 * search through RemoveXmlDeclaration and RemoveNameSpaceStrings, which callers can also use
 * alone. Failures in the serializing paths are rethrown as a plain Exception holding only the
 * original message, so the original exception type is not kept.
 */
using System;
using System.IO;
using System.Xml.Serialization;

namespace TorsaVel
{
    public class XmlHelper
    {
        // ***
        // *** Convert and XML string into a type
        // ***
        public static object GetObjectFromXml(string xml, Type type)
        {
            object returnValue;
            StringReader stringReader = null;

            try
            {
                stringReader = new StringReader(xml);
                // A new serializer is built on every call; nothing is cached in this class.
                XmlSerializer xmlSerializer = _CreateXmlSerializer(type);
                returnValue = xmlSerializer.Deserialize(stringReader);
            }
            catch (Exception ex) { throw new Exception(ex.Message); }
            finally
            {
                if (stringReader != null)
                {
                    stringReader.Close();
                    stringReader = null;
                }
            }

            return returnValue;
        }

        // ***
        // *** Convert the type into XML by processing the object
        // ***
        public static string GetXmlFromObject(object obj)
        {
            string returnValue;
            StringWriter stringWriter = null;

            try
            {
                stringWriter = new StringWriter();
                // Any WriteLine on this writer adds no line-break characters.
                stringWriter.NewLine = String.Empty;

                XmlSerializer xmlSerializer;

                // Mapping the empty prefix to the empty namespace stops XmlSerializer from adding
                // its default xsi and xsd declarations to the root element.
                XmlSerializerNamespaces emptyNamepsaces = new XmlSerializerNamespaces();
                emptyNamepsaces.Add("", "");

                // A null obj fails here with a NullReferenceException, which the catch turns into
                // a plain Exception.
                xmlSerializer = _CreateXmlSerializer(obj.GetType());
                xmlSerializer.Serialize(stringWriter, obj, emptyNamepsaces);

                returnValue = stringWriter.ToString();
            }
            catch (Exception ex) { throw new Exception(ex.Message); }
            finally
            {
                if (stringWriter != null)
                {
                    stringWriter.Close();
                    stringWriter = null;
                }
            }

            // *** Remove XML declaration and namespace strings.
            returnValue = RemoveXmlDeclaration(returnValue);
            returnValue = RemoveNameSpaceStrings(returnValue);

            return returnValue;
        }

        // ***
        // *** Remove the XML declaration, since it comes up with serializing.
        // *** (This has exception handling caught during serialization. No additional logic needed.)
        // ***
        public static string RemoveXmlDeclaration(string xml)
        {
            // Remove the xml declaration.
            int xmlDeclarationSubstringStart = xml.IndexOf("<?xml version=\"");
            if (xmlDeclarationSubstringStart >= 0)
            {
                // The search for the closing > starts one character past the opening text, so a
                // declaration at index 0 is searched from index 16; Replace then removes every
                // occurrence of that exact declaration text.
                int xmlDeclarationSubstringEnd = xml.IndexOf(">", xmlDeclarationSubstringStart + "<?xml version=\"".Length + 1);
                string xmlDeclarationSubstring = xml.Substring(xmlDeclarationSubstringStart, (xmlDeclarationSubstringEnd - xmlDeclarationSubstringStart) + 1);
                xml = xml.Replace(xmlDeclarationSubstring, String.Empty);
            }

            return xml;
        }

        // ***
        // *** Remove the XML namespace strings.
        // *** (This has exception handling caught during serialization. No additional logic needed.)
        // ***
        public static string RemoveNameSpaceStrings(string xml)
        {
            // Remove the xmlns="http://tempuri.org/" namespace definition.
            int xmlNameSpaceStringStart = xml.IndexOf(" xmlns=\"");
            if (xmlNameSpaceStringStart > 0)
            {
                // Only the first xmlns attribute is located. For <a xmlns="urn:a">, the cut runs
                // from the leading space through the closing quote, so Replace removes the whole
                // attribute with its space, plus any identical attribute text elsewhere.
                int xmlNameSpaceStringEnd = xml.IndexOf("\"", xmlNameSpaceStringStart + " xmlns=\"".Length + 1);
                string xmlNameSpaceString = xml.Substring(xmlNameSpaceStringStart, (xmlNameSpaceStringEnd - xmlNameSpaceStringStart) + 1);
                xml = xml.Replace(xmlNameSpaceString, String.Empty);
            }

            return xml;
        }

        // ***
        // *** Create a serializer to work with.
        // ***
        private static XmlSerializer _CreateXmlSerializer(Type type)
        {
            XmlSerializer xmlSerializer = null;

            try
            {
                // Types XmlSerializer cannot handle throw here; the catch keeps only the message.
                xmlSerializer = new XmlSerializer(type);
            }
            catch (Exception ex) { throw new Exception(ex.Message); }

            return xmlSerializer;
        }
    }
}
