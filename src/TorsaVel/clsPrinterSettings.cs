using System;
using System.Drawing.Printing;

namespace TorsaVel.PrinterDialog
{
    /// <summary>
    /// The sheet printer choice in a form BinaryFormatter can write and read back (PrinterSettings
    /// itself does not serialize everywhere): printer, paper, paper source, margins and
    /// orientation.
    /// </summary>
    [Serializable]
    public class clsPrinterSettings
    {
        public string PrinterName = string.Empty;
        public string PaperName = string.Empty;
        public int PaperWidth;
        public int PaperHeight;
        public string SourceName = string.Empty;
        public int MarginLeft;
        public int MarginRight;
        public int MarginTop;
        public int MarginBottom;
        public bool Landscape;

        public clsPrinterSettings()
        {
        }

        public clsPrinterSettings(PrinterSettings settings)
        {
            PageSettings page = settings.DefaultPageSettings;
            PrinterName = settings.PrinterName;
            PaperName = page.PaperSize.PaperName;
            PaperWidth = page.PaperSize.Width;
            PaperHeight = page.PaperSize.Height;
            SourceName = page.PaperSource.SourceName;
            MarginLeft = page.Margins.Left;
            MarginRight = page.Margins.Right;
            MarginTop = page.Margins.Top;
            MarginBottom = page.Margins.Bottom;
            Landscape = page.Landscape;
        }

        /// <summary>
        /// Settings for the saved printer. The paper and the source are the printer's own of the
        /// saved names; a paper it does not list is made from the saved size.
        /// </summary>
        public PrinterSettings getPrinterSettings()
        {
            PrinterSettings settings = new PrinterSettings();
            settings.PrinterName = PrinterName;
            PageSettings page = settings.DefaultPageSettings;
            page.PaperSize = new PaperSize(PaperName, PaperWidth, PaperHeight);
            foreach (PaperSize paperSize in settings.PaperSizes)
            {
                if (paperSize.PaperName == PaperName)
                {
                    page.PaperSize = paperSize;
                    break;
                }
            }
            foreach (PaperSource paperSource in settings.PaperSources)
            {
                if (paperSource.SourceName == SourceName)
                {
                    page.PaperSource = paperSource;
                    break;
                }
            }
            page.Margins = new Margins(MarginLeft, MarginRight, MarginTop, MarginBottom);
            page.Landscape = Landscape;
            return settings;
        }
    }
}
