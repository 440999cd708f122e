/*
 * Checks the prices PostageRate and RateDll.GetPostageRate return for letters, First-Class parcels
 * by zone and international mail by country. The results are computed from the country file next
 * to the test assembly and a First-Class price file under the test server's data. The constructor
 * sets up the engine again before every test, since xUnit builds a new instance for each one.
 * Weights are given in tenths of an ounce, as the test strings show.
 */
using System;
using System.IO;
using System.Text;
using Xunit;

namespace TorsaVel.Tests
{
    // Prices come from the rate engine stand-in (libratedll.so) fed, as MainForm feeds it, with
    // country.dat beside TorsaVel.exe and a price file the stand-in server serves.
    public class RateEngineTests
    {
        private static readonly DateTime Postmark = new DateTime(2026, 1, 5);

        /// <summary>
        /// Each step must succeed before the next: initialise the engine, load the countries, reset
        /// the tables, then register the price file for a validity window that includes Postmark.
        /// </summary>
        public RateEngineTests()
        {
            string dir = Path.GetDirectoryName(typeof(RateDll).Assembly.Location);
            Assert.Equal(RateDll.NO_ERRORS, RateDll.InitializeRE2015());
            Assert.True(RateDll.LoadCountryFileAtPath(new StringBuilder(Path.Combine(dir, "country.dat"))));
            // The loop climbs the parent folders until one holds stubs/server/data/prices. If none
            // does, dir ends up null and Path.Combine throws.
            while (!Directory.Exists(Path.Combine(dir, "stubs", "server", "data", "prices")))
                dir = Path.GetDirectoryName(dir);
            // Resetting first stops tables registered by an earlier test from adding to or
            // replacing this price file.
            RateDll.ResetAllRateTablesToDefaults();
            Assert.True(RateDll.RegisterRateFileAtPath2015(new StringBuilder(Path.Combine(dir, "stubs", "server", "data", "prices", "FirstClass-2025-07.txt")),
                new StringBuilder("07/13/2025"), new StringBuilder("12/31/2099")));
        }

        [Fact]
        public void Letter_IsPricedByWeightBand()
        {
            // Weight 10 is priced in the first band (0.78) and weight 15 in the next (1.07).
            Assert.Equal(0.78m, new PostageRate(MailService.First, Shape.Letter, 10, "1 oz. ()", 0, Postmark).Rate);
            Assert.Equal(1.07m, new PostageRate(MailService.First, Shape.Letter, 15, "2 oz. ()", 0, Postmark).Rate);
            // the oversized letter is not machinable: the surcharge is added
            Assert.Equal(1.27m, new PostageRate(MailService.First, Shape.Letter, 10, "1 oz. oversized ()", false, 0, Postmark).Rate);
        }

        [Fact]
        public void FirstClassPackage_IsPricedByZone()
        {
            // Same piece, same weight: zone 1 costs 7.25 and zone 8 costs 8.35.
            Assert.Equal(7.25m, new PostageRate(MailService.First, Shape.Parcel, 50, "5 oz. ()", 0, Postmark, 1).Rate);
            Assert.Equal(8.35m, new PostageRate(MailService.First, Shape.Parcel, 50, "5 oz. ()", 0, Postmark, 8).Rate);
        }

        [Fact]
        public void InternationalRate_FollowsTheCountrysPriceGroup()
        {
            // Canada and France fall in different price groups, 3.40 against 3.80 for the same
            // flat.
            Assert.Equal(3.40m, new PostageRate(MailService.FirstClassMailInternational, Shape.Flat, 10, "1 oz. ()", "CA", 0, Postmark).Rate);
            Assert.Equal(3.80m, new PostageRate(MailService.FirstClassMailInternational, Shape.Flat, 10, "1 oz. ()", "FR", 0, Postmark).Rate);
        }

        [Fact]
        public void NoPriceInTheTables_GivesZero()
        {
            // A weight with no entry in the letter table, a service with no registered file and
            // the unknown country "XX" each give 0 rather than an error.
            Assert.Equal(0m, RateDll.GetPostageRate(MailService.First, Shape.Letter, 40, true, "", DiscountLevel.Retail, 0, Postmark));
            Assert.Equal(0m, RateDll.GetPostageRate(MailService.MediaMail, Shape.Parcel, 10, true, "", DiscountLevel.Retail, 0, Postmark));
            Assert.Equal(0m, RateDll.GetPostageRate(MailService.FirstClassMailInternational, Shape.Letter, 10, true, "XX", DiscountLevel.Retail, 0, Postmark));
        }
    }
}
