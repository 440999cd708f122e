using System;
using System.Drawing;

namespace Quatalix
{
    /// <summary>
    /// A Data Matrix symbol of a hex string, drawn in the given colours with square modules of the
    /// given width.
    /// </summary>
    public class DataMatrix : Barcode
    {
        public enum Dimension
        {
            C12X36,
        }

        private byte[] barcodeData;

        public DataMatrix(string hexValue)
        {
            barcodeData = ConvertHexStringToByteArray(hexValue);
        }

        /// <summary>
        /// moduleWidth is in inches; at dpi it gives the module size in whole pixels (at least one).
        /// </summary>
        public Bitmap CreateBarcode(float dpi, float moduleWidth, Dimension dimension, Format format, Color backColor, Color foreColor)
        {
            // C12X36 is the only size offered. The factory draws two pixels per module, black on
            // white, with no margins.
            Bitmap symbol = BarcodeFactoryHTW.CreateDataMatrix(barcodeData,
                BarcodeFactoryHTW.Format.NoRotation | BarcodeFactoryHTW.Format.DMSize12X36);
            int module = Math.Max(1, (int)Math.Round(dpi * moduleWidth));
            int columns = symbol.Width / 2;
            int rows = symbol.Height / 2;

            Bitmap barcodeBitmap = new Bitmap(columns * module, rows * module);
            using (Graphics g = Graphics.FromImage(barcodeBitmap))
            using (Brush foreBrush = new SolidBrush(foreColor))
            {
                g.Clear(backColor);
                for (int y = 0; y < rows; y++)
                    for (int x = 0; x < columns; x++)
                        if (symbol.GetPixel(x * 2, y * 2).GetBrightness() < 0.5f)
                            g.FillRectangle(foreBrush, x * module, y * module, module, module);
            }
            symbol.Dispose();

            RotateBarcode(ref barcodeBitmap, format);
            return barcodeBitmap;
        }
    }
}
