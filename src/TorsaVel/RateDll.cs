/*
 * Wraps a native postage-rating library through P/Invoke. It declares the library's entry points
 * and the integer codes the library works with: mail classes, piece shapes, discount levels,
 * optional-service bit flags and signed result codes. The helper mappers translate the program's
 * MailService, Shape and DiscountLevel values into those codes before each native call.
 * GetPostageRate calls either the domestic or the international rate function, depending on
 * whether a country name is given, and scales the returned postage into a decimal amount.
 * GetServiceClass, GetMailCategory and GetIntelligentMailCode query classification codes for a
 * PostageRate, and GetMailCategory feeds the result of GetServiceClass into its own native call.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

namespace TorsaVel
{
    public static class RateDll
    {

        /// <summary>
        /// Effective dates of rate changes, named by the change they mark. These fields are static
        /// but not readonly, so any code that can reach the public ones can reassign them at run
        /// time. GetPostageRateDate reads PostageRateJan2016 and PostageRateApril2016.
        /// </summary>
        private static DateTime PostageRateJan2010 = new DateTime(2010, 1, 3);
        private static DateTime PostageRateJan2011 = new DateTime(2011, 1, 2);
        private static DateTime PostageRateApril2011 = new DateTime(2011, 4, 17);
        public static DateTime PostageRateJan2012 = new DateTime(2012, 1, 22);
        public static DateTime PostageRateJan2013 = new DateTime(2013, 1, 27);
        public static DateTime PostageRateJan2014 = new DateTime(2014, 1, 26);
        public static DateTime PostageRateSep2014 = new DateTime(2014, 9, 7);
        public static DateTime PostageRateMay2015 = new DateTime(2015, 5, 31);
        public static DateTime PostageRateJan2016 = new DateTime(2016, 1, 17);
        public static DateTime PostageRateApril2016 = new DateTime(2016, 4, 10);
        public static DateTime PostageRateJan2017 = new DateTime(2017, 1, 22);
        public static DateTime PostageRateJan2019 = new DateTime(2019, 1, 27);
        
        /// <summary>
        /// Rate-table identifiers. The values are not contiguous: 15 is skipped between
        /// JAN2013_RATES and JAN2014_RATES. Compare them by name rather than computing one from
        /// another with an offset.
        /// </summary>
        public const int JAN2006_RATES = 4;
        public const int MAY2007_RATES = 5;
        public const int MAR2008_RATES = 6;
        public const int MAY2008_RATES = 7;
        public const int JAN2009_RATES = 8;
        public const int MAY2009_RATES = 9;
        public const int JAN2010_RATES = 10;
        public const int JAN2011_RATES = 11;
        public const int APR2011_RATES = 12;
        public const int JAN2012_RATES = 13;
        public const int JAN2013_RATES = 14;
        public const int JAN2014_RATES = 16;
        public const int SEP2014_RATES = 17;
        public const int MAY2015_RATES = 18;
        public const int JAN2016_RATES = 19;
        public const int APR2016_RATES = 20;
        public const int AUG2016_RATES = 21;
        public const int JAN2017_RATES = 22;
        /// <summary>
        /// Optional-service tables use values from 100 and insurance tables use values from 201, so
        /// these never collide with the rate-table numbers above. Within the optional-service
        /// group, 104 and 105 are not defined.
        /// </summary>
        public const int MAY2009_OPTIONAL_SERVICES = 100;
        public const int JAN2010_OPTIONAL_SERVICES = 101;
        public const int JAN2011_OPTIONAL_SERVICES = 102;
        public const int APR2011_OPTIONAL_SERVICES = 103;
        public const int JAN2014_OPTIONAL_SERVICES = 106;
        public const int SEP2014_OPTIONAL_SERVICES = 107;
        public const int APR2015_OPTIONAL_SERVICES = 108;
        public const int JAN2016_OPTIONAL_SERVICES = 109;
        public const int APR2016_OPTIONAL_SERVICES = 110;
        public const int JAN2017_OPTIONAL_SERVICES = 111;
        public const int JAN2010_QUATALIX_INSURANCE = 201;
        public const int JAN2012_QUATALIX_INSURANCE = 202;
        /// <summary>
        /// These share values with other groups: 10 is also JAN2010_RATES and
        /// POSTAGE_CLASS_LABEL101. A bare integer therefore does not say which group it came from.
        /// </summary>
        public const int QUATALIX_STANDARD = 10;
        public const int QUATALIX_PREMIUM = 20;
        public const int QUATALIX_PRO = 30;
        /// <summary>
        /// Discount levels as returned by GetRateClassification and passed as rateClassification to
        /// the rate and service-class calls.
        /// </summary>
        public const int POSTAGE_RATES_RETAIL = 0;
        public const int POSTAGE_RATES_COMMERCIAL_BASE = 1;
        public const int POSTAGE_RATES_COMMERCIAL_PLUS = 2;
        /// <summary>
        /// Mail-class codes passed as MailClass or iClassType. They are sparse, so
        /// GetRateDllMailClass spells each mapping out rather than computing it.
        /// </summary>
        public const int POSTAGE_CLASS_NONE = 0;
        public const int POSTAGE_CLASS_FIRSTCLASS = 1;
        public const int POSTAGE_CLASS_PRIORITY = 2;
        public const int POSTAGE_CLASS_EXPRESS = 3;
        public const int POSTAGE_CLASS_PARCELPOST = 6;
        public const int POSTAGE_CLASS_PARCELSELECT = 43;
        public const int POSTAGE_CLASS_FIRSTPERMIT = 7;
        public const int POSTAGE_CLASS_BULKPERMIT = 8;
        public const int POSTAGE_CLASS_NPPERMIT = 9;
        public const int POSTAGE_CLASS_LABEL101 = 10;
        public const int POSTAGE_CLASS_BRM = 14;
        public const int POSTAGE_CLASS_BRL = 15;
        public const int POSTAGE_CLASS_BRC = 16;
        public const int POSTAGE_CLASS_IBRM = 17;
        public const int POSTAGE_CLASS_REQUIRED = 18;
        public const int POSTAGE_CLASS_PRSRTSTD = 21;
        public const int POSTAGE_CLASS_PRSRTFIRST = 22;
        public const int POSTAGE_CLASS_BOUND = 23;
        public const int POSTAGE_CLASS_MEDIA = 24;
        public const int POSTAGE_CLASS_LIBRARY = 25;
        public const int POSTAGE_CLASS_INTL_GEM = 28;
        public const int POSTAGE_CLASS_INTL_GXG = 29;
        public const int POSTAGE_CLASS_INTL_GPM = 30;
        public const int POSTAGE_CLASS_INTL_MB = 35;
        public const int POSTAGE_CLASS_INTL_MBAG = 36;
        public const int POSTAGE_CLASS_INTL_FIRST = 42;
        /// <summary>
        /// Each OS_ value is a single bit, so several services combine with bitwise OR, for example
        /// OS_CERTIFIED | OS_RRECEIPT gives 0x84. No flag is defined for 0x1000. GetMailCategory
        /// passes 0, meaning no optional services.
        /// </summary>
        public const int OS_REGISTERED = 0x1;
        public const int OS_INSURED = 0x2;
        public const int OS_CERTIFIED = 0x4;
        public const int OS_RESTRICTED = 0x8;
        public const int OS_MERCHRETURN = 0x10;
        public const int OS_BULKRETURN = 0x20;
        public const int OS_CERTIFICATE = 0x40;
        public const int OS_RRECEIPT = 0x80;
        public const int OS_MERCHRRECEIPT = 0x100;
        public const int OS_DELCONFIRM = 0x200;
        public const int OS_EMINSURED = 0x400;
        public const int OS_COD = 0x800;
        public const int OS_SIGCONFIRM = 0x2000;
        public const int OS_ERRECEIPT = 0x4000;
        public const int OS_EMPREMIUM = 0x8000;
        public const int OS_OPEN_AND_DIST = 0x10000;
        public const int OS_ADULT_REQUIRED = 0x20000;
        public const int OS_ADULT_SIG_RESTRICTED = 0x40000;
        public const int OS_HOLD_FOR_PICKUP = 0x80000;
        /// <summary>
        /// Shape codes passed as ShapeType. GetRateDllMailpieceShape returns 0 for shapes it does
        /// not map, and no constant here uses 0.
        /// </summary>
        public const int SHAPE_LETTER = 0x1;
        public const int SHAPE_FLAT = 0x2;
        public const int SHAPE_RECT_PARCEL = 0x3;
        public const int SHAPE_IREG_PARCEL = 0x4;
        public const int SHAPE_FLAT_ENVELOPE = 0x5;
        public const int SHAPE_FLAT_BOX = 0x6;
        public const int SHAPE_POSTCARD = 0x7;
        public const int SHAPE_LARGE_FLAT_BOX = 0x8;
        public const int SHAPE_SMALL_FLAT_BOX = 0x9;
        public const int SHAPE_FLAT_PADDED_ENVELOPE = 0x0a;
        public const int SHAPE_FLAT_LEGAL_ENVELOPE = 0x0b;
        public const int SHAPE_REGIONAL_BOX_A = 0x0c;
        public const int SHAPE_REGIONAL_BOX_B = 0x0d;
        public const int SHAPE_GIFT_CARD_FLAT_ENVELOPE = 0x0e;
        public const int SHAPE_WINDOW_FLAT_ENVELOPE = 0x0f;
        public const int SHAPE_SMALL_FLAT_ENVELOPE = 0x10;
        public const int SHAPE_CARDBOARD_SMALL_FLAT_ENVELOPE = 0x11;
        public const int SHAPE_DVD_FLAT_BOX = 0x12;
        public const int SHAPE_LARGE_VIDEO_FLAT_BOX = 0x13;
        /// <summary>
        /// Zero means success and every error is negative. GetPostageRate treats any negative
        /// result as failure and returns 0.
        /// </summary>
        public const int NO_ERRORS = 0;
        public const int COUNTRY_NOT_FOUND = -1;
        public const int COUNTRY_NO_SERVICE = -2;
        public const int EXCEEDS_SERVICE_WEIGHT = -3;
        public const int INVALID_ZONE = -4;
        public const int ZONE_DATA_UNAVAIL = -5;
        public const int RATES_NOTINITIALIZED = -6;
        public const int INVALID_SERVICECLASS = -7;
        public const int NO_VALID_COUNTRY_FILE = -8;
        public const int COUNTRY_LIST_ERROR = -9;
        public const int INVALID_SERVICE = -10;
        public const int INVALID_DISCOUNTLEVEL = -11;
        public const int EXCEEDS_SERVICE_DIMENSIONS = -12;

        /// <summary>
        /// Each ByValTStr field is marshaled as a fixed inline character buffer of SizeConst
        /// characters, including the terminator. A longer string is cut to SizeConst - 1
        /// characters. Without a StructLayout attribute the struct keeps the default sequential
        /// layout. bRateShop is marshaled as a single byte rather than a 4-byte BOOL.
        /// </summary>
        public struct RateDllRateFile
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 512)]
            public string URL;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
            public string Hash;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
            public string FileName;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 512)]
            public string LocalFile;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
            public string Desc;

            /// <summary>
            /// Eleven characters hold a ten-character date such as the MM/dd/yyyy form used in
            /// GetPostageRate, plus the terminator.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 11)]
            public string StartDate;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 11)]
            public string EndDate;

            [MarshalAs(UnmanagedType.I1)]
            public bool bRateShop;
        }

        [DllImport("Ratedll.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern int InitializeRE2015();

        [DllImport("Ratedll.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern int SetRateVersion2015(string PostmarkDate);

        /// <summary>
        /// The marshaler hands the native side a buffer of each StringBuilder's capacity. Callers
        /// must size EffectiveDate and ExpireDate to hold whatever the library writes.
        /// </summary>
        [DllImport("Ratedll.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern int GetRateVersion(ref int version, ref int iRateTable, StringBuilder EffectiveDate, StringBuilder ExpireDate);

        [DllImport("Ratedll.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern void GetPriceChangeDate(StringBuilder PriceChangeDate);

        [DllImport("Ratedll.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern void ResetAllRateTablesToDefaults();

        /// <summary>
        /// The return value is read as one byte (I1) instead of the 4-byte BOOL that bool defaults
        /// to in P/Invoke. Reading the wrong width can turn a false into true.
        /// </summary>
        [DllImport("Ratedll.dll", CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool RegisterRateFileAtPath2015(StringBuilder filePath, StringBuilder startDate, StringBuilder endDate);

        /// <summary>
        /// Imports without a CallingConvention use Winapi, which is StdCall on Windows, so they
        /// match the explicit ones. Windows resolves DLL names case-insensitively, so ratedll.dll
        /// and Ratedll.dll load the same module and share its state.
        /// </summary>
        [DllImport("ratedll.dll")]
        private static extern int GetDomesticRate2010(int MailClass, int ShapeType, int Zone, [MarshalAs(UnmanagedType.Bool)] bool IntraBMC, ref int Weight, int Height, int Width, int Length,
             [MarshalAs(UnmanagedType.Bool)]ref bool Oversize, [MarshalAs(UnmanagedType.Bool)]ref bool Machinable, [MarshalAs(UnmanagedType.Bool)]ref bool Balloon, ref int Postage, StringBuilder StealthText,
             StringBuilder State, [MarshalAs(UnmanagedType.Bool)] bool bEMHolidayOrSundayDelivery, ref int rateClassification, [MarshalAs(UnmanagedType.Bool)] ref bool Cubic);

        [DllImport("Ratedll.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern int GetDomesticRate2012(int MailClass, int ShapeType, int Zone, [MarshalAs(UnmanagedType.Bool)] bool IntraBMC, ref int Weight, int Height, int Width, int Length,
             [MarshalAs(UnmanagedType.Bool)]ref bool Oversize, [MarshalAs(UnmanagedType.Bool)]ref bool Machinable, [MarshalAs(UnmanagedType.Bool)]ref bool Balloon, ref int Postage, StringBuilder StealthText,
             StringBuilder State, [MarshalAs(UnmanagedType.Bool)] bool bEMHolidayOrSundayDelivery, ref int rateClassification, [MarshalAs(UnmanagedType.Bool)] ref bool Cubic, bool bDDU);

        /// <summary>
        /// Weight, the three size flags, Postage, rateClassification and Cubic are passed by
        /// reference, so the library can write them back. The two StringBuilders must be allocated
        /// with enough capacity for its output. The postmark date is passed as text; GetPostageRate
        /// formats it as MM/dd/yyyy.
        /// </summary>
        [DllImport("Ratedll.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern int GetDomesticRate2016(int MailClass, int ShapeType, int Zone, [MarshalAs(UnmanagedType.Bool)] bool IntraBMC, ref int Weight, int Height, int Width, int Length,
             [MarshalAs(UnmanagedType.Bool)]ref bool Oversize, [MarshalAs(UnmanagedType.Bool)]ref bool Machinable, [MarshalAs(UnmanagedType.Bool)]ref bool Balloon, ref int Postage, StringBuilder StealthText,
             StringBuilder State, [MarshalAs(UnmanagedType.Bool)] bool bEMHolidayOrSundayDelivery, ref int rateClassification, [MarshalAs(UnmanagedType.Bool)] ref bool Cubic, bool bDDU, bool bRateShop,
             int meterType, StringBuilder postmarkDate, bool firstClassRetailRateShop);

        [DllImport("ratedll.dll")]
        private static extern int GetIntlRate2010(StringBuilder CountryName, int MailClass, int ShapeType,
              ref int Weight, int Height, int Width, int Length, [MarshalAs(UnmanagedType.Bool)]ref bool Machinable,
              ref int rateClassification, ref int Postage, StringBuilder StealthText);

        /// <summary>
        /// domesticZone, intlPostalCode and zipcode are extra inputs compared with GetIntlRate2010.
        /// GetPostageRate passes 0 and empty builders for them.
        /// </summary>
        [DllImport("Ratedll.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern int GetIntlRate2018(StringBuilder CountryName, int MailClass, int ShapeType,
            ref int Weight, int Height, int Width, int Length, [MarshalAs(UnmanagedType.Bool)]ref bool Machinable,
            ref int rateClassification, ref int Postage, StringBuilder StealthText, int domesticZone, StringBuilder intlPostalCode,
            StringBuilder zipcode, StringBuilder postmarkDate, bool documentsOnly);

        /// <summary>
        /// Unlike the rate calls, every input here is passed by value, so nothing flows back except
        /// the returned class code.
        /// </summary>
        [DllImport("ratedll.dll")]
        private static extern int GetServiceClassRE2011(int iClassType, int iShapeType, int Weight, int aiZone,
            [MarshalAs(UnmanagedType.Bool)] bool bIntraBMC, [MarshalAs(UnmanagedType.Bool)]bool bOversize,
            [MarshalAs(UnmanagedType.Bool)]bool bMachinable, [MarshalAs(UnmanagedType.Bool)]bool bBalloon,
            int rateClassification, [MarshalAs(UnmanagedType.Bool)]bool IsAPO, [MarshalAs(UnmanagedType.Bool)]bool IsCubic);

        /// <summary>
        /// The native result is a 16-bit signed value. The public overload reinterprets it as
        /// unsigned.
        /// </summary>
        [DllImport("ratedll.dll")]
        private static extern short GetIntelligentMailCode(int iClassType, int iShapeType, [MarshalAs(UnmanagedType.Bool)] bool IntraBMC);

        [DllImport("ratedll.dll")]
        private static extern int GetMailCategory(int serviceClass, int optionalServices);

        [DllImport("Ratedll.dll", CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool LoadCountryFileAtPath(StringBuilder filePath);

        /// <summary>
        /// Only two outcomes exist. A value at or after PostageRateApril2016, including any time on
        /// that same day since the field is at midnight, returns that field. Anything earlier,
        /// however far back, returns PostageRateJan2016.
        /// </summary>
        public static DateTime GetPostageRateDate(DateTime datetime)
        {
            if (datetime >= PostageRateApril2016)
                return PostageRateApril2016;
            else
                return PostageRateJan2016;
        }

        public static DateTime GetPriceChangeDate()
        {
            // A default StringBuilder has a capacity of 16 characters, and this is the buffer the
            // native call writes into.
            StringBuilder PriceChangeDate = new StringBuilder();
            DateTime priceChangeDate = DateTime.Now;
            GetPriceChangeDate(PriceChangeDate);
            try
            {
                // Convert.ToDateTime parses using the current thread culture's date formats. Any
                // exception, such as a FormatException from an empty or unrecognised string, lands
                // in the catch and yields the current local time.
                priceChangeDate = Convert.ToDateTime(PriceChangeDate.ToString());
            }
            catch
            {
                priceChangeDate = DateTime.Now;
            }
            return priceChangeDate;
        }

        /// <summary>
        /// Only country, mail service, shape, weight, machinable flag, discount level, meter type,
        /// postmark date and, for domestic mail, zone reach the library. Dimensions are always
        /// passed as zero and the oversize, balloon and cubic flags start false.
        /// </summary>
        public static Decimal GetPostageRate(MailService mailService, Shape shape, int weighttenths,
                                  Boolean machinable, String country, DiscountLevel discountlevel, int metertype, DateTime postmarkdate, int zone = 1)
        {
            // Unmapped services and shapes become POSTAGE_CLASS_NONE and shape 0. These are still
            // sent to the library, which decides the result code.
            int dll_MailClass = GetRateDllMailClass(mailService);
            int dll_Shape = GetRateDllMailpieceShape(shape);
            Boolean dll_Intra_BMC = false;
            Boolean dll_Oversize = false;
            Boolean dll_Machinable = machinable;
            Boolean dll_Balloon = false;
            // This local is passed by reference, so the library may rewrite it; the change stays
            // inside this method.
            int dll_RateClassification = GetRateClassification(discountlevel);
            Boolean dll_Cubic = false;
            Boolean dll_Apo = false;
            int dll_Postage = 0;
            // Both buffers are written by the engine, so their capacities must stay at least as
            // large as whatever it copies in.
            StringBuilder dll_StealthText = new StringBuilder(1024);
            StringBuilder dll_State = new StringBuilder(100);
            // A null country produces an empty builder here, but the Length check below then
            // throws NullReferenceException.
            StringBuilder dll_Country = new StringBuilder(country);
            int returnValue = 0;

     
            // The domestic path is chosen only for an empty string. Any non-empty value, even
            // whitespace, goes to the international call.
            if (country.Length == 0)
            {
                // The postmark is formatted with the invariant culture so the slashes stay
                // literal; a date on the 5th of March becomes "03/05/" followed by the four-digit
                // year. weighttenths is a by-value parameter, so any weight the library writes
                // back is not seen by the caller.
                returnValue = RateDll.GetDomesticRate2016(dll_MailClass, dll_Shape, zone, dll_Intra_BMC, ref weighttenths, 0, 0, 0,
                                 ref dll_Oversize, ref dll_Machinable, ref dll_Balloon, ref dll_Postage, dll_StealthText, dll_State,
                                 dll_Apo, ref dll_RateClassification, ref dll_Cubic, false, false, metertype, new StringBuilder(postmarkdate.ToString("MM/dd/yyyy", System.Globalization.CultureInfo.InvariantCulture)), false);
            }
            else
            {
                // The zone argument is not used on this path: domestic zone 0 and empty postal
                // codes are sent, and documentsOnly is false.
                returnValue = GetIntlRate2018(dll_Country, dll_MailClass, dll_Shape,
                                  ref weighttenths, 0, 0, 0, ref dll_Machinable,
                                  ref dll_RateClassification, ref dll_Postage, dll_StealthText, 0, new StringBuilder(""), new StringBuilder(""),
                                  new StringBuilder(postmarkdate.ToString("MM/dd/yyyy", System.Globalization.CultureInfo.InvariantCulture)), false);
            }
            // Postage comes back in thousandths, so 1150 becomes 1.15m. Any negative result code
            // returns 0, which the caller cannot tell apart from a zero-priced rate.
            if (returnValue >= 0)
                return Convert.ToDecimal(dll_Postage) / 1000;
            else
                return 0;
        }

        /// <summary>
        /// Classification is computed with fixed inputs: zone 1, not machinable, no balloon, cubic
        /// or APO. Only class, shape, weight, discount level and the menu-text oversize flag vary
        /// with the PostageRate.
        /// </summary>
        public static uint GetServiceClass(PostageRate postageRate)
        {
            int dll_MailClass = GetRateDllMailClass(postageRate.MailService);
            int dll_Shape = GetRateDllMailpieceShape(postageRate.Shape);
            int dll_Weight = postageRate.WeightTenths;
            const int dll_Zone = 1;
            bool dll_Intra_BMC = false;
            bool dll_Balloon = false;
            // The flag is true only when "oversized" is in the menu text. IndexOf with a
            // string argument is culture-sensitive and case-sensitive.
            bool dll_Oversize = postageRate.MenuText.IndexOf("oversized") >= 0;
            bool dll_Machinable = false;
            int dll_RateClassification = GetRateClassification(postageRate.DiscountLevel);
            bool dll_Cubic = false;
            bool dll_Apo = false;

            // The two-int-plus-flags call resolves to the private extern, not to a managed method.
            int iClass = GetServiceClassRE2011(dll_MailClass, dll_Shape, dll_Weight, dll_Zone,
                dll_Intra_BMC, dll_Oversize, dll_Machinable, dll_Balloon, dll_RateClassification,
                dll_Apo, dll_Cubic);

            // The int is reinterpreted as unsigned, so an error such as -7 becomes 4294967289
            // rather than a negative number.
            return (uint)iClass;
        }

        public static UInt16 GetMailCategory(PostageRate postageRate)
        {
            // Casting back to int in the default unchecked context restores the original bits, so
            // -7 round-trips to -7. Errors from GetServiceClass therefore reach the native
            // category call unchanged.
            int serviceClass = (int)GetServiceClass(postageRate);
            const int dll_optionalServices = 0;
            // Overload resolution picks the private two-int extern here, not this managed method,
            // so there is no recursion.
            int mailCategory = GetMailCategory(serviceClass, dll_optionalServices);

            // Only the low 16 bits are kept; -1 becomes 65535 and values above 65535 wrap.
            return (UInt16)mailCategory;
        }

        public static UInt16 GetIntelligentMailCode(PostageRate postageRate)
        {
            int dll_MailClass = GetRateDllMailClass(postageRate.MailService);
            int dll_Shape = GetRateDllMailpieceShape(postageRate.Shape);
            int dll_Weight = postageRate.WeightTenths;
            bool dll_Intra_BMC = false;

            // Only class, shape and the fixed IntraBMC flag are sent. The short result is
            // reinterpreted, so -1 is returned as 65535.
            short iIMC = GetIntelligentMailCode(dll_MailClass, dll_Shape, dll_Intra_BMC);

            return (UInt16)iIMC;
        }

        /// <summary>
        /// Flat-rate variants collapse to their base class, and Postcard maps to first class. The
        /// shape argument is what separates them in the native calls. Any service not listed, like
        /// None, yields POSTAGE_CLASS_NONE (0).
        /// </summary>
        public static int GetRateDllMailClass(MailService mailservice)
        {
            if (mailservice == MailService.None)
                return POSTAGE_CLASS_NONE;
            else if (mailservice == MailService.Postcard)
                return POSTAGE_CLASS_FIRSTCLASS;
            else if (mailservice == MailService.First)
                return POSTAGE_CLASS_FIRSTCLASS;
            else if (mailservice == MailService.Priority)
                return POSTAGE_CLASS_PRIORITY;
            else if (mailservice == MailService.PriorityFlatRateEnvelope)
                return POSTAGE_CLASS_PRIORITY;
            else if (mailservice == MailService.PriorityLegalFlatRateEnvelope)
                return POSTAGE_CLASS_PRIORITY;
            else if (mailservice == MailService.PriorityFlatRateBox)
                return POSTAGE_CLASS_PRIORITY;
            else if (mailservice == MailService.PrioritySmallFlatRateBox)
                return POSTAGE_CLASS_PRIORITY;
            else if (mailservice == MailService.PriorityLargeFlatRateBox)
                return POSTAGE_CLASS_PRIORITY;
            else if (mailservice == MailService.ParcelPost)
                return POSTAGE_CLASS_PARCELPOST;
            else if (mailservice == MailService.ParcelSelect)
                return POSTAGE_CLASS_PARCELSELECT;
            else if (mailservice == MailService.MediaMail)
                return POSTAGE_CLASS_MEDIA;
            else if (mailservice == MailService.BoundPrintedMatter)
                return POSTAGE_CLASS_BOUND;
            else if (mailservice == MailService.LibraryMail)
                return POSTAGE_CLASS_LIBRARY;
            else if (mailservice == MailService.Express)
                return POSTAGE_CLASS_EXPRESS;
            else if (mailservice == MailService.ExpressFlatRateEnvelope)
                return POSTAGE_CLASS_EXPRESS;
            else if (mailservice == MailService.ExpressLegalFlatRateEnvelope)
                return POSTAGE_CLASS_EXPRESS;
            else if (mailservice == MailService.ExpressFlatRateBox)
                return POSTAGE_CLASS_EXPRESS;
            else if (mailservice == MailService.FirstClassMailInternational)
                return POSTAGE_CLASS_INTL_FIRST;
            else if (mailservice == MailService.PriorityMailInternational)
                return POSTAGE_CLASS_INTL_GPM;
            else if (mailservice == MailService.PriorityMailInternationalFlatRateEnvelope)
                return POSTAGE_CLASS_INTL_GPM;
            else if (mailservice == MailService.PriorityMailInternationalSmallFlatRateBox)
                return POSTAGE_CLASS_INTL_GPM;
            else if (mailservice == MailService.PriorityMailInternationalFlatRateBox)
                return POSTAGE_CLASS_INTL_GPM;
            else if (mailservice == MailService.PriorityMailInternationalLargeFlatRateBox)
                return POSTAGE_CLASS_INTL_GPM;
            else if (mailservice == MailService.ExpressMailInternational)
                return POSTAGE_CLASS_INTL_GEM;
            else if (mailservice == MailService.ExpressMailInternationalFlatRateEnvelope)
                return POSTAGE_CLASS_INTL_GEM;
            else
                return POSTAGE_CLASS_NONE;
        }

        /// <summary>
        /// Card maps to SHAPE_POSTCARD and Parcel to the rectangular parcel code. Any other shape
        /// returns 0, which matches none of the SHAPE_ constants.
        /// </summary>
        public static int GetRateDllMailpieceShape(Shape mailpieceshape)
        {
            if (mailpieceshape == Shape.Letter)
                return SHAPE_LETTER;
            else if (mailpieceshape == Shape.Card)
                return SHAPE_POSTCARD;
            else if (mailpieceshape == Shape.Flat)
                return SHAPE_FLAT;
            else if (mailpieceshape == Shape.Parcel)
                return SHAPE_RECT_PARCEL;
            else if (mailpieceshape == Shape.FlatRateEnvelope)
                return SHAPE_FLAT_ENVELOPE;
            else if (mailpieceshape == Shape.LegalFlatRateEnvelope)
                return SHAPE_FLAT_LEGAL_ENVELOPE;
            else if (mailpieceshape == Shape.FlatRateBox)
                return SHAPE_FLAT_BOX;
            else if (mailpieceshape == Shape.SmallFlatRateBox)
                return SHAPE_SMALL_FLAT_BOX;
            else if (mailpieceshape == Shape.LargeFlatRateBox)
                return SHAPE_LARGE_FLAT_BOX;
            else
                return 0;
        }

        /// <summary>
        /// Unknown discount levels fall back to retail.
        /// </summary>
        public static int GetRateClassification(DiscountLevel discountlevel)
        {
            // The results 0, 1 and 2 are the POSTAGE_RATES_ values that GetPostageRate and
            // GetServiceClass pass as rateClassification.
            if (discountlevel == DiscountLevel.Retail)
                return POSTAGE_RATES_RETAIL;
            else if (discountlevel == DiscountLevel.CommercialBase)
                return POSTAGE_RATES_COMMERCIAL_BASE;
            else if (discountlevel == DiscountLevel.CommercialPlus)
                return POSTAGE_RATES_COMMERCIAL_PLUS;
            else
                return POSTAGE_RATES_RETAIL;
        }

    }
}
