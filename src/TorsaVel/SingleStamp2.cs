/*
 * Renders preview images of a postage stamp from a PostageRate: two sheet-stamp styles and a DYMO
 * label. The constructor loads the blank and highlighted artwork from embedded resources and
 * builds the fonts and barcode bitmaps once. Each Draw method copies that artwork, paints the
 * amount onto the copy and returns a new bitmap; the label method also paints service and device
 * lines. Selected and PostageRate are read when a Draw method runs, so set them before calling it.
 * The two sheet styles fake a soft shadow by drawing the text at quarter size and stretching it
 * back up.
 */
using System;
using System.Linq;
using Quatalix;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace TorsaVel
{
    public class SingleStamp2
    {
        /// <summary>
        /// Fixed-size fonts built in the constructor; DrawDymoDisplayImage declares locals with
        /// some of these names, sized by DPI, which hide the fields inside that method.
        /// </summary>
        private Font FontArial4Bold;
        private Font FontArial5Bold;
        private Font FontArial5Italic;
        private Font FontArial6Bold;
        private Font FontArial7Bold;
        private Font FontArial8Bold;
        private Font FontArial9Bold;
        private Font FontArial10Bold;
        private Font FontArial11Bold;
        private Font FontArial14Bold;
        private Font FontArial16Bold;
        private Font FontArial20Bold;

        /// <summary>
        /// Only stored here; each Draw call reads the current value, so replacing it changes the
        /// next image.
        /// </summary>
        private PostageRate _postageRate;
        public PostageRate PostageRate
        {
            get { return _postageRate; }
            set { _postageRate = value; }
        }

        /// <summary>
        /// False picks the plain sheet artwork, true the highlighted artwork; both sheet methods
        /// read it on every call.
        /// </summary>
        private bool _selected;
        public bool Selected
        {
            get { return _selected; }
            set { _selected = value; }
        }

        /// <summary>
        /// Master artwork loaded once; the Draw methods paint on copies made with new Bitmap(...),
        /// and never on these.
        /// </summary>
        private Bitmap _blankimageDYMO;
        private Bitmap _blankimageSheetStamp;
        private Bitmap _blankimageSheetStamp356_2;

        private Bitmap _highlightedimageSheetStamp;
        private Bitmap _highlightedimageSheetStamp356_2;

        /// <summary>
        /// Built once in the constructor from a fixed string: the first rotated 90 degrees in gray,
        /// the second unrotated in black.
        /// </summary>
        private Bitmap _barcodeBitmap356_1;
        private Bitmap _barcodeBitmap356_2;

        private Rectangle _stampbounds;
        public Rectangle Bounds
        {
            get { return _stampbounds; }
            set { _stampbounds = value; }
        }


        /// <summary>
        /// Bitmap(Type, string) reads an embedded resource named relative to MainForm's namespace
        /// in MainForm's assembly, so a missing or renamed resource throws here rather than at draw
        /// time.
        /// </summary>
        public SingleStamp2(PostageRate pr)
        {
            _postageRate = pr;

            _blankimageDYMO = new Bitmap(typeof(MainForm), "dymostamp.png");
            _blankimageSheetStamp = new Bitmap(typeof(MainForm), "Stamp356_1.png");
            _blankimageSheetStamp356_2 = new Bitmap(typeof(MainForm), "Stamp356_2.png");


            _highlightedimageSheetStamp = new Bitmap(typeof(MainForm), "StampSelected356_1.png");
            _highlightedimageSheetStamp356_2 = new Bitmap(typeof(MainForm), "StampSelected356_2.png");

            // This Graphics is read only for its DpiX, so the barcodes are built at the screen's
            // resolution.
            Graphics gx = Graphics.FromImage(_blankimageDYMO);

            string DataMatrixString;
            DataMatrixString = "0000000000000000000000000000000000000000";
            Quatalix.DataMatrix barcodeQuatalix;
            barcodeQuatalix = new Quatalix.DataMatrix(DataMatrixString);

            Color bgcolor = Color.White;
            if (_selected)
                bgcolor = Color.LightBlue;

            // The two calls differ only in rotation and foreground colour.
            _barcodeBitmap356_1 = barcodeQuatalix.CreateBarcode(gx.DpiX, 0.020F, Quatalix.DataMatrix.Dimension.C12X36, Quatalix.Barcode.Format.Rotate90, bgcolor, Color.Gray);
            _barcodeBitmap356_2 = barcodeQuatalix.CreateBarcode(gx.DpiX, 0.020F, Quatalix.DataMatrix.Dimension.C12X36, Quatalix.Barcode.Format.NoRotation, bgcolor, Color.Black);

            FontArial4Bold = new Font("Arial", 4F, FontStyle.Bold);
            FontArial5Bold = new Font("Arial", 5F, FontStyle.Bold);
            FontArial5Italic = new Font("Arial", 5F, FontStyle.Italic);
            FontArial6Bold = new Font("Arial", 6F, FontStyle.Bold);
            FontArial7Bold = new Font("Arial", 7F, FontStyle.Bold);
            FontArial8Bold = new Font("Arial", 8F, FontStyle.Bold);
            FontArial9Bold = new Font("Arial", 9F, FontStyle.Bold);
            FontArial10Bold = new Font("Arial", 10F, FontStyle.Bold);
            FontArial11Bold = new Font("Arial", 11F, FontStyle.Bold);
            FontArial14Bold = new Font("Arial", 14F, FontStyle.Bold);
            FontArial16Bold = new Font("Arial", 16F, FontStyle.Bold);
            FontArial20Bold = new Font("Arial", 20F, FontStyle.Bold);

        }


        /// <summary>
        /// The radius argument is replaced by half the height: for height 20 the straight edges
        /// start 10 units in from each end, and each end cap is a half-ellipse inside a 10-wide,
        /// 20-tall box. The figure is left open; GraphicsPath joins consecutive segments with
        /// connecting lines.
        /// </summary>
        public GraphicsPath DrawRoundRect(float X, float Y, float width, float height, float radius)
        {
            GraphicsPath gp = new GraphicsPath();
            radius = height / 2;

            gp.AddLine((X + radius), Y, ((X + width) - radius), Y);
            // Right cap: starts at the top (270 degrees) and sweeps 180 down to the bottom.
            gp.AddArc((X + width) - radius, Y, radius, radius * 2, 270, 180);
            gp.AddLine((X + radius), Y + height, ((X + width) - radius), (Y + height));
            // Left cap: starts at the bottom (90 degrees) and sweeps 180 up to the top, inside the
            // box at X.
            gp.AddArc((X), Y, radius, radius * 2, 90, 180);

            return gp;
        }

        /// <summary>
        /// Stamp356_1 preview: draws the price with a drop shadow, centres it on a copy of the
        /// sheet artwork and returns the result resized to 59x80 pixels at 96 dpi, growing with
        /// screen DPI.
        /// </summary>
        public System.Drawing.Image DrawDisplayImage356_1()
        {
            Bitmap _tempBitmap;
            if (!_selected)
                _tempBitmap = new Bitmap(_blankimageSheetStamp);
            else
                _tempBitmap = new Bitmap(_highlightedimageSheetStamp);

            Graphics gx = Graphics.FromImage(_tempBitmap);
            gx.PageUnit = GraphicsUnit.Pixel;
            gx.InterpolationMode = InterpolationMode.NearestNeighbor;
            gx.SmoothingMode = SmoothingMode.HighQuality;
            gx.PixelOffsetMode = PixelOffsetMode.HighQuality;

            // Screen DPI over 96: 1 at 96 dpi, 1.25 at 120 dpi.
            float scale = (gx.DpiX / 96.0F);

            // A zero or negative rate leaves the artwork blank but still returns a resized copy.
            if (_postageRate.Rate > 0)  // only print values
            {
                string sPostageAmt = String.Empty;
                // Above 1, "0.00" gives e.g. "2.50"; at or below 1 the ".00" format drops the
                // leading zero, so 0.44 gives ".44".
                if (_postageRate.Rate > 1)
                {
                    sPostageAmt = _postageRate.Rate.ToString("0.00").Trim();
                }
                else
                {
                    sPostageAmt = _postageRate.Rate.ToString(".00").Trim();
                }

                // Dividing by scale keeps the text the same pixel height on any DPI: at 120 dpi 24
                // / 1.25 = 19.2 pt, which is 32 pixels, the same as 24 pt at 96 dpi.
                Font postageFont = new Font("Arial", 24F / scale, FontStyle.Bold);
                SizeF nametextsize = gx.MeasureString(sPostageAmt, postageFont, 10000, StringFormat.GenericDefault);

                // The 20 pixels of padding leave room for the text plus its shadow offset.
                Bitmap imagetemp = new Bitmap((int)(nametextsize.Width + 20), (int)(nametextsize.Height + 20));
                Graphics imgs = Graphics.FromImage(imagetemp);
                imgs.PageUnit = GraphicsUnit.Pixel;

                Bitmap tempphoto = new Bitmap(imagetemp.Width / 4, imagetemp.Height / 4);
                Graphics gt = Graphics.FromImage(tempphoto);
                gt.PageUnit = GraphicsUnit.Pixel;
                gt.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
                // Maps (x, y) to (0.25x + 3, 0.25y + 3), so the shadow text is drawn at a quarter
                // of its size, 3 pixels in.
                Matrix m = new Matrix(0.25f, 0, 0, .25f, 3, 3);
                gt.Transform = m;
                gt.DrawString(sPostageAmt, postageFont, new SolidBrush(Color.FromArgb(128, Color.Gray)), 0, 0, StringFormat.GenericTypographic);
                gt.Dispose();

                imgs.InterpolationMode = InterpolationMode.HighQualityBicubic;
                imgs.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
                // Stretching the quarter-size image back by four with bicubic sampling blurs the
                // translucent gray text into a soft shadow; its 3-pixel offset becomes 12 pixels.
                imgs.DrawImage(tempphoto, new Rectangle(0, 0, imagetemp.Width, imagetemp.Height), 0, 0, tempphoto.Width, tempphoto.Height, GraphicsUnit.Pixel);
                // The sharp text sits at 9,9, so the shadow shows 3 pixels right of and below it.
                imgs.DrawString(sPostageAmt, postageFont, Brushes.DarkSlateGray, 9, 9, StringFormat.GenericTypographic);
                imgs.Dispose();

                // Centred on the artwork's clip bounds, then moved 5 pixels left.
                gx.DrawImage(imagetemp, (gx.VisibleClipBounds.Width - imagetemp.Width) / 2 - 5, (gx.VisibleClipBounds.Height - imagetemp.Height) / 2);

                tempphoto.Dispose();
                imagetemp.Dispose();

            }
            gx.Dispose();

            // At 120 dpi this gives 73x100: 59 * 1.25 = 73.75 truncated to 73, and 80 * 1.25 =
            // 100.
            Bitmap bm_dest = new Bitmap(_tempBitmap, new Size((int)(59 * (scale)), (int)(80 * (scale))));
            _tempBitmap.Dispose();

            return bm_dest;
        }


        /// <summary>
        /// Stamp356_2 preview: works like DrawDisplayImage356_1, but with larger text, the amount
        /// truncated to cents, and a small thousandths digit drawn over an underscore after it; the
        /// result is 68x57 pixels at 96 dpi.
        /// </summary>
        public Image DrawDisplayImage356_2()
        {
            Bitmap _tempBitmap;
            if (!_selected)
                _tempBitmap = new Bitmap(_blankimageSheetStamp356_2);
            else
                _tempBitmap = new Bitmap(_highlightedimageSheetStamp356_2);

            Graphics gx = Graphics.FromImage(_tempBitmap);
            gx.PageUnit = GraphicsUnit.Pixel;
            gx.InterpolationMode = InterpolationMode.HighQualityBicubic;
            gx.SmoothingMode = SmoothingMode.HighQuality;
            gx.PixelOffsetMode = PixelOffsetMode.HighQuality;

            float scale = (gx.DpiX / 96.0F);

            if (_postageRate.Rate > 0)  // only print values
            {
                string sPostageAmt = String.Empty;
                if (_postageRate.Rate > 1)
                {
                    // Truncation, not rounding: 1.417 becomes 1.41 and shows as "1.41", and the
                    // dropped digit is drawn separately.
                    sPostageAmt = TruncateDecimal(_postageRate.Rate, 2).ToString("0.00").Trim();
                }
                else
                {
                    sPostageAmt = TruncateDecimal(_postageRate.Rate, 2).ToString(".00").Trim();
                }
                // Thousandths digit: 0.417 gives 417 % 10 = 7. A rate in whole cents such as 0.42
                // gives "0", and a "0" result skips the fraction below.
                string sfraction = (((_postageRate.Rate * 1000) % 10)).ToString("0");

                Font postageFont = new Font("Arial", 40F / scale, FontStyle.Bold);
                Font fractionFont = new Font("Arial", 25F / scale, FontStyle.Bold);

                SizeF nametextsize = gx.MeasureString(sPostageAmt, postageFont, 10000, StringFormat.GenericDefault);
                SizeF nametextsize2 = gx.MeasureString(sfraction, fractionFont, 10000, StringFormat.GenericDefault);

                // The width adds the fraction's width only when a fraction is drawn; the height
                // always adds both text heights.
                Bitmap imagetemp = new Bitmap((int)(nametextsize.Width) + ((sfraction != "0") ? (int)nametextsize2.Width : 0), (int)(nametextsize.Height) + (int)(nametextsize2.Height));
                Graphics imgs = Graphics.FromImage(imagetemp);
                imgs.PageUnit = GraphicsUnit.Pixel;
                imgs.InterpolationMode = InterpolationMode.HighQualityBicubic;
                imgs.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;

                imgs.SmoothingMode = SmoothingMode.HighQuality;
                imgs.PixelOffsetMode = PixelOffsetMode.HighQuality;

                Bitmap tempphoto = new Bitmap(imagetemp.Width / 4, imagetemp.Height / 4);
                Graphics gt = Graphics.FromImage(tempphoto);
                gt.PageUnit = GraphicsUnit.Pixel;
                gt.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
                gt.InterpolationMode = InterpolationMode.HighQualityBicubic;
                gt.SmoothingMode = SmoothingMode.HighQuality;
                gt.PixelOffsetMode = PixelOffsetMode.HighQuality;
                // Same quarter-size mapping as the other sheet style; the fraction's coordinates
                // pass through it too.
                Matrix m = new Matrix(0.25f, 0, 0, .25f, 3, 3);
                gt.Transform = m;
                gt.DrawString(sPostageAmt, postageFont, new SolidBrush(Color.FromArgb(128, Color.Gray)), 0, 0, StringFormat.GenericTypographic);
                //Hyphen simulation
                if (sfraction != "0")

                {
                    // The fraction starts at 15/16 of the amount's measured width: for a 160-pixel
                    // amount it starts at 150, inside the padding that MeasureString adds. The
                    // underscore and the digit share one origin, so the digit sits on the line.
                    gt.DrawString("_", fractionFont, new SolidBrush(Color.FromArgb(128, Color.Gray)), nametextsize.Width - (nametextsize.Width / 16f), 6, StringFormat.GenericTypographic);
                    gt.DrawString(sfraction, fractionFont, new SolidBrush(Color.FromArgb(128, Color.Gray)), nametextsize.Width - (nametextsize.Width / 16F), 6, StringFormat.GenericTypographic);
                }
                gt.Dispose();

                imgs.DrawImage(tempphoto, new Rectangle(0, 0, imagetemp.Width, imagetemp.Height), 0, 0, tempphoto.Width, tempphoto.Height, GraphicsUnit.Pixel);
                // The sharp amount sits at 6,6 and its stretched shadow at 12,12, an offset of 6
                // pixels. The fraction's shadow lands 12 pixels right and down, because its y of 6
                // also passes through the transform and becomes 18.
                imgs.DrawString(sPostageAmt, postageFont, Brushes.DarkSlateGray, 6, 6, StringFormat.GenericTypographic);
                //Hyphen simulation
                if (sfraction != "0")

                {
                    imgs.DrawString("_", fractionFont, Brushes.DarkSlateGray, nametextsize.Width - (nametextsize.Width / 16F), 6, StringFormat.GenericTypographic);
                    imgs.DrawString(sfraction, fractionFont, Brushes.DarkSlateGray, nametextsize.Width - (nametextsize.Width / 16f), 6, StringFormat.GenericTypographic);

                }
                imgs.Dispose();

                // Centred on the artwork, then moved 15 pixels right and 25 down.
                gx.DrawImage(imagetemp, (gx.VisibleClipBounds.Width - imagetemp.Width) / 2 + 15, (gx.VisibleClipBounds.Height - imagetemp.Height) / 2 + 25);

                tempphoto.Dispose();
                imagetemp.Dispose();

            }
            gx.Dispose();

            // At 120 dpi: 68 * 1.25 = 85 wide, and 57 * 1.25 = 71.25 truncated to 71 high.
            Bitmap bm_dest = new Bitmap(_tempBitmap, new Size((int)(68 * (scale)), (int)(57 * (scale))));
            _tempBitmap.Dispose();

            return bm_dest;
        }


        /// <summary>
        /// DYMO label preview: paints the amount, a US POSTAGE line, a service line chosen from
        /// MailService and sort type, an optional commercial-base note, the device ID, the license
        /// ZIP and a nine-digit piece count onto a copy of the DYMO artwork, which keeps its
        /// original size.
        /// </summary>
        public Image DrawDymoDisplayImage(string DeviceID, string LicenseZIP, long PieceCount)
        {
            float x = 0.1f; // offset to left.
            float y = 0.05f;  // offset to top.
            // Three sort types count as presorted; this changes the First-Class and Standard
            // wording and the First-Class font size.
            bool bPresorted = ((this.PostageRate.SortType == SortType.FiveDigit) || (this.PostageRate.SortType == SortType.Presorted) || (this.PostageRate.SortType == SortType.ThreeDigit));

            Bitmap bm_dest = new Bitmap(_blankimageDYMO);

            Graphics gx = Graphics.FromImage(bm_dest);
            gx.PageUnit = GraphicsUnit.Pixel;
            gx.InterpolationMode = InterpolationMode.NearestNeighbor;
            gx.PixelOffsetMode = PixelOffsetMode.HighQuality;

            // Every inch position is multiplied by this factor and then by DpiX in At, so it lands
            // at inches times 120 pixels on any DPI. With equal DpiX and DpiY, 0.35 in gives 42
            // pixels at both 96 and 120 dpi. Font sizes scale the same way: 14 pt becomes 17.5 pt
            // at 96 dpi, about 23 pixels either way.
            float scale = 120 / gx.DpiX;
            // The positions below are in inches. Mono's DrawString and MeasureString work in
            // pixels whatever the PageUnit, so the page stays in pixels and At converts.
            Func<float, float, PointF> At = (ix, iy) => new PointF(ix * gx.DpiX, iy * gx.DpiY);
            // Scaling the offsets keeps them on the same grid as the scaled positions they are
            // added to.
            x *= scale;
            y *= scale;

            // Unlike the sheet styles, a zero rate is drawn here, and it prints the date instead
            // of a service name.
            if (_postageRate.Rate >= 0)  //only print values
            {
                // Reassigned to an 8 pt size below for the underscore and fraction.
                Font FontArial14Bold = new Font("Arial", scale * 14F, FontStyle.Bold);
                string fraction = (((_postageRate.Rate * 1000) % 10)).ToString("0");
                // Format to three places and drop the last character: 0.417 gives "$0.417" and
                // then "$0.41", leaving the 7 to the fraction. 1.5 gives "$1.50" and a fraction of
                // "0", which is still drawn here.
                string dollaramount = "$" + _postageRate.Rate.ToString("0.000");
                dollaramount = dollaramount.Substring(0, dollaramount.Length - 1);

                // Measured in pixels; the calls below divide the width by DpiX to turn it into
                // inches so the fraction lands just after the amount.
                SizeF textsize = gx.MeasureString(dollaramount, FontArial14Bold);

                dollaramount.Trim();
                gx.DrawString(dollaramount, FontArial14Bold, Brushes.Black,
                    At(x + (scale * 0.05f), y + (scale * 0.35f)));

                FontArial14Bold = new Font("Arial", scale * 8F, FontStyle.Bold);
                // The amount begins at 0.05 in and this at 0.03 in, so it starts 0.02 in (scaled)
                // left of the amount's measured right edge.
                gx.DrawString("_", FontArial14Bold, Brushes.Black,
                    At(x + (scale * 0.03f) + textsize.Width / gx.DpiX,
                    y + (scale * 0.35f)));

                // Same x as the underscore but 0.01 in higher, so the digit sits above the line.
                gx.DrawString(fraction, FontArial14Bold, Brushes.Black,
                    At(x + (scale * 0.03f) + textsize.Width / gx.DpiX,
                    y + (scale * 0.35f) - (scale * 0.01f)));

                Font FontArial11Bold = new Font("Arial", scale * 11F, FontStyle.Bold);
                gx.DrawString("US POSTAGE", FontArial11Bold, Brushes.Black,
                    At(x + (scale * 0.05f),
                    y + (scale * 0.56f)));

                Font FontArial9Bold = new Font("Arial", scale * 9F, FontStyle.Bold);

                string ServiceLine1;
                string ServiceLine2;

                ServiceLine1 = String.Empty;
                ServiceLine2 = String.Empty;

                // A zero rate takes this branch before any service check, so the date replaces the
                // service for every MailService.
                if (_postageRate.Rate == 0)  //don't print "First-Class"
                {
                    ServiceLine1 = DateTime.Today.ToString("MM/dd/yyyy");
                }
                else if ((_postageRate.MailService == MailService.First) ||
                         (_postageRate.MailService == MailService.Postcard))
                {
                    if (bPresorted)
                        ServiceLine1 = "First-Class PRSRT";
                    else
                        ServiceLine1 = "First-Class";

                }
                else if (_postageRate.MailService == MailService.Standard)
                {
                    if (bPresorted)
                        ServiceLine1 = "PRSRT STD";
                    else
                        ServiceLine1 = "Standard";
                }
                else if ((_postageRate.MailService == MailService.Priority) ||
                         (_postageRate.MailService == MailService.PriorityFlatRateBox) ||
                         (_postageRate.MailService == MailService.PrioritySmallFlatRateBox) ||
                         (_postageRate.MailService == MailService.PriorityLargeFlatRateBox) ||
                         (_postageRate.MailService == MailService.PriorityFlatRateEnvelope) ||
                         (_postageRate.MailService == MailService.PriorityLegalFlatRateEnvelope))
                {
                    ServiceLine1 = "Priority Mail";

                }
                else if ((_postageRate.MailService == MailService.Express) ||
                         (_postageRate.MailService == MailService.ExpressFlatRateEnvelope) ||
                         (_postageRate.MailService == MailService.ExpressLegalFlatRateEnvelope) ||
                         (_postageRate.MailService == MailService.ExpressFlatRateBox))
                {
                    // Express services use two lines; ServiceLine2 is drawn below, at 0.85 in.
                    ServiceLine1 = "Priority Mail";
                    ServiceLine2 = "Express";

                }
                else if (_postageRate.MailService == MailService.LibraryMail)
                {
                    ServiceLine1 = "Library Mail";

                }
                else if (_postageRate.MailService == MailService.MediaMail)
                {
                    ServiceLine1 = "Media Mail";

                }
                else if ((_postageRate.MailService == MailService.ParcelPost) ||
                         (_postageRate.MailService == MailService.ParcelPostInterBMCMachinable) ||
                         (_postageRate.MailService == MailService.ParcelPostInterBMCNonmachinable) ||
                         (_postageRate.MailService == MailService.ParcelPostIntraBMCMachinable) ||
                         (_postageRate.MailService == MailService.ParcelPostIntraBMCNonmachinable))
                {
                    ServiceLine1 = "Parcel Post";

                }
                else if ((_postageRate.MailService == MailService.FirstClassMailInternational) ||
                         (_postageRate.MailService == MailService.PriorityMailInternational) ||
                         (_postageRate.MailService == MailService.PriorityMailInternationalFlatRateEnvelope) ||
                         (_postageRate.MailService == MailService.PriorityMailInternationalFlatRateBox) ||
                         (_postageRate.MailService == MailService.PriorityMailInternationalLargeFlatRateBox) ||
                         (_postageRate.MailService == MailService.ExpressMailInternational) ||
                        (_postageRate.MailService == MailService.ExpressMailInternationalFlatRateEnvelope))
                {
                    ServiceLine1 = "Intl Mail";
                }

                // Set font size to display carrier route
                if (bPresorted)
                {
                    // Only presorted First-Class or Postcard gets 8 pt; every other case keeps 9
                    // pt.
                    if ((_postageRate.MailService == MailService.First) ||
                        (_postageRate.MailService == MailService.Postcard))
                    {
                        FontArial9Bold = new Font("Arial", scale * 8F, FontStyle.Bold);
                    }
                }

                // Upper-cased when drawn, so "First-Class PRSRT" shows as "FIRST-CLASS PRSRT". A
                // service not matched above leaves ServiceLine1 empty, and an empty line is drawn.
                gx.DrawString(ServiceLine1.ToUpper(), FontArial9Bold, Brushes.Black,
                    At(x + (scale * 0.05f),
                    y + (scale * 0.73f)));
                if (ServiceLine2.Length > 0)
                {
                    gx.DrawString(ServiceLine2.ToUpper(), FontArial9Bold, Brushes.Black,
                        At(x + (scale * 0.05f),
                        y + (scale * 0.85f)));
                }
                // The note is drawn in 6 pt at the same 0.85 in height as ServiceLine2.
                if (_postageRate.DiscountLevel == DiscountLevel.CommercialBase)  // add text noting commercial base
                {
                    FontArial9Bold = new Font("Arial", scale * 6F, FontStyle.Bold);
                    gx.DrawString("Commercial Base Price", FontArial9Bold, Brushes.Black,
                        At(x + (scale * 0.05f),
                        y + (scale * 0.85f)));
                }
                // The device ID and license ZIP share this 9 pt font and print as passed, at 1.00
                // and 1.13 in.
                Font FontArial8Bold = new Font("Arial", scale * 9F, FontStyle.Bold);
                gx.DrawString(DeviceID, FontArial8Bold, Brushes.Black,
                    At(x + (scale * 0.05f),
                    y + (scale * 1.00f)));


                gx.DrawString(LicenseZIP, FontArial8Bold, Brushes.Black,
                    At(x + (scale * 0.05f),
                    y + (scale * 1.13f)));

                Font FontArial6Bold = new Font("Arial", scale * 6F, FontStyle.Bold);
                // Zero-padded to nine digits: 42 prints as "000000042"; a count longer than nine
                // digits prints in full.
                gx.DrawString(PieceCount.ToString("000000000"), FontArial6Bold, Brushes.Black,
                    At(x + (scale * 0.05f),
                    y + (scale * 1.29f)));


            }
            gx.Dispose();
            return bm_dest;
        }

        /// <summary>
        /// Cuts a value to the given number of decimal places without rounding.
        /// </summary>
        public decimal TruncateDecimal(decimal value, int precision)
        {
            // Math.Pow works in double; precision 2 gives a step of 100.
            decimal step = (decimal)Math.Pow(10, precision);
            // Truncates toward zero: 0.417 at precision 2 gives 41.7 and then 41, and -0.417 gives
            // -41. The cast to int throws OverflowException once step * value leaves int range, at
            // about 21.47 million for precision 2.
            int tmp = (int)Math.Truncate(step * value);
            // Decimal division restores the scale: 41 / 100 = 0.41.
            return tmp / step;
        }


    }
}
