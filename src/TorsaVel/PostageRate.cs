using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace TorsaVel
{
    /// <summary>
    /// One postage rate: mail service, shape and weight with their price. A rate built without a
    /// price gets it from the rate engine (RateDll.GetPostageRate) for the meter type and postmark
    /// date given; a rate built with a price keeps it (blank stamps, Make Your Own, given values).
    /// </summary>
    public class PostageRate
    {
        public decimal Rate { get; set; }
        public MailService MailService { get; set; }
        public Shape Shape { get; set; }
        public int WeightTenths { get; set; }
        public string MenuText { get; set; }
        // Empty for domestic mail; any other text is the destination country.
        public string Country { get; set; } = string.Empty;
        public int Zone { get; set; } = 1;
        public bool UserDefinedRate { get; set; }
        public DiscountLevel DiscountLevel { get; set; } = DiscountLevel.Retail;
        public int MenuIndex { get; set; }
        public SortType SortType { get; set; } = SortType.None;

        public PostageRate(PostageRate pr)
        {
            Rate = pr.Rate;
            MailService = pr.MailService;
            Shape = pr.Shape;
            WeightTenths = pr.WeightTenths;
            MenuText = pr.MenuText;
            Country = pr.Country;
            Zone = pr.Zone;
            UserDefinedRate = pr.UserDefinedRate;
            DiscountLevel = pr.DiscountLevel;
            MenuIndex = pr.MenuIndex;
            SortType = pr.SortType;
        }

        public PostageRate(MailService mailService, Shape shape, int weightTenths, string menuText, int meterType, DateTime postmarkDate)
            : this(mailService, shape, weightTenths, menuText, true, string.Empty, DiscountLevel.Retail, meterType, postmarkDate, 1)
        {
        }

        public PostageRate(MailService mailService, Shape shape, int weightTenths, string menuText, int meterType, DateTime postmarkDate, int zone)
            : this(mailService, shape, weightTenths, menuText, true, string.Empty, DiscountLevel.Retail, meterType, postmarkDate, zone)
        {
        }

        public PostageRate(MailService mailService, Shape shape, int weightTenths, string menuText, string country, int meterType, DateTime postmarkDate)
            : this(mailService, shape, weightTenths, menuText, true, country, DiscountLevel.Retail, meterType, postmarkDate, 1)
        {
        }

        public PostageRate(MailService mailService, Shape shape, int weightTenths, string menuText, DiscountLevel discountLevel, int meterType, DateTime postmarkDate)
            : this(mailService, shape, weightTenths, menuText, true, string.Empty, discountLevel, meterType, postmarkDate, 1)
        {
        }

        // machinable is false for oversized (nonmachinable) letters.
        public PostageRate(MailService mailService, Shape shape, int weightTenths, string menuText, bool machinable, int meterType, DateTime postmarkDate)
            : this(mailService, shape, weightTenths, menuText, machinable, string.Empty, DiscountLevel.Retail, meterType, postmarkDate, 1)
        {
        }

        private PostageRate(MailService mailService, Shape shape, int weightTenths, string menuText, bool machinable, string country,
            DiscountLevel discountLevel, int meterType, DateTime postmarkDate, int zone)
        {
            MailService = mailService;
            Shape = shape;
            WeightTenths = weightTenths;
            MenuText = menuText;
            Country = country;
            DiscountLevel = discountLevel;
            Zone = zone;
            Rate = RateDll.GetPostageRate(mailService, shape, weightTenths, machinable, country, discountLevel, meterType, postmarkDate, zone);
        }

        public PostageRate(MailService mailService, Shape shape, int weightTenths, string menuText, decimal rate)
            : this(mailService, shape, weightTenths, menuText, rate, false, string.Empty)
        {
        }

        public PostageRate(MailService mailService, Shape shape, int weightTenths, string menuText, decimal rate, bool userDefinedRate)
            : this(mailService, shape, weightTenths, menuText, rate, userDefinedRate, string.Empty)
        {
        }

        public PostageRate(MailService mailService, Shape shape, int weightTenths, string menuText, decimal rate, string country)
            : this(mailService, shape, weightTenths, menuText, rate, false, country)
        {
        }

        public PostageRate(MailService mailService, Shape shape, int weightTenths, string menuText, decimal rate, bool userDefinedRate, string country)
        {
            MailService = mailService;
            Shape = shape;
            WeightTenths = weightTenths;
            MenuText = menuText;
            Rate = rate;
            UserDefinedRate = userDefinedRate;
            Country = country;
        }

        /// <summary>
        /// The text with the price written into its "()": "1 oz. ()" at 0.49 gives
        /// "1 oz. ($0.49)"; three decimals only when a fraction of a cent remains.
        /// </summary>
        public string PriceIn(string text)
        {
            return text.Replace("()", "(" + Rate.ToString((Rate % 0.01m) > 0 ? "c3" : "c2") + ")");
        }

        public override string ToString()
        {
            return PriceIn(MenuText);
        }
    }

    /// <summary>
    /// A named list of rates (the quick stamp buttons), read by position.
    /// </summary>
    public class PostageRates_ObjectCollection
    {
        private List<PostageRate> rates = new List<PostageRate>();

        public string Name { get; private set; }

        public PostageRates_ObjectCollection(string name)
        {
            Name = name;
        }

        public void Add(PostageRate rate)
        {
            rates.Add(rate);
        }

        // Named apart from the Item method, which also reads by position.
        [IndexerName("Rate")]
        public PostageRate this[int index]
        {
            get { return rates[index]; }
        }

        public PostageRate Item(int index)
        {
            return rates[index];
        }
    }
}
