// Stand-in for J4L.RBarcode's RDatamatrixWeb (a paid barcode component, not to be had here):
// only the members BarcodeFactoryHTW uses. The Data Matrix encoding is done by ZXing.Net.
using System.Collections.Generic;
using System.Drawing;
using ZXing;
using ZXing.Datamatrix;
using ZXing.Datamatrix.Encoder;

namespace J4L.RBarcode
{
    public class RDatamatrixWeb
    {
        public enum tEncoding { Binary }
        public enum tDSize { AUTO, _40X40, _12X36 }

        public Color BarBackColor = Color.White;
        public Color BarForeColor = Color.Black;
        public int BarLeftMargin;
        public int BarTopMargin;
        public byte[] binaryCode = new byte[0];
        public int DotsPixel = 1;
        public tEncoding Encoding = tEncoding.Binary;
        public tDSize PreferredFormat = tDSize.AUTO;
        public int PaintedWidth;
        public int PaintedHeight;

        public void paintBarcode(Graphics g)
        {
            var hints = new Dictionary<EncodeHintType, object>();
            hints[EncodeHintType.DATA_MATRIX_DEFAULT_ENCODATION] = Encodation.BASE256;
            if (PreferredFormat == tDSize._40X40)
            {
                hints[EncodeHintType.DATA_MATRIX_SHAPE] = SymbolShapeHint.FORCE_SQUARE;
                hints[EncodeHintType.MIN_SIZE] = new Dimension(40, 40);
            }
            else if (PreferredFormat == tDSize._12X36)
                hints[EncodeHintType.DATA_MATRIX_SHAPE] = SymbolShapeHint.FORCE_RECTANGLE;
            string contents = System.Text.Encoding.GetEncoding("ISO-8859-1").GetString(binaryCode);
            var matrix = new DataMatrixWriter().encode(contents, BarcodeFormat.DATA_MATRIX, 0, 0, hints);

            PaintedWidth = BarLeftMargin + matrix.Width * DotsPixel;
            PaintedHeight = BarTopMargin + matrix.Height * DotsPixel;
            using (Brush fore = new SolidBrush(BarForeColor))
            {
                for (int y = 0; y < matrix.Height; y++)
                    for (int x = 0; x < matrix.Width; x++)
                        if (matrix[x, y])
                            g.FillRectangle(fore, BarLeftMargin + x * DotsPixel, BarTopMargin + y * DotsPixel, DotsPixel, DotsPixel);
            }
        }
    }
}
