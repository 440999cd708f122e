/*
 * Renders a byte array as a black-on-white, margin-free Data Matrix image with RDatamatrixWeb,
 * then rotates it by a packed format value. The format carries a rotation code in bits 0–3 and a
 * symbol size code in bits 8–11, each read through its mask. CreateDataMatrix paints twice: first
 * onto a throwaway bitmap, then onto one sized from the painted dimensions. A hex helper turns
 * text into bytes that can be passed as the indicium.
 */
using System;
using System.Text;
using System.Drawing;
using J4L.RBarcode;

namespace Quatalix
{
    public class BarcodeFactoryHTW
    {
        public enum Format : uint
        {
            None = 0,

            /// <summary>
            /// Fields from the two masks combine: DMSize40X40 | Rotate90 is 0x0202, which masks to
            /// 0x0200 and 0x0002.
            /// </summary>
            RotationMask = 0x000F,
            NoRotation = 0x0001,
            Rotate90 = 0x0002,
            Rotate180 = 0x0003,
            Rotate270 = 0x0004,

            DMSizeMask = 0x0F00,
            DMSizeAUTO = 0x0100,
            DMSize40X40 = 0x0200,
            DMSize12X36 = 0x0300
        }

        public static Bitmap CreateDataMatrix(byte[] postageIndicium, Format format)
        {
            RDatamatrixWeb dataMatrixWeb = new RDatamatrixWeb();

            dataMatrixWeb.BarBackColor = Color.White;
            dataMatrixWeb.BarForeColor = Color.Black;
            dataMatrixWeb.BarLeftMargin = 0;
            dataMatrixWeb.BarTopMargin = 0;
            dataMatrixWeb.binaryCode = postageIndicium;
            dataMatrixWeb.DotsPixel = 2;
            dataMatrixWeb.Encoding = RDatamatrixWeb.tEncoding.Binary;

            // With no size bits set, no case matches and PreferredFormat keeps whatever value the
            // component already holds.
            switch (format & Format.DMSizeMask)
            {
                case Format.DMSizeAUTO: dataMatrixWeb.PreferredFormat = RDatamatrixWeb.tDSize.AUTO; break;
                case Format.DMSize40X40: dataMatrixWeb.PreferredFormat = RDatamatrixWeb.tDSize._40X40; break;
                case Format.DMSize12X36: dataMatrixWeb.PreferredFormat = RDatamatrixWeb.tDSize._12X36; break;
            }

            Bitmap bitmapBarcode = new Bitmap(1, 1);
            using (Graphics gp = Graphics.FromImage(bitmapBarcode))
            {
                gp.Clear(Color.White);
                dataMatrixWeb.paintBarcode(gp);
            }

            // Only this bitmap is returned and rotated. The 1x1 bitmap is disposed before it is
            // replaced.
            bitmapBarcode.Dispose();
            // Width and height are read after the first paint, so this bitmap is sized to the
            // symbol as painted.
            bitmapBarcode = new Bitmap(dataMatrixWeb.PaintedWidth, dataMatrixWeb.PaintedHeight);
            using (Graphics gp = Graphics.FromImage(bitmapBarcode))
            {
                gp.Clear(Color.White);
                dataMatrixWeb.paintBarcode(gp);
            }

            // The bitmap is rotated in place, and Rotate90 or Rotate270 swaps its width and
            // height. The caller owns the returned Bitmap and must dispose it.
            RotateBarcode(ref bitmapBarcode, format);

            return bitmapBarcode;
        }

        private static void RotateBarcode(ref Bitmap barcodeBitmap, Format format)
        {
            RotateFlipType rotateFlip;
            // This is the same mapping as in Barcode: None and any unlisted code leave the image
            // as painted.
            switch (format & Format.RotationMask)
            {
                case Format.Rotate90: rotateFlip = RotateFlipType.Rotate90FlipNone; break;
                case Format.Rotate180: rotateFlip = RotateFlipType.Rotate180FlipNone; break;
                case Format.Rotate270: rotateFlip = RotateFlipType.Rotate270FlipNone; break;
                case Format.NoRotation: default: rotateFlip = RotateFlipType.RotateNoneFlipNone; break;
            }
            barcodeBitmap.RotateFlip(rotateFlip);
        }

        public static byte[] ConvertHexStringToByteArray(string hexValue)
        {
            int length = hexValue.Length / 2;

            byte[] result = new byte[length];

            int i = 0;

            // It steps two characters at a time, so "0AFF" gives {0x0A, 0xFF}. A pair that is not
            // hex makes Convert.ToByte throw FormatException.
            for (int j = 0; j <= hexValue.Length - 1; j += 2)
            {
                string hex = "" + hexValue[j] + hexValue[j + 1];

                result[i] = Convert.ToByte(hex, 16);

                i++;
            }

            return result;
        }
    }
}
