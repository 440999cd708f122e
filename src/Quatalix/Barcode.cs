/*
 * Abstract base for barcode classes. It gives subclasses a shared way to rotate a rendered bitmap
 * by a format code and to turn a hex string into bytes. It also offers a width hook that yields 0
 * unless overridden.
 */
using System;
using System.Drawing;
using J4L.RBarcode;

namespace Quatalix
{
    public abstract class Barcode
    {
        public enum Format : uint
        {
            None = 0,
            /// <summary>
            /// Rotation is a code in the low four bits, not a set of flags, so NoRotation |
            /// Rotate90 (0x3) reads as Rotate180.
            /// </summary>
            RotationMask = 0x000F,
            NoRotation = 0x0001,
            Rotate90 = 0x0002,
            Rotate180 = 0x0003,
            Rotate270 = 0x0004,
        }

        public Barcode()
        {
        }

        protected void RotateBarcode(ref Bitmap barcodeBitmap, Format format)
        {
            RotateFlipType rotateFlip;
            // None, NoRotation and any unlisted code fall to the default and leave the bitmap as
            // it is.
            switch (format & Format.RotationMask)
            {
                case Format.Rotate90: rotateFlip = RotateFlipType.Rotate90FlipNone; break;
                case Format.Rotate180: rotateFlip = RotateFlipType.Rotate180FlipNone; break;
                case Format.Rotate270: rotateFlip = RotateFlipType.Rotate270FlipNone; break;
                case Format.NoRotation: default: rotateFlip = RotateFlipType.RotateNoneFlipNone; break;
            }
            barcodeBitmap.RotateFlip(rotateFlip);
        }

        protected byte[] ConvertHexStringToByteArray(string hexValue)
        {
            int length = hexValue.Length / 2;

            byte[] result = new byte[length];

            int i = 0;

            for (int j = 0; j <= hexValue.Length - 1; j += 2)
            {
                string hex = "" + hexValue[j] + hexValue[j + 1];

                result[i] = Convert.ToByte(hex, 16);

                i++;
            }

            return result;
        }

        virtual protected int CalculateBarcodeWidth(int moduleWidth)
        {
            // Subclasses that do not override this report a width of 0 for any module width.
            return 0;
        }
    }
}
