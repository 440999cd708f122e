using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace ZoneData
{
    [XmlRoot("ZoneChart")]
    public class ZoneChart
    {
        public ZoneChart()
        {
            ZIP = String.Empty;
            ZoneValues = new List<string>();
        }
        
        [XmlElement(ElementName = "ZIP")]
        public string ZIP { get; set; }

        [XmlArrayItem("Value")]
        [XmlArray("ZoneValues")]
        public List<string> ZoneValues { get; set; }

        private List<ZoneDataLine> ZoneDataLines = null;

        private void ParseLines()
        {
            foreach (string s in ZoneValues)
            {
                string[] values = s.Split(new string[]{" "}, StringSplitOptions.RemoveEmptyEntries);

                // Lines with fewer than three tokens are skipped. A malformed number throws, and
                // the next lookup parses the chart again.
                if (values.Length >= 3)
                {
                    ZoneDataLine dataLine = new ZoneDataLine();
                    dataLine.lowZIP = Int32.Parse(values[0]);
                    dataLine.highZIP = Int32.Parse(values[1]);
                    dataLine.zone = Int32.Parse(values[2]);

                    // A missing fourth token leaves exceptionCode at 0, meaning no exception; "100
                    // 199 5" matches only when useExceptionCode is false.
                    if (values.Length > 3)
                        dataLine.exceptionCode = Int32.Parse(values[3]);

                    ZoneDataLines.Add(dataLine);
                }
            }
        }

        private class ZoneDataLine
        {
            public int lowZIP;
            public int highZIP;
            public int zone;
            public int exceptionCode;
        }

        /// <summary>
        /// Throws on a ZIP that Int32.Parse rejects. Returns 0 when no line covers the ZIP.
        /// </summary>
        public int GetZone(string destinationZIP, bool useExceptionCode)
        {
            int fmZIP = Int32.Parse(destinationZIP);

            int defaultZone = 0;

            // Parsing waits for the first lookup so deserialization has filled ZoneValues; later
            // edits to ZoneValues are never reparsed once a parse has succeeded.
            if (ZoneDataLines == null)
            {
                ZoneDataLines = new List<ZoneDataLine>();
                try
                {
                    ParseLines(); // lazy-initialize the zone data
                }
                catch
                {
                    ZoneDataLines = null; // no half-parsed chart is kept
                    throw;
                }
            }

            // Lines are scanned in order, so the first range match with the requested exception
            // setting wins.
            foreach (ZoneDataLine dataLine in ZoneDataLines)
            {
                if (fmZIP >= dataLine.lowZIP && fmZIP <= dataLine.highZIP)
                {
                    if (useExceptionCode)
                    {
                        if (dataLine.exceptionCode > 0)
                            return dataLine.zone;
                    }
                    else if (dataLine.exceptionCode == 0)
                        return dataLine.zone;
                    
                    defaultZone = dataLine.zone; // fallback when the matching line does not fit the requested exception setting
                }
            }

            return defaultZone;
		}
    }
}
